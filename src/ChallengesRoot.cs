/*
 * Drives the challenge-select screen: eight scroll-view panels each open a confirm popup for one
 * challenge mode, and star rows show how far each challenge has been levelled. Awake builds the
 * panel layout, the pop-in tweens and the star lookup tables once. OnEnable reloads each challenge
 * level from PlayerPrefs and redraws the stars. LevelUp saves a new level and leaves it in
 * complete_level, so the next OnEnable animates only that newly earned star. The current mode is
 * used 1-based: (int)mode - 1 indexes level and stars, and (int)mode is the PlayerPrefs key
 * number.
 */
using UnityEngine;
using DG.Tweening;
public class ChallengesRoot : BaseRoot
{
    public BasePopRoot confirmPanel;
    public UILabel confirmTitleLabel;
    public UILabel confirmContentLabel;
    public UIScrollView scrollView;

    public GameObject[] starGroups;
    UISprite[][] stars;
    /// <summary>
    /// One UIPlayTween per star, read from the star's children; Play(true) runs the star-earned
    /// effect.
    /// </summary>
    UIPlayTween[][] starsPT;

    UISprite[] challengePanels;

    public GameMode mode;
    public int[] level;
    public string target_text;

    /// <summary>
    /// Star count just reached by LevelUp, or 0 when there is nothing to animate; OnEnable resets
    /// it once used.
    /// </summary>
    int complete_level = 0;

    void Awake()
    {
        isSpecial_leave = true;
        // Child 0 of the scroll view is skipped, so panel k sits at child k and at
        // challengePanels[k-1].
        challengePanels = new UISprite[scrollView.transform.childCount - 1];
        for (int i = 1; i < scrollView.transform.childCount; i++)
        {
            challengePanels[i - 1] = scrollView.transform.GetChild(i).GetComponent<UISprite>();
            TweenScale tween = challengePanels[i - 1].gameObject.AddComponent<TweenScale>();
            tween.from = new Vector3(0, 0, 0);
            tween.to = new Vector3(1, 1, 1);
            tween.duration = 0.3f;
            // Staggers the pop-in: panel 1 starts after 0.55 s and panel 8 after 0.9 s.
            tween.delay = 0.5f + 0.05f * i;
            // The extra key at 0.7 lifts the curve to 1.2, so each panel overshoots before
            // settling at full size.
            tween.animationCurve.AddKey(new Keyframe(0.7f, 1.2f));
            tween.tweenGroup = 5;
            // Left disabled so it does not run on its own when the object activates.
            tween.enabled = false;

            if (i == 1)
            {
                scrollView.transform.GetChild(i).localPosition = new Vector3(0, 440f, 0);
            }
            else
            {
                // Stacks panels 165 units apart below the first at y 440: panel 3 lands at 440 -
                // 2*165 = 110.
                scrollView.transform.GetChild(i).localPosition = new Vector3(0, scrollView.transform.GetChild(i - 1).localPosition.y - 165f, 0);
            }
            UIEventListener.Get(challengePanels[i - 1].gameObject).onClick = ChallengeButtonClick;
        }

        // Fixed at eight challenges; OnEnable also indexes stars[i] for each of these, so
        // starGroups needs at least eight entries.
        level = new int[8];
        stars = new UISprite[starGroups.Length][];
        starsPT = new UIPlayTween[starGroups.Length][];

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = new UISprite[starGroups[i].transform.childCount];
            starsPT[i] = new UIPlayTween[starGroups[i].transform.childCount];

            for (int j = 0; j < stars[i].Length; j++)
            {
                stars[i][j] = starGroups[i].transform.GetChild(j).GetComponent<UISprite>();
                starsPT[i][j] = stars[i][j].GetComponentInChildren<UIPlayTween>();
                // Effect objects start hidden until a star is earned.
                starsPT[i][j].gameObject.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < level.Length; i++)
        {
            // Keys are 1-based ("Challenge_1_Level" for index 0), matching the key LevelUp writes
            // with (int)mode.
            level[i] = PlayerPrefs.GetInt(("Challenge_" + (i + 1) + "_Level"), 0);
            for (int j = 0; j < stars[i].Length; j++)
            {
                // Star j counts as earned when j < level. Example: level 3 after LevelUp from 2
                // gives complete_level 3; stars 0 and 1 get Xing02, star 2 first gets Xing01 and
                // is animated, stars 3 and 4 get Xing01.
                if (j >= level[i])
                {
                    stars[i][j].spriteName = "UI_Challenges_Xing01";
                }
                else if (i == (int)mode - 1 && j == complete_level - 1)
                {
                    stars[i][j].spriteName = "UI_Challenges_Xing01";
                    // Copied because complete_level is cleared below, before the callback runs one
                    // second later.
                    int temp_level = complete_level;
                    DG.Tweening.DOTween.Sequence()
                        .AppendInterval(1f)
                        .AppendCallback(() =>
                        {
                            starsPT[(int)(mode - 1)][temp_level - 1].Play(true);
                            AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_star);
                        });
                    complete_level = 0;
                }
                else
                {
                    stars[i][j].spriteName = "UI_Challenges_Xing02";
                }
            }
        }

        AudioManager.Instance.PlayMusic(ResourceManager.Instance.music_menu_bgm);
    }

    void ChallengeButtonClick(GameObject go)
    {
        // The clicked panel's object name picks the mode; an unmatched name keeps the previous
        // mode and still opens the popup.
        switch (go.transform.name)
        {
            case "Challenge1":
                mode = GameMode.REDBALL;
                break;
            case "Challenge2":
                mode = GameMode.REVERSE;
                break;
            case "Challenge3":
                mode = GameMode.SCORE;
                break;
            case "Challenge4":
                mode = GameMode.DODGE;
                break;
            case "Challenge5":
                mode = GameMode.FASTER;
                break;
            case "Challenge6":
                mode = GameMode.TRANSFORM;
                break;
            case "Challenge7":
                mode = GameMode.SPEEDUP;
                break;
            case "Challenge8":
                mode = GameMode.RANDOM;
                break;
        }

        ShowConfirm();
    }

    public void ShowConfirm()
    {
        switch (mode)
        {
            case GameMode.REDBALL:
                confirmTitleLabel.text = "COLLECT";
                // Level is clamped to 4 because the target tables are read at indices 0 to 4,
                // while LevelUp allows up to 5; a fully completed challenge shows the index-4
                // target again.
                int l1 = Mathf.Min(4, level[0]);
                target_text = "收集齐 " + GameData.CHALLENGE1_BALL_NUM[l1] + " 个红块";
                confirmContentLabel.text = target_text;
                break;
            case GameMode.REVERSE:
                confirmTitleLabel.text = "REVERSE";
                int l2 = Mathf.Min(4, level[1]);
                target_text = "获得 " + GameData.CHALLENGE2_REVERSE_SCORE[l2] + " 分";
                // The extra rule line is added only to the label, so target_text keeps just the
                // goal sentence.
                confirmContentLabel.text = target_text + "\n-反向操作";
                break;
            case GameMode.SCORE:
                confirmTitleLabel.text = "COMBO";
                int l3 = Mathf.Min(4, level[2]);
                target_text = "在 " + GameData.CHALLENGE4_LIMITED_TIME[l3] + " 秒内," +
                                "获得 " + GameData.CHALLENGE4_SCORE[l3] + " 分";
                confirmContentLabel.text = target_text;
                break;
            case GameMode.DODGE:
                confirmTitleLabel.text = "DODGE";
                int l4 = Mathf.Min(4, level[3]);
                target_text = "存活 " + GameData.CHALLENGE6_SURVIVE_TIME[l4] + " 秒";
                confirmContentLabel.text = target_text;
                break;
            case GameMode.FASTER:
                confirmTitleLabel.text = "FASTER";
                int l5 = Mathf.Min(4, level[4]);
                target_text = "存活 " + GameData.CHALLENGE3_SURVIVE_TIME[l5] + " 秒";
                confirmContentLabel.text = target_text + "\n-疾速状态";
                break;
            case GameMode.TRANSFORM:
                confirmTitleLabel.text = "CHANGE";
                int l6 = Mathf.Min(4, level[5]);
                target_text = "改变颜色 " + GameData.CHALLENGE7_TRANSFORM_NUM[l6] + " 次";
                confirmContentLabel.text = target_text;
                break;
            case GameMode.SPEEDUP:
                confirmTitleLabel.text = "SPEED UP";
                int l7 = Mathf.Min(4, level[6]);
                target_text = "在 " + GameData.CHALLENGE8_LIMITED_TIME[l7] + " 秒内完成比赛";
                confirmContentLabel.text = target_text;
                break;
            case GameMode.RANDOM:
                confirmTitleLabel.text = "RANDOM";
                int l8 = Mathf.Min(4, level[7]);
                target_text = "获得 " + GameData.CHALLENGE5_SCORE[l8] + " 分";
                confirmContentLabel.text = target_text + "\n-收集块 或 改变颜色";
                break;

        }

        ScreenManager.Instance.ShowPop(confirmPanel);
    }

    public void CloseConfirm()
    {
        confirmPanel.Close();
    }

    public void LevelUp()
    {
        // Caps a challenge at five stars; at the cap, complete_level is left as it was and nothing
        // is saved.
        if (level[(int)mode - 1] < 5)
        {
            level[(int)mode - 1]++;
            // Leaves the new star count for OnEnable to animate the next time this screen is
            // shown.
            complete_level = level[(int)mode - 1];
            PlayerPrefs.SetInt(("Challenge_" + (int)mode + "_Level"), level[(int)mode - 1]);
        }
    }
}
