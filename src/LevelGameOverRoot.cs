/*
 * Runs the end-of-level screen. Callers choose UpdateProgress for a failed run or Complete for a
 * cleared level, and both share updateHighScore. A failed first run starts a 5-second revive
 * countdown that Update ticks down on unscaled time. SetCoinNum must come before the screen is
 * enabled, so that OnEnable shows the old total and ShowCoin then flies the earned coins into the
 * counter one by one.
 */
using UnityEngine;
using DG.Tweening;

public class LevelGameOverRoot : BaseRoot
{
    public UILabel totalScoreLabel;

    public UISprite completeSprite;

    public GameObject uncompleteGroup;
    public UILabel percentLabel;


    public UILabel levelLabel;

    public GameObject highScoreGroup;
    public UILabel highScoreLabel;
    public UITweener newRecordTweener;

    public UIEventTrigger vedioButton;
    public UISprite restartButton;
    public UILabel restartLabel;
    public UISprite countDownSprite;
    /// <summary>
    /// Seconds left on the revive countdown. A value of 0 or less means no countdown is running.
    /// </summary>
    private float revive_time = 0f;

    public UILabel coinLabel;
    public UISprite coinSprite;
    public ParticleSystem completeEffect;

    private int coin_num = 0;
    private UISprite[] coins;
    public Transform coinTransform;

    void Awake()
    {
        isSpecial_leave = true;
    }

    void OnEnable()
    {
        // Shows the total without the pending coins, so ShowCoin can count up to the saved value.
        coinLabel.text = (GameData.Instance.getCoinNum() - coin_num) + "";
        if (coin_num > 0)
        {
            Invoke("ShowCoin", 0.8f);
        }
    }

    void Update()
    {
        if (revive_time > 0)
        {
            // Unscaled time keeps the countdown moving even when the game's time scale is 0.
            revive_time -= Time.unscaledDeltaTime;
            if (revive_time <= 0)
            {
                // Above 4 seconds, the sprite set in countDown stays. Each later band swaps it, so
                // 3.5 shows 4 and 0.7 shows 1.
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
        // The restart button appears after three of the five seconds have passed, and stays
        // visible whenever no countdown runs.
        restartButton.gameObject.SetActive(revive_time <= 2);
    }


    private void updateHighScore(int total_score, int high_score, bool new_record)
    {
        if (new_record)
        {
            totalScoreLabel.color = new Color(250f / 255f, 172f / 255f, 84f / 255f);
        }
        else
        {
            totalScoreLabel.color = new Color(199f / 255f, 234f / 255f, 240f / 255f);
        }
        totalScoreLabel.text = total_score + "";

        highScoreLabel.text = high_score + "";

        levelLabel.text = "关卡 " + (GameData.Instance.getLevelNum() + 1);
        vedioButton.gameObject.SetActive(false);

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

    public void UpdateProgress(int total_score, int high_score, bool new_record, int progress, int revive_times)
    {
        updateHighScore(total_score, high_score, new_record);
        completeSprite.gameObject.SetActive(false);
        uncompleteGroup.SetActive(true);
        Debug.Log("dev2完成度pos：" + uncompleteGroup.transform.position);
        uncompleteGroup.transform.position = new Vector3(5.2f, uncompleteGroup.transform.position.y, uncompleteGroup.transform.position.z);

        percentLabel.text = progress + "";
        // A revive countdown is offered only on the first failure.
        if (revive_times == 0)
        {
            countDown();
        }

        restartLabel.text = "-重新开始-";
    }

    public void Complete(int total_score, int high_score, bool new_record)
    {
        updateHighScore(total_score, high_score, new_record);
        completeSprite.gameObject.SetActive(true);
        uncompleteGroup.SetActive(false);

        restartLabel.text = "-下一关-";

        DOTween.Sequence().AppendInterval(0.5f).AppendCallback(delegate ()
        {
            completeEffect.Play();
        });
    }

    void countDown()
    {
        vedioButton.gameObject.SetActive(true);
        restartButton.transform.localScale = Vector3.one;
        restartButton.gameObject.SetActive(false);
        countDownSprite.spriteName = "UI_GameOver_5";
        // Starts the countdown that Update ticks.
        revive_time = 5;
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
            coinObject.transform.parent = this.transform;
            coinObject.layer = LayerMask.NameToLayer("UI");
            coinObject.transform.localPosition = new Vector3(80f, 283f, 0);
            coinObject.transform.localScale = new Vector3(0, 0, 0);
            coins[i] = coinObject.AddComponent<UISprite>();
            coins[i].atlas = countDownSprite.atlas;
            coins[i].spriteName = "UI_ZhuJieMian_ZuanShi";
            coins[i].depth = 100;
            coins[i].width = 60;
            coins[i].height = 50;

            // Each coin bursts to a random spot in half a second, waits 0.1 × i so they arrive one
            // after another, and then flies to coinTransform. The callback then removes the coin,
            // adds 1 to the label by parsing its text, and pops the coin icon to 1.2 before it
            // shrinks back to 0.885.
            DOTween.Sequence().Append(coins[i].transform.DOLocalMove(new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-150, 150), 0), 0.5f)).AppendInterval(0.1f * i).Append(coins[i].transform.DOMove(coinTransform.position, 0.5f)).AppendCallback(delegate ()
            {
                // coinObject is declared inside the loop, so each callback destroys its own coin.
                DestroyImmediate(coinObject);
                // Destroyed Unity objects compare equal to null, so this clears the array once the
                // last coin is gone.
                if (coins[coins.Length - 1] == null)
                {
                    coins = null;
                }
                int coinNumber = int.Parse(coinLabel.text);
                coinNumber++;
                coinLabel.text = coinNumber + "";
                coinSprite.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_gem);
            }).Append(coinSprite.transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.2f));
            coins[i].transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.5f);
        }
        // Cleared so that enabling the screen again does not replay the coins.
        coin_num = 0;
    }

    public void CancelCountDown()
    {
        // Stops the countdown without touching the video button.
        revive_time = 0f;
    }

    void hb()
    {
        completeEffect.Play();
    }
}
