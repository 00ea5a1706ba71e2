/*
 * Runs the game-over screen in three forms: a score result, a percent-progress result and a
 * level-complete result. UpdateHighScore and UpdateProgress offer a five-second revive countdown
 * on the first death, which Update runs down in unscaled time. The restart button appears once two
 * seconds remain, and the video button is hidden when the countdown reaches zero. SetCoinNum must
 * be called before the panel enables; OnEnable then shows the coin total minus the new coins, and
 * ShowCoin counts the label back up as each coin lands.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class GameOverRoot : BaseRoot
{
    public UILabel totalScoreLabel;

    public UILabel completeLabel;
    public UILabel curRoadTextLabel;
    public UILabel curRoadLabel;
    public GameObject highScoreGroup;
    public UILabel highScoreLabel;
    public UITweener newRecordTweener;
    public UIEventTrigger vedioButton;
    public UISprite restartButton;
    public UILabel restartLabel;
    public UISprite countDownSprite;

    public UILabel coinLabel;
    public UISprite coinSprite;
	/// <summary>
	/// Seconds left to revive; 0 means no countdown is running.
	/// </summary>
	float revive_time = 0;

    UISprite[] coins;
    public Transform coinTransform;
    UIPlayTween completeLabelPT;

    /// <summary>
    /// Coins earned this round, still to be animated; ShowCoin resets it to 0.
    /// </summary>
    int coin_num;
    void Awake()
    {
        isSpecial_leave = true;
        completeLabelPT = completeLabel.GetComponent<UIPlayTween>();
    }

    void OnEnable()
    {
        // Starts the label below the real total so the landing coins bring it back up. Example: a
        // total of 120 with coin_num 5 shows 115 and ends at 120.
        coinLabel.text = GameData.Instance.getCoinNum() - coin_num + "";

        if (coin_num > 0)
        {
            Invoke("ShowCoin", 0.8f);
        }
    }

    void Update()
    {
        if(revive_time>0)
        {
            // Unscaled time keeps the countdown running even if the game's time scale is paused.
            revive_time -= Time.unscaledDeltaTime;
            if (revive_time <= 0)
            {
                vedioButton.gameObject.SetActive(false);
            }
            else if (revive_time <= 1)
            {
                countDownSprite.spriteName = "UI_GameOver_1";
            }
            else if (revive_time <= 2)
            {
                countDownSprite.spriteName = "UI_GameOver_2";
            }
            else if (revive_time <= 3)
            {
                countDownSprite.spriteName = "UI_GameOver_3";
            }
            else if (revive_time <= 4)
            {
                countDownSprite.spriteName = "UI_GameOver_4";
            } 
        }
        // Restart is hidden for the first three seconds of a countdown (revive_time above 2) and
        // shown whenever no countdown runs.
        restartButton.gameObject.SetActive((revive_time <= 2));
    }

    public void UpdateHighScore(int total_score, int high_score, int cur_road, bool new_record, int revive_times)
    {
        highScoreGroup.SetActive(true);
        curRoadTextLabel.gameObject.SetActive(true);
        curRoadLabel.gameObject.SetActive(true);
        coinSprite.gameObject.SetActive(true);
        coinLabel.gameObject.SetActive(true);

        vedioButton.gameObject.SetActive(false);
        // A revive is offered only when none has been used this run.
        if (revive_times == 0)
        {
            countDown();
        }

        completeLabel.gameObject.SetActive(false);

        totalScoreLabel.gameObject.SetActive(true);

        if (new_record)
        {
            // Orange for a new record, pale blue otherwise.
            totalScoreLabel.color = new Color(250f / 255f, 172f / 255f, 84f / 255f);
        }
        else
        {
            totalScoreLabel.color = new Color(199f / 255f, 234f / 255f, 240f / 255f);
        }

        totalScoreLabel.text = total_score + "";
        highScoreLabel.text = high_score + "";
        curRoadLabel.text = "" + cur_road;

        restartLabel.text = "-重新开始-";

        if (new_record)
        {
            newRecordTweener.gameObject.SetActive(true);
            newRecordTweener.Play();
        }
        else
        {
            newRecordTweener.gameObject.SetActive(false);
        }
    }

    public void UpdateProgress(int progress, int revive_times)
    {
        highScoreGroup.SetActive(false);
        curRoadTextLabel.gameObject.SetActive(false);
        curRoadLabel.gameObject.SetActive(false);
        coinSprite.gameObject.SetActive(false);
        coinLabel.gameObject.SetActive(false);

        vedioButton.gameObject.SetActive(false);
        if (revive_times == 0)
        {
            countDown();
        }

        completeLabel.gameObject.SetActive(false);

        totalScoreLabel.gameObject.SetActive(true);
        totalScoreLabel.color = new Color(250f / 255f, 172f / 255f, 84f / 255f);
        totalScoreLabel.text = progress + "%";

        restartLabel.text = "-重新开始-";

        newRecordTweener.gameObject.SetActive(false);
    }

    public void Complete()
    {
        highScoreGroup.SetActive(false);
        curRoadTextLabel.gameObject.SetActive(false);
        curRoadLabel.gameObject.SetActive(false);
        coinSprite.gameObject.SetActive(false);
        coinLabel.gameObject.SetActive(false);
        totalScoreLabel.gameObject.SetActive(false);
        newRecordTweener.gameObject.SetActive(false);
        vedioButton.gameObject.SetActive(false);

        restartLabel.text = "-下一关-";

        // Fetches the tween here as well if it has not been cached yet.
        if (completeLabelPT == null)
        {
            completeLabelPT = completeLabel.GetComponent<UIPlayTween>();
        }
        completeLabelPT.Play(true);
    }
    void countDown()
    {
        vedioButton.gameObject.SetActive(true);
        restartButton.transform.localScale = Vector3.one;
        restartButton.gameObject.SetActive(false);
        countDownSprite.spriteName = "UI_GameOver_5";
        // Starts the revive window at five seconds; Update counts it down.
        revive_time = 5f;
    }

    public void SetCoinNum(int coin_num)
    {
        this.coin_num = coin_num;
    }

    public void ShowCoin()
    {
        coins = new UISprite[coin_num];
        for (int i = 0; i < coins.Length; i++)
        {
            GameObject coinObject = new GameObject();
            coinObject.transform.parent = transform;
            coinObject.layer = LayerMask.NameToLayer("UI");
            coinObject.transform.localPosition = new Vector3(80f, 283f, 0);
            coinObject.transform.localScale = new Vector3(0, 0, 0);

            coins[i] = coinObject.AddComponent<UISprite>();
            coins[i].atlas = countDownSprite.atlas;
            coins[i].spriteName = "UI_ZhuJieMian_ZuanShi";
            coins[i].depth = 100;
            coins[i].width = 60;
            coins[i].height = 50;

            // Coin i waits 0.1 * i s with no cap before flying 0.5 s to coinTransform, so the last
            // of 20 coins lands after 2.9 s.
            DG.Tweening.DOTween.Sequence().Append(coins[i].transform.DOLocalMove(new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-150, 150), 0), 0.5f))
                                          .AppendInterval(0.1f * i)
                                          .Append(coins[i].transform.DOMove(coinTransform.position, 0.5f))
                                          .AppendCallback(() =>
                                          {
                                              DestroyImmediate(coinObject);
                                              // A destroyed Unity object compares equal to null,
                                              // so the array is dropped once the last coin is
                                              // gone.
                                              if (coins[coins.Length - 1] == null)
                                              {
                                                  coins = null;
                                              }
                                              int coinNumber = int.Parse(coinLabel.text);
                                              coinNumber++;
                                              coinLabel.text = coinNumber + "";
                                              coinSprite.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                                              AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_gem);

                                          })
                                          .Append(coinSprite.transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.2f));

            coins[i].transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.5f);
        }
        // Cleared so a later OnEnable neither subtracts these coins again nor replays the
        // animation.
        coin_num = 0;
    }

    public void CancelCountDown()
    {
        // Stops the countdown; with revive_time at 0, Update shows the restart button.
        revive_time = 0;
    }
}
