/*
 * Runs a store screen with two scrolling carousels, one of wheels and one of trails, and previews
 * the centered item through StoreView. Awake collects each slot's sprites and spaces the slots
 * evenly; OnEnable reloads the saved choices from GameData and scrolls both carousels to them.
 * Every frame, Update works out which slot sits at the center, enlarges and lifts it, and calls
 * UpdateWheel or UpdateTrail when the centered slot changes, so the buy, select, progress or video
 * control matches that item. The chosen item (wheel_num, trail_num) is kept apart from the
 * centered slot (show_wheel_num, show_trail_num). Coin purchases go through LockedRoot, and
 * rewarded videos go through AdsManager, which calls back adsFunc or adsFunc2 by name.
 */
using UnityEngine;

public class StoreRoot : BaseRoot {

    public UILabel coinLabel;
    public StoreView view;

    public UIScrollView wheelsGroup;
    public GameObject wheelProgressGroup;
    public UIEventTrigger priceButton;
    public UIEventTrigger wheelSelectButton;

    public UIScrollView trailsGroup;
    public GameObject trailProgressGroup;
    public UIEventTrigger trailSelectButton;
    public UIEventTrigger trailVideoButton;

    public LockedRoot lockedPanel;

    private int wheel_num; //当前所选择Wheel，那时的实际Wheel编号
    private int trail_num; //当前所选择Trail，那时的实际Trail编号
    private int show_wheel_num; //显示界面中的Wheel编号，只是实际Wheel编号的表面序号
    private int show_trail_num; //显示界面中的Trail编号，只是实际Trail编号的表面序号
    private int video_wheel_num; //看视频解锁的Wheel的表面序号
    /// <summary>
    /// Spacing between slots in local units. The same value is the UIWrapContent item size and the
    /// step that Update and OnEnable use to turn a scroll position into a slot index, so all three
    /// must agree.
    /// </summary>
    private int item_width;

    /// <summary>
    /// Parallel arrays: index i in wheels, wheelsBottom, wheelsSprite and wheelsCover all refer to
    /// slot i, in child order under wheelsGroup.
    /// </summary>
    private UICenterOnClick[] wheels;
    private UISprite[] wheelsBottom;
    private UISprite[] wheelsSprite;
    private UISprite[] wheelsCover;
    private UISprite wheelRedPoint; //大白球的红点
    private UIProgressBar wheelProgressBar;
    private UILabel wheelConditionLabel; //解锁条件Label
    private UILabel priceLabel;
    private UISprite priceCover;
    private UISprite wheelSelectBg;
    private UILabel wheelSelectLabel;

    private UICenterOnClick[] trails;
    private UISprite[] trailsBottom;
    private UISprite[] trailsSprite;
    private UISprite[] trailsCover;
    private UISprite[] trailsRedPoint; //尾巴上的红点
    private UIProgressBar trailProgressBar;
    private UILabel trailConditionLabel;
    private UISprite trailSelectBg;
    private UILabel trailSelectLabel;
    private UISprite trailVideoBg;
    private UILabel trailVideoLabel;

    void Awake() {
        isSpecial_leave = true;

        item_width = 126;

        // Sprites are picked by position among each slot's UISprite children: 0 is the frame, 1
        // the item picture, 2 the cover over locked items. Reordering children in the hierarchy
        // changes which sprite each array gets.
        wheels = wheelsGroup.GetComponentsInChildren<UICenterOnClick>();
        wheelsBottom = new UISprite[wheels.Length];
        wheelsSprite = new UISprite[wheels.Length];
        wheelsCover = new UISprite[wheels.Length];
        for (int i = 0; i < wheels.Length; i++) {
            wheels[i] = wheelsGroup.GetComponentsInChildren<UICenterOnClick>()[i];
            wheelsBottom[i] = wheels[i].GetComponentsInChildren<UISprite>()[0];
            wheelsSprite[i] = wheels[i].GetComponentsInChildren<UISprite>()[1];
            wheelsCover[i] = wheels[i].GetComponentsInChildren<UISprite>()[2];
            // Only wheel slot 1 has a fourth sprite, its red point; the other wheel slots need
            // only three.
            if (i == 1) {
                wheelRedPoint = wheels[i].GetComponentsInChildren<UISprite>()[3];
            }
            Vector3 new_position = wheels[i].transform.localPosition;
            // Slot i is placed at x = i * 126, so slot 3 sits at 378, matching the offsets Update
            // computes.
            new_position.x = i * item_width;                
            wheels[i].transform.localPosition = new_position;
        }        
        wheelProgressBar = wheelProgressGroup.GetComponentInChildren<UIProgressBar>();
        wheelConditionLabel = wheelProgressGroup.GetComponentsInChildren<UILabel>()[0];
        priceLabel = priceButton.GetComponentInChildren<UILabel>();
        // The price cover is the third UISprite under the price button; it greys the button when
        // coins run short.
        priceCover = priceButton.GetComponentsInChildren<UISprite>()[2];
        wheelSelectBg = wheelSelectButton.GetComponent<UISprite>();
        wheelSelectLabel = wheelSelectButton.GetComponentInChildren<UILabel>();

        // Setting itemSize before enabling lets the wrap content recycle slots at the same spacing
        // the manual layout above uses.
        UIWrapContent wheel_wrapcontent = wheelsGroup.GetComponentInChildren<UIWrapContent>();
        wheel_wrapcontent.itemSize = item_width;
        wheel_wrapcontent.enabled = true;



        trails = trailsGroup.GetComponentsInChildren<UICenterOnClick>();
        trailsBottom = new UISprite[trails.Length];
        trailsSprite = new UISprite[trails.Length];
        trailsCover = new UISprite[trails.Length];
        trailsRedPoint = new UISprite[trails.Length];
        for (int i = 0; i < trails.Length; i++) {
            trails[i] = trailsGroup.GetComponentsInChildren<UICenterOnClick>()[i];
            trailsBottom[i] = trails[i].GetComponentsInChildren<UISprite>()[0];
            trailsSprite[i] = trails[i].GetComponentsInChildren<UISprite>()[1];
            trailsCover[i] = trails[i].GetComponentsInChildren<UISprite>()[2];
            // Every trail slot, unlike the wheel slots, must have a fourth sprite for its red
            // point.
            trailsRedPoint[i] = trails[i].GetComponentsInChildren<UISprite>()[3];
            Vector3 new_position = trails[i].transform.localPosition;
            new_position.x = i * item_width;
            trails[i].transform.localPosition = new_position;
        }
        trailProgressBar = trailProgressGroup.GetComponentInChildren<UIProgressBar>();
        trailConditionLabel = trailProgressGroup.GetComponentsInChildren<UILabel>()[0];
        trailSelectBg = trailSelectButton.GetComponent<UISprite>();
        trailSelectLabel = trailSelectButton.GetComponentInChildren<UILabel>();
        trailVideoBg = trailVideoButton.GetComponent<UISprite>();
        trailVideoLabel = trailVideoButton.GetComponentInChildren<UILabel>();

        UIWrapContent trail_wrapcontent = trailsGroup.GetComponentInChildren<UIWrapContent>();
        trail_wrapcontent.itemSize = item_width;
        trail_wrapcontent.enabled = true;



    }

    void OnEnable() {
            
        // The preview is activated and initialized before any ChangeBall or ChangeTrail call
        // reaches it from UpdateWheel or UpdateTrail.
        OpenView();

        coinLabel.text = GameData.Instance.getCoinNum() + "";

        wheel_num = GameData.Instance.getWheelNum(false);
        trail_num = GameData.Instance.getTrailNum(false);

        // On opening, the centered slot is the chosen one, so Update sees no change on its first
        // frame and UpdateWheel and UpdateTrail are not called.
        show_wheel_num = wheel_num;
        show_trail_num = trail_num;

        // Marking the current trail as seen keeps its red point hidden in the loop below.
        GameData.Instance.SetTrailShowed(show_trail_num);

        // The group moves left by slot * width to bring that slot to the origin, and clipOffset
        // moves by the opposite amount so the panel still clips the same screen area. For slot 2:
        // x = -252, clipOffset = (252, 0).
        Vector3 new_position = wheelsGroup.transform.localPosition;
        new_position.x = show_wheel_num * (-item_width);
        wheelsGroup.transform.localPosition = new_position;
        wheelsGroup.GetComponent<UIPanel>().clipOffset = new Vector2(-new_position.x, 0);

        for (int i = 0; i < wheels.Length; i++) {
            // Locked slots keep their cover and plain frame; unlocked slots hide the cover and use
            // the 02 frame, or the 03 frame for the chosen slot.
            if (!GameData.Instance.IsWheelUnlocked(i)) {
                wheelsBottom[i].spriteName = "UI_Customize_QiuKuang";
            } else {
                wheelsCover[i].gameObject.SetActive(false);
                wheelsBottom[i].spriteName = (i != show_wheel_num ? "UI_Customize_QiuKuang02" : "UI_Customize_QiuKuang03");
            }
            if (i == show_wheel_num) {
                // Depths 6 to 8 draw the centered slot above its neighbours at 2 to 4, since the
                // centered slot is scaled up and can overlap them.
                wheelsBottom[i].depth = 6; wheelsSprite[i].depth = 7; wheelsCover[i].depth = 8;
            } else {
                wheelsBottom[i].depth = 2; wheelsSprite[i].depth = 3; wheelsCover[i].depth = 4;
            }
        }
        // The wheel red point shows only while wheel 1 is unlocked and not yet marked seen.
        wheelRedPoint.gameObject.SetActive(GameData.Instance.IsWheelUnlocked(1)
            && !GameData.Instance.IsWheelShowed());
                
        // Because the centered slot is the chosen one, the button opens in its SELECTED state with
        // the progress and price controls hidden.
        wheelSelectButton.gameObject.SetActive(true);
        wheelProgressGroup.SetActive(false);
        priceButton.gameObject.SetActive(false);
        wheelSelectBg.spriteName = "UI_Customize_AnNiu";
        wheelSelectLabel.text = "SELECTED";
        wheelSelectLabel.color = new Color(249.0f / 255, 180.0f / 255, 66.0f / 255);



        new_position = trailsGroup.transform.localPosition;
        new_position.x = show_trail_num * (-item_width);
        trailsGroup.transform.localPosition = new_position;
        trailsGroup.GetComponent<UIPanel>().clipOffset = new Vector2(-new_position.x, 0);

        for (int i = 0; i < trails.Length; i++) {
            if (!GameData.Instance.IsTrailUnlocked(i)) {
                trailsBottom[i].spriteName = "UI_Customize_TuoWeiKuang";
            } else {
                trailsCover[i].gameObject.SetActive(false);
                trailsBottom[i].spriteName = (i != show_trail_num ? "UI_Customize_TuoWeiKuang02" : "UI_Customize_TuoWeiKuang03");
            }
            if (i == show_trail_num) {
                trailsBottom[i].depth = 6; trailsSprite[i].depth = 7; trailsCover[i].depth = 8;
            } else {
                trailsBottom[i].depth = 2; trailsSprite[i].depth = 3; trailsCover[i].depth = 4;
            }
            trailsRedPoint[i].gameObject.SetActive(GameData.Instance.IsTrailUnlocked(i)
                && !GameData.Instance.IsTrailShowed(i));
        }

        trailSelectButton.gameObject.SetActive(true);
        trailProgressGroup.SetActive(false);
        trailVideoButton.gameObject.SetActive(false);
        trailSelectBg.spriteName = "UI_Customize_AnNiu";
        trailSelectLabel.text = "SELECTED";
        trailSelectLabel.color = new Color(249.0f / 255, 180.0f / 255, 66.0f / 255);
    }

    void Update() {

        //大白球
        float item_width2 = this.item_width;
        float trans_width = 50;

        // Folds the scroll distance into one loop of the carousel. With 10 wheels the loop is
        // 1260, so a group x of -1300 gives 1300 % 1260 = 40. A positive x gives a negative
        // remainder, because C# % keeps the sign of the dividend. The loops bring the value into
        // [-50, 1210), so slot 0 can still be matched slightly left of the origin.
        float offset2 = -wheelsGroup.transform.localPosition.x % (wheels.Length * item_width2);
        while (offset2 < -trans_width) offset2 += wheels.Length * item_width2;
        while (offset2 >= wheels.Length * item_width2 - trans_width) offset2 -= wheels.Length * item_width2;

        for (int i = 0; i < wheels.Length; i++) {
            // p is 1 when slot i is exactly centered and falls linearly to 0 at 50 units away.
            // With offset 40, slot 0 gets p = 0.2 and slot 1 gets 0. Since 126 is more than twice
            // 50, at most one slot has p > 0 at a time, and between slots none does, so
            // show_wheel_num keeps the last one.
            float posi = Mathf.Abs(offset2 - i * item_width2);
            float p = Mathf.InverseLerp(trans_width, 0, posi);

            // The newly centered slot swaps depths with the previous one, then the buttons and
            // preview are refreshed and a click sound plays once per change.
            if (p > 0 && show_wheel_num != i) {
                wheelsBottom[show_wheel_num].depth = 2;
                wheelsSprite[show_wheel_num].depth = 3;
                wheelsCover[show_wheel_num].depth = 4;

                show_wheel_num = i;

                wheelsBottom[show_wheel_num].depth = 6;
                wheelsSprite[show_wheel_num].depth = 7;
                wheelsCover[show_wheel_num].depth = 8;

                UpdateWheel();

                MonoSingleton<AudioManager>.Instance.PlaySound(MonoSingleton<ResourceManager>.Instance.sound_button2);
            }

            // Scale runs from 0.8 to 1.1 and lift from 0 to 20 as p goes from 0 to 1.
            wheels[i].transform.localScale = new Vector3(0.8f + 0.3f * p, 0.8f + 0.3f * p, 1);
            Vector3 new_position = wheels[i].transform.localPosition;
            new_position.y = 20 * p;
            wheels[i].transform.localPosition = new_position;
        }



        //拖尾
        float item_width = this.item_width;
        trans_width = 50;

        float offset = -trailsGroup.transform.localPosition.x % (trails.Length * item_width);
        while (offset < -trans_width) offset += trails.Length * item_width;
        while (offset >= trails.Length * item_width - trans_width) offset -= trails.Length * item_width;

        for (int i = 0; i < trails.Length; i++) {
            float posi = Mathf.Abs(offset - i * item_width);
            float p = Mathf.InverseLerp(trans_width, 0, posi);

            if (p > 0 && show_trail_num != i) {
                trailsBottom[show_trail_num].depth = 2;
                trailsSprite[show_trail_num].depth = 3;
                trailsCover[show_trail_num].depth = 4;

                show_trail_num = i;

                trailsBottom[show_trail_num].depth = 6;
                trailsSprite[show_trail_num].depth = 7;
                trailsCover[show_trail_num].depth = 8;

                UpdateTrail();

                MonoSingleton<AudioManager>.Instance.PlaySound(MonoSingleton<ResourceManager>.Instance.sound_button2);
            }

            trails[i].transform.localScale = new Vector3(0.8f + 0.2f * p, 0.8f + 0.2f * p, 1);
            Vector3 new_position = trails[i].transform.localPosition;
            new_position.y = 14 * p;
            trails[i].transform.localPosition = new_position;
        }
    }

    /// <summary>
    /// Shows one of three controls for the centered wheel: the select button if it is unlocked, the
    /// progress group if its price is zero, otherwise the price button.
    /// </summary>
    private void UpdateWheel() {
        if (GameData.Instance.IsWheelUnlocked(show_wheel_num)) {
            wheelSelectButton.gameObject.SetActive(true);
            priceButton.gameObject.SetActive(false);
            wheelProgressGroup.SetActive(false);

            // SELECT is offered when the centered slot differs from wheel_num; SELECTED is shown
            // when they match.
            if (wheel_num != show_wheel_num) {
                wheelSelectBg.spriteName = "UI_RateUs_AnNiu02";
                wheelSelectLabel.text = "SELECT";
                wheelSelectLabel.color = new Color(102.0f / 255, 238.0f / 255, 220.0f / 255);
            } else {
                wheelSelectBg.spriteName = "UI_Customize_AnNiu";
                wheelSelectLabel.text = "SELECTED";
                wheelSelectLabel.color = new Color(249.0f / 255, 180.0f / 255, 66.0f / 255);
            }
        }
        else {
            wheelSelectButton.gameObject.SetActive(false);
            wheelProgressGroup.SetActive(false);
            priceButton.gameObject.SetActive(false);
            // WHEEL_ORDER maps the slot to a wheel id, and the price is looked up by that id. A
            // price of 0 means the wheel is earned through the progress condition.
            if (GameData.WHEEL_PRICE[GameData.WHEEL_ORDER[show_wheel_num]] == 0) {
                wheelProgressGroup.SetActive(true);
                wheelProgressBar.value = GameData.Instance.getWheelProgressValue();
                wheelConditionLabel.text = GameData.WHEEL_CONDITION + "  " + GameData.Instance.getWheelProgressString();
            }
            else {
                priceButton.gameObject.SetActive(true);
                priceLabel.fontSize = 45;
                priceLabel.text = GameData.WHEEL_PRICE[GameData.WHEEL_ORDER[show_wheel_num]] + "";
                // The price cover shows when the coin count is below the price, e.g. 80 coins
                // against a price of 100.
                priceCover.gameObject.SetActive((GameData.Instance.getCoinNum() < GameData.WHEEL_PRICE[GameData.WHEEL_ORDER[show_wheel_num]]));

                var coins = priceButton.transform.FindChild("Sprite");

                priceLabel.transform.position = new Vector3(4.963913f, priceLabel.transform.position.y, priceLabel.transform.position.z);
                Debug.Log("坐标：" + priceLabel.transform.position.x + " " + priceLabel.transform.position.y + " " + priceLabel.transform.position.z);

                coins.gameObject.SetActive(true);

                // Slots 4, 8 and 10 are unlocked by video: the price text is replaced, the font
                // shrinks, and the cover and coin icon are hidden. BuyWheel tests the same three
                // slots, so the two lists must stay in step.
                if(show_wheel_num == 4 || show_wheel_num == 8 || show_wheel_num == 10) {
                    priceLabel.text = "看视频获得";
                    priceLabel.fontSize = 28;
                    priceLabel.transform.position = new Vector3(5f, priceLabel.transform.position.y, priceLabel.transform.position.z);
                    priceCover.gameObject.SetActive(false);

                    coins.gameObject.SetActive(false);
                }
            }
        }
        // Reaching wheel slot 1 clears its red point and records it as seen, so OnEnable keeps it
        // hidden afterwards.
        if (show_wheel_num == 1 && wheelRedPoint.gameObject.activeSelf) {
            wheelRedPoint.gameObject.SetActive(false);
            GameData.Instance.SetWheelShowed();
        }
        // The preview receives the wheel id through WHEEL_ORDER, not the slot index.
        view.ChangeBall(GameData.WHEEL_ORDER[show_wheel_num]);
    }

    /// <summary>
    /// Chooses between the select button, the progress group and the video button for the centered
    /// trail. isTrailVideoItems decides between progress and video for locked trails.
    /// </summary>
    private void UpdateTrail() {
        if (GameData.Instance.IsTrailUnlocked(show_trail_num)) {
            trailSelectButton.gameObject.SetActive(true);
            trailProgressGroup.SetActive(false);
            trailVideoButton.gameObject.SetActive(false);

            if (trail_num != show_trail_num) {
                trailSelectBg.spriteName = "UI_RateUs_AnNiu02";
                trailSelectLabel.text = "SELECT";
                trailSelectLabel.color = new Color(102.0f / 255, 238.0f / 255, 220.0f / 255);
            } else {
                trailSelectBg.spriteName = "UI_Customize_AnNiu";
                trailSelectLabel.text = "SELECTED";
                trailSelectLabel.color = new Color(249.0f / 255, 180.0f / 255, 66.0f / 255);
            }
        }
        else {
            trailSelectButton.gameObject.SetActive(false);
            trailProgressGroup.SetActive(false);
            trailVideoButton.gameObject.SetActive(false);
            if (!GameData.Instance.isTrailVideoItems(show_trail_num)) {
                trailProgressGroup.SetActive(true);
                trailProgressBar.value = GameData.Instance.getTrailProgressValue(show_trail_num);
                trailConditionLabel.text = GameData.TRAIL_CONDITION[GameData.TRAIL_ORDER[show_trail_num]] + "  " + GameData.Instance.getTrailProgressString(show_trail_num);
            }
            else {
                trailVideoButton.gameObject.SetActive(true);
                // The video button and its label turn grey whenever Platform reports no video ad
                // ready.
                trailVideoBg.spriteName = Platform.IsVideoAdsReady() ? "UI_Customize_AnNiu02" : "UI_Customize_AnNiu03";
                trailVideoLabel.text = "X" + GameData.Instance.getTrailVideoLeftNum(show_trail_num);
                trailVideoLabel.text = "看视频";
                trailVideoLabel.fontSize = 32;
                trailVideoLabel.color = !Platform.IsVideoAdsReady() ? new Color(163.0f / 255, 163.0f / 255, 163.0f / 255) : new Color(249.0f / 255, 180.0f / 255, 66.0f / 255);
            }
        }




        // Whichever trail becomes centered has its red point cleared and is recorded as seen.
        if (trailsRedPoint[show_trail_num].gameObject.activeSelf) {
            trailsRedPoint[show_trail_num].gameObject.SetActive(false);
            GameData.Instance.SetTrailShowed(show_trail_num);
        }
        view.ChangeTrail(GameData.TRAIL_ORDER[show_trail_num]);
    }

    // 敲击当前小球，选取小球
    private void WheelButtonClick(GameObject button) {
        for (int i = 0; i < wheels.Length; i++) {
            if (button.name == "Wheel" + (i + 1)) {
                Debug.Log("change wheel");
                changeWheel(i);
                break;
            }
        }
    }

    /// <summary>
    /// Video slots start a rewarded ad. Other slots open the lock panel only when the player has
    /// enough coins, and otherwise nothing happens.
    /// </summary>
    public void BuyWheel() {
        if(show_wheel_num == 4 || show_wheel_num == 8 || show_wheel_num == 10) {
            // "adsFunc2" names the callback on this GameObject and must match the method of that
            // name below. The slot is kept, because the player can still scroll while the ad plays.
            video_wheel_num = show_wheel_num;
            AdsManager.Instance.playVideoAds(this.gameObject, "adsFunc2", AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX2);
        } else {
            if (GameData.Instance.getCoinNum() >= GameData.WHEEL_PRICE[GameData.WHEEL_ORDER[show_wheel_num]]) {
                lockedPanel.ShowWheelLock(show_wheel_num);
            }
        }

    }

    /// <summary>
    /// Refreshes the screen after a coin purchase: new coin count, unlocked frame, cover hidden,
    /// select button shown. SelectWheel then makes the bought slot the chosen one.
    /// </summary>
    public void UpdateBuyWheel() {
        coinLabel.text = GameData.Instance.getCoinNum() + "";
        wheelsBottom[show_wheel_num].spriteName = "UI_Customize_QiuKuang02";
        wheelsCover[show_wheel_num].gameObject.SetActive(false);
        wheelSelectButton.gameObject.SetActive(true);
        priceButton.gameObject.SetActive(false);
        wheelSelectBg.spriteName = "UI_RateUs_AnNiu02";
        wheelSelectLabel.text = "SELECT";
        wheelSelectLabel.color = new Color(102.0f / 255, 238.0f / 255, 220.0f / 255);

        SelectWheel();
    }

    /// <summary>
    /// Moves the 03 frame from the previously chosen slot to the centered one and shows SELECTED.
    /// If they are already the same, nothing changes.
    /// </summary>
    public void SelectWheel() {
        if (wheel_num != show_wheel_num) {
            wheelsBottom[wheel_num].spriteName = "UI_Customize_QiuKuang02";
            wheel_num = show_wheel_num;
            wheelsBottom[wheel_num].spriteName = "UI_Customize_QiuKuang03";
            wheelSelectBg.spriteName = "UI_Customize_AnNiu";
            wheelSelectLabel.text = "SELECTED";
            wheelSelectLabel.color = new Color(249.0f / 255, 180.0f / 255, 66.0f / 255);
        }
    }

    /// <summary>
    /// The lock panel receives the centered trail slot, not the trail id.
    /// </summary>
    public void ShowTrailDetail() {
        lockedPanel.ShowTrailLock(show_trail_num);
    }

    /// <summary>
    /// Same swap as SelectWheel, applied to the trail frames and button.
    /// </summary>
    public void SelectTrail() {
        if (trail_num != show_trail_num) {
            trailsBottom[trail_num].spriteName = "UI_Customize_TuoWeiKuang02";
            trail_num = show_trail_num;
            trailsBottom[trail_num].spriteName = "UI_Customize_TuoWeiKuang03";
            trailSelectBg.spriteName = "UI_Customize_AnNiu";
            trailSelectLabel.text = "SELECTED";
            trailSelectLabel.color = new Color(249.0f / 255, 180.0f / 255, 66.0f / 255);
        }
    }

    // 敲击当前拖尾，选取拖尾
    private void TrailButtonClick(GameObject button) {
        Debug.Log("dwajiodajsld");

        // Matches names "Tail1" to "TailN" to slot i; a name with no match does nothing.
        for (int i = 0; i < trails.Length; i++) {
            if (button.name == "Tail" + (i + 1)) {
                changeTrail(i);
                Debug.Log("change trail");
                break;
            }
        }
    }

    public void OpenView() {
        view.gameObject.SetActive(true);
        view.Init();
    }

    public void CloseView() {
        view.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores WHEEL_ORDER[select_num] into wheel_num and updates the preview only when that value
    /// differs from the current one.
    /// </summary>
    private void changeWheel(int select_num) {
        if (wheel_num != GameData.WHEEL_ORDER[select_num]) {
            wheel_num = GameData.WHEEL_ORDER[select_num];
            view.ChangeBall(wheel_num);
        }
    }

    /// <summary>
    /// Writes wheel_num to GameData only when it differs from the stored value and returns whether
    /// it did, so the caller can tell if anything changed.
    /// </summary>
    public bool SaveWheelNum() {
        bool update = (wheel_num != GameData.Instance.getWheelNum(false));
        if (update) {
            GameData.Instance.setWheelNum(wheel_num);
        }
        return update;
    }


    /// <summary>
    /// Same as changeWheel, through TRAIL_ORDER and the trail preview.
    /// </summary>
    private void changeTrail(int select_num) {
        if (trail_num != GameData.TRAIL_ORDER[select_num]) {
            trail_num = GameData.TRAIL_ORDER[select_num];
            view.ChangeTrail(trail_num);
        }
    }

    /// <summary>
    /// Same compare-then-write as SaveWheelNum, for the trail.
    /// </summary>
    public bool SaveTrailNum() {
        bool update = (trail_num != GameData.Instance.getTrailNum(false));
        if (update) {
            GameData.Instance.setTrailNum(trail_num);
        }
        return update;
    }

    // 选择视频拖尾时调用
    public void VideoTrail() {
        Debug.Log("zzzzzzzzzzzzzzzzzzzz");
        // The video type and the centered slot go into Platform before the ad plays, so Reward and
        // ShowTrailSelected read the slot the video was for even after the player scrolls.
        Platform.VideoAdsType = 2;
        Platform.TempTrailNum = show_trail_num;
        AdsManager.Instance.playVideoAds(this.gameObject, "adsFunc", AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX1);
    }

    /// <summary>
    /// Runs from adsFunc. An index of -1 means no pending trail, and non-video trails are ignored.
    /// </summary>
    public void Reward() {
        // 视频看完
        int index = Platform.TempTrailNum;
        if (index != -1 && GameData.Instance.isTrailVideoItems(index)) {
            // After the count changes, the unlock panel is re-initialized with the result of
            // JudgeSkinUnlocked.
            GameData.Instance.setTrailVideoLeftNum(index);
            MonoSingleton<GameManager>.Instance.uiManager.unlockRoot.Init(GameData.Instance.JudgeSkinUnlocked());

            // The slot's red point, cover and frame are redrawn from its current unlock state, so
            // both unlocked and still-locked outcomes display correctly.
            trailsRedPoint[index].gameObject.SetActive(GameData.Instance.IsTrailUnlocked(index) 
                && !GameData.Instance.IsTrailShowed(index));
            trailsCover[index].gameObject.SetActive(!GameData.Instance.IsTrailUnlocked(index)); 
            trailsBottom[index].spriteName = (GameData.Instance.IsTrailUnlocked(index) ? "UI_Customize_TuoWeiKuang02" : "UI_Customize_TuoWeiKuang");
            // The buttons are refreshed only if the rewarded trail is still centered.
            if (show_trail_num == index) {
                UpdateTrail();
            }
        }
    }

    /// <summary>
    /// Selects the trail only if the centered slot is still the one stored before the video.
    /// </summary>
    public void ShowTrailSelected() {
        int index = Platform.TempTrailNum;
        if (show_trail_num == index) {//是否真的选的是当前拖尾
            // 切换拖尾
            SelectTrail();
        }
    }

    /// <summary>
    /// Callback named in VideoTrail; a failed ad grants nothing.
    /// </summary>
    public void adsFunc(SendInfo info) {
        if (info.isScucc) {      // 广告播放成功，领取奖励
            Reward();
        }
    }

    /// <summary>
    /// Callback named in BuyWheel. It unlocks the wheel id that WHEEL_ORDER maps from the slot
    /// stored before the ad.
    /// </summary>
    public void adsFunc2(SendInfo info) {
        if (info.isScucc) {      // 广告播放成功，领取奖励
            GameData.Instance.SetWheelUnlock(GameData.WHEEL_ORDER[video_wheel_num]);
            // The rewarded slot is refreshed even if it is no longer centered; it is put on only
            // when it still is.
            wheelsBottom[video_wheel_num].spriteName = "UI_Customize_QiuKuang02";
            wheelsCover[video_wheel_num].gameObject.SetActive(false);
            if (show_wheel_num == video_wheel_num) {
                UpdateBuyWheel2();
            }
        }
    }

    /// <summary>
    /// Same steps as UpdateBuyWheel for a wheel unlocked by video, ending in SelectWheel2.
    /// </summary>
    public void UpdateBuyWheel2() {
        coinLabel.text = GameData.Instance.getCoinNum() + "";
        wheelsBottom[show_wheel_num].spriteName = "UI_Customize_QiuKuang02";
        wheelsCover[show_wheel_num].gameObject.SetActive(false);
        wheelSelectButton.gameObject.SetActive(true);
        priceButton.gameObject.SetActive(false);
        wheelSelectBg.spriteName = "UI_RateUs_AnNiu02";
        wheelSelectLabel.text = "SELECT";
        wheelSelectLabel.color = new Color(102.0f / 255, 238.0f / 255, 220.0f / 255);

        SelectWheel2();
    }

    /// <summary>
    /// Same swap as SelectWheel: the 03 frame moves to the centered slot, which becomes wheel_num.
    /// </summary>
    public void SelectWheel2() {
        if (wheel_num != show_wheel_num) {
            wheelsBottom[wheel_num].spriteName = "UI_Customize_QiuKuang02";
            wheel_num = show_wheel_num;
            wheelsBottom[wheel_num].spriteName = "UI_Customize_QiuKuang03";
            wheelSelectBg.spriteName = "UI_Customize_AnNiu";
            wheelSelectLabel.text = "SELECTED";
            wheelSelectLabel.color = new Color(249.0f / 255, 180.0f / 255, 66.0f / 255);
        }
    }
}
