/*
 * Shows the seven-day login reward popup and pays it out as coins or a skin unlock. OnEnable reads
 * the current reward day from Platform and the number of claimed days from GameData, then marks
 * claimed days, highlights today and chooses between the receive/video buttons and the OK button.
 * Both receive paths go through getBonus, which records the claim and swaps in the OK button. The
 * popup can only be closed once OK is showing. ShowCoin animates the awarded diamonds flying into
 * the home screen counter, adding one to its label per diamond.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class DailyRoot : BasePopRoot
{
    /// <summary>
    /// Reward per day, indexed by login_day. Days 1 and 6 unlock a skin instead of paying coins on
    /// a plain receive, and their amount label is hidden.
    /// </summary>
    public static int[] BONUS = { 10, 10, 5, 10, 20, 50, 20 };

    public GameObject items;
    public UIEventTrigger receiveButton;
    public UIEventTrigger videoButton;
    public UIEventTrigger okButton;

	public UnlockRoot unlockRoot;
	public HomeRoot homeRoot;

	UISprite[] item_children;
	UISprite[] marks;
	UISprite[] borders;
	UISprite[] covers;
	UILabel[] dayLabels;
	UILabel[] addLabels;
	UILabel videoDoubleLabel;
    UISprite videoDiamondSprite;
    UILabel videoDiamondLabel;

    public UIPanel coinRoot;
    UISprite[] coins;
	UISprite diamondSprite;
	UILabel diamondLabel;

	/// <summary>
	/// Index of today's reward, 0 to 6, taken from Platform when the popup enables.
	/// </summary>
	int login_day;
	void Awake()
	{
		item_children = new UISprite[items.transform.childCount];
		marks = new UISprite[item_children.Length];
		borders = new UISprite[item_children.Length];
		covers = new UISprite[item_children.Length];
		dayLabels = new UILabel[item_children.Length];
		addLabels = new UILabel[item_children.Length];
		for (int i = 0; i < items.transform.childCount; i++)
		{
			TweenScale tween = items.transform.GetChild(i).gameObject.AddComponent<TweenScale>();
			tween.from = new Vector3(0, 0, 0);
			tween.to = new Vector3(1, 1, 1);
			tween.duration = 0.3f;
			tween.delay = 0.2f + 0.05f * i;
			tween.animationCurve.AddKey(new Keyframe(0.7f, 1.1f));
			tween.tweenGroup = 5;
			tween.enabled = false;

			item_children[i] = items.transform.GetChild(i).GetComponent<UISprite>();
			// GetComponentsInChildren also returns the item's own UISprite at index 0, so the
			// mark, border and cover are entries 1 to 3 in hierarchy order.
			marks[i] = item_children[i].GetComponentsInChildren<UISprite>()[1];
			borders[i] = item_children[i].GetComponentsInChildren<UISprite>()[2];
			covers[i] = item_children[i].GetComponentsInChildren<UISprite>()[3];
			dayLabels[i] = item_children[i].GetComponentsInChildren<UILabel>()[0];
			addLabels[i] = item_children[i].GetComponentsInChildren<UILabel>()[1];
		}

		videoDoubleLabel = videoButton.GetComponentsInChildren<UILabel>()[0];
		videoDiamondSprite = videoButton.GetComponentsInChildren<UISprite>()[2];
		videoDiamondLabel = videoButton.GetComponentsInChildren<UILabel>()[1];

		diamondSprite = homeRoot.diamondAnchor.GetComponentInChildren<UISprite>();
		diamondLabel = homeRoot.diamondAnchor.GetComponentInChildren<UILabel>();
	}

	void OnEnable()
	{
        login_day = Platform.InternalGetBonusCount();

        for (int i = 0; i < item_children.Length; i++)
        {
            // Days before the claimed count show as taken; the rest show a "day N" label, and the
            // one equal to login_day gets a border and a blue label.
            if (i < GameData.Instance.GetLoginNum())
            {
                marks[i].gameObject.SetActive(true);
                borders[i].gameObject.SetActive(false);
                covers[i].gameObject.SetActive(true);
            }
            else
            {
                marks[i].gameObject.SetActive(false);
                borders[i].gameObject.SetActive(false);
                covers[i].gameObject.SetActive(false);

                dayLabels[i].color = new Color(0, 0, 0, 1);
                dayLabels[i].text = "第" + (i + 1) + "天";
                dayLabels[i].fontSize = 32;

                if (i == login_day)
                {
                    borders[i].gameObject.SetActive(true);
                    dayLabels[i].color = new Color(150f / 255f, 233f / 255f, 251f / 255f, 1);
                }
            }

            addLabels[i].text = "+" + BONUS[i];
            addLabels[i].gameObject.SetActive((i != 1 && i != 6));
        }

        // On a skin day the video button offers the BONUS coins; on other days it shows the
        // multiplier text.
        if (login_day == 1 || login_day == 6)
        {
            videoDiamondSprite.gameObject.SetActive(true);
            videoDiamondLabel.gameObject.SetActive(true);
            videoDoubleLabel.gameObject.SetActive(false);
            videoDiamondLabel.text = "+" + BONUS[login_day];
        }
        else
        {
            videoDiamondSprite.gameObject.SetActive(false);
            videoDiamondLabel.gameObject.SetActive(false);
            videoDoubleLabel.gameObject.SetActive(true);
        }

        // Receive and video appear only while fewer than seven days are claimed and today is not
        // yet claimed; OK is exactly the opposite condition. Example: 3 claimed with login_day 3
        // shows receive; with login_day 2 it shows OK.
        receiveButton.gameObject.SetActive(GameData.Instance.GetLoginNum() < 7 && GameData.Instance.GetLoginNum() <= login_day);
        videoButton.gameObject.SetActive(GameData.Instance.GetLoginNum() < 7 && GameData.Instance.GetLoginNum() <= login_day);
        okButton.gameObject.SetActive(GameData.Instance.GetLoginNum() >= 7 || GameData.Instance.GetLoginNum() > login_day);

        okButton.gameObject.transform.localPosition = new Vector3(0, receiveButton.transform.localPosition.y, 0);

        UILabel videoLabel = videoButton.transform.FindChild("DoubleLabel").gameObject.GetComponent<UILabel>();
        videoLabel.text = "三倍领取";
        videoLabel.fontSize = 32;
        // Clearing first keeps repeated OnEnable calls from adding onClickVideo more than once.
        videoButton.onClick.Clear();
        videoButton.onClick.Add(new EventDelegate(onClickVideo));
        // With an ad ready, receive and video sit side by side; otherwise receive is centred and
        // video is hidden.
        if (receiveButton.gameObject.activeSelf)
        {
            if (Platform.IsVideoAdsReady())
            {
                Vector3 receive_pos = receiveButton.transform.localPosition;
                receive_pos.x = -170.4f;
                receiveButton.transform.localPosition = receive_pos;

                Vector3 video_pos = videoButton.transform.localPosition;
                video_pos.x = 111.8f;
                videoButton.transform.localPosition = video_pos;

                videoButton.gameObject.SetActive(true);
            }
            else
            {
                Vector3 receive_pos = receiveButton.transform.localPosition;
                receive_pos.x = 0;
                receiveButton.transform.localPosition = receive_pos;
                videoButton.gameObject.SetActive(false);
            }
        }
    }

	public override void Close()
	{
		// Ignores close requests until today's reward has been claimed and OK is showing.
		if (okButton.gameObject.activeSelf)
		{
			base.Close();
		}
	}

	public void Receive()
	{
		getBonus();
		if(login_day==1||login_day==6)
		{
			unlockRoot.Init(GameData.Instance.JudgeSkinUnlocked());
		}
		else
		{
			// Plain receive pays BONUS once: on login_day 4 that is 20 coins.
			GameData.Instance.addCoin(BONUS[login_day]);
			ShowCoin(BONUS[login_day]);
		}

	}

	public void Video()
	{
		getBonus();
		if (login_day == 1 || login_day == 6)
		{
			// On skin days the ad grants the BONUS coins as well as the skin unlock.
			GameData.Instance.addCoin(BONUS[login_day]);
			ShowCoin(BONUS[login_day]);
			unlockRoot.Init(GameData.Instance.JudgeSkinUnlocked());
		}
		else
		{
			// Triples the day's reward: on login_day 4 that is 3 * 20 = 60 coins.
			GameData.Instance.addCoin(3 * BONUS[login_day]);
			ShowCoin(3*BONUS[login_day]);
		}
	}

	private void getBonus()
	{
        // Records the claim in both Platform and GameData before the buttons are swapped, so the
        // next OnEnable shows this day as claimed.
        Platform.InternalSetBonusCont();
		GameData.Instance.AddLoginNum();
		marks[login_day].gameObject.SetActive(true);
		borders[login_day].gameObject.SetActive(false);
		covers[login_day].gameObject.SetActive(true);
		receiveButton.gameObject.SetActive(false);
		videoButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive(true);
		// Snaps OK off-screen to y -746, waits 0.3 s, then slides it up to -473.4 over 0.3 s.
		DG.Tweening.DOTween.Sequence()
			.Append(okButton.transform.DOLocalMoveY(-746f, 0))
			.AppendInterval(0.3f)
			.Append(okButton.transform.DOLocalMoveY(-473.4f, 0.3f));
	}

	public void ShowCoin(int coin_num)
	{
		// Re-reads the counter sprite and label from homeRoot when the cached references are
		// missing.
		if (diamondSprite == null)
		{
			diamondSprite = homeRoot.diamondAnchor.GetComponentInChildren<UISprite>();
		}
		if (diamondLabel == null)
		{
			diamondLabel = homeRoot.diamondAnchor.GetComponentInChildren<UILabel>();
		}

		// One sprite per awarded diamond, so a 60-coin reward creates 60 objects.
		coins = new UISprite[coin_num];
		for (int i = 0; i < coins.Length; i++)
		{
			GameObject coinObject = new GameObject();
			coinObject.transform.parent = coinRoot.transform;
			coinObject.layer = LayerMask.NameToLayer("UI");
			coinObject.transform.localPosition = new Vector3(80f, 283f, 0);
			coinObject.transform.localScale = new Vector3(0, 0, 0);

			coins[i] = coinObject.AddComponent<UISprite>();
			coins[i].atlas = diamondSprite.atlas;
			coins[i].spriteName = "UI_ZhuJieMian_ZuanShi";
			coins[i].depth = 100;
			coins[i].width = 60;
			coins[i].height = 50;

			// Each coin grows to 0.885 while drifting to a random spot within ±100 by ±150, waits
			// 0.1 s per index capped at 1 s, then flies 0.5 s to the counter. Coin 3 arrives after
			// 1.3 s; coin 10 and all later coins arrive together at 2.0 s.
			DG.Tweening.DOTween.Sequence().Append(coins[i].transform.DOLocalMove(new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-150, 150), 0), 0.5f))
										  .AppendInterval(Mathf.Min(0.1f * i, 1f))
										  .Append(coins[i].transform.DOMove(homeRoot.diamondAnchor.transform.position, 0.5f))
										  .AppendCallback(() =>
										  {
											  DestroyImmediate(coinObject);
											  // A destroyed Unity object compares equal to null,
											  // so this clears the array once the last coin has
											  // been destroyed.
											  if (coins[coins.Length - 1] == null)
											  {
												  coins = null;
											  }
											  // Parses the label as an integer and adds one, so
											  // the shown total rises by coin_num across all the
											  // callbacks.
											  int diamondNumber = int.Parse(diamondLabel.text);
											  diamondNumber++;
											  diamondLabel.text = diamondNumber + "";
											  diamondSprite.transform.localScale = new Vector3(1.2f, 1.2f, 1);
											  AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_gem);
										  })
										  .Append(diamondSprite.transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.2f));

			coins[i].transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.5f);
		}
	}

    public void onClickVideo()
    {
        AdsManager.Instance.playVideoAds (this.gameObject,"adsFunc",AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX0);
    }

    public void adsFunc( SendInfo info )
    {
        if( info.isScucc )
        {
            Video ();
        }
    }
}
