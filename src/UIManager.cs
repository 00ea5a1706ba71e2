using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Leads the player through the screens: start-up to home, the level run and its result screens,
/// revive by video, pause, the challenges, the store, the daily reward and the rate prompt.
/// Screens change through ScreenManager.ShowScreen, popups through ShowPop.
/// </summary>
public class UIManager : MonoBehaviour
{
    public LoadingRoot loadingRoot;
    public HomeRoot homeRoot;
    public GameStartRoot gameStartRoot;
    public ReadyRoot readyRoot;
    public GameOverRoot gameOverRoot;
    public LevelGameOverRoot levelGameOverRoot;
    public GamePauseRoot gamePauseRoot;
    public OptionsRoot optionsRoot;
    public ChallengesRoot challengesRoot;
    public StoreRoot storeRoot;
    public DailyRoot dailyRoot;
    public UnlockRoot unlockRoot;
    public PreRateRoot preRateRoot;
    public RateRoot rateRoot;

    // Deaths since the program started; HomeRoot needs 5 of them for the first challenge red dot.
    public int death_num;
    // Set when a daily reward is due at start-up; HomeRoot turns it into Daily() when it comes in.
    public bool canShowDaily;

    // GameData's ball and trail (real ids) when the store came in.
    int storeWheel;
    int storeTrail;

    public void CompleteLoading()
    {
        // A reward is due when today's claim is open and fewer than seven days are collected.
        canShowDaily = Platform.InternalGetBonusCount() >= 0 && GameData.Instance.GetLoginNum() < 7;

        // The game screen is set up for a level run from the start, so its road signs exist before
        // a challenge's first road change (GameStartRoot.setRoadNum walks them).
        gameStartRoot.Init();

        // The loading root is on screen from the scene's start without having come in; it becomes
        // the current screen first so that it leaves.
        ScreenManager.Instance.ShowScreen(loadingRoot);
        ScreenManager.Instance.ShowScreen(homeRoot);
    }

    public void Daily()
    {
        ScreenManager.Instance.ShowPop(dailyRoot);
    }

    /// <summary>
    /// Home's play button: a level run.
    /// </summary>
    public void Play()
    {
        GameManager gameManager = GameManager.Instance;
        // After a challenge the mode is set back to the level run, which restarts the roads;
        // already in ENDLESS nothing is rebuilt.
        gameManager.SetGameMode(GameMode.ENDLESS);
        gameStartRoot.Init(GameMode.ENDLESS);
        // GameStart runs before the screen comes in, so the guide it asks for on the first runs
        // plays as the screen is enabled.
        gameManager.GameStart();
        ScreenManager.Instance.ShowScreen(gameStartRoot);
    }

    /// <summary>
    /// A challenge ended: won (the complete state is already set on gameOverRoot) or lost.
    /// </summary>
    public void GameOver(bool isComplete)
    {
        if (!isComplete)
        {
            death_num++;
        }
        ScreenManager.Instance.ShowScreen(gameOverRoot);
    }

    /// <summary>
    /// A level run ended, by a death or at the level's end.
    /// </summary>
    public void LevelGameOver()
    {
        Player player = GameManager.Instance.getPlayer();
        bool isDeath = player != null && player.getDie();
        if (isDeath)
        {
            death_num++;
        }
        ScreenManager.Instance.ShowScreen(levelGameOverRoot);
    }

    /// <summary>
    /// The result screens' video button.
    /// </summary>
    public void ReviveVideo()
    {
        // 0 tells Platform.VideoAdsClosedCallBack, the Android side's answer, to revive as well.
        Platform.VideoAdsType = 0;
        AdsManager.Instance.playVideoAds(gameObject, "adsFunc", AdsManager.VIDEO_TYPE_INDEX.VIDEO_INDEX0);
    }

    public void adsFunc(SendInfo info)
    {
        Platform.VideoAdsType = -1;
        if (info.isScucc)
        {
            Revive();
        }
    }

    public void Revive()
    {
        GameManager gameManager = GameManager.Instance;
        Player player = gameManager.getPlayer();
        // Only a dead ball revives, once per death, even when both video answers arrive.
        if (!gameManager.getGameOver() || player == null || !player.getDie())
        {
            return;
        }
        gameOverRoot.CancelCountDown();
        levelGameOverRoot.CancelCountDown();

        gameManager.Revive();
        ScreenManager.Instance.ShowScreen(gameStartRoot);
        gameStartRoot.Revive();

        // 使用场合：每次复活或在皮肤界面显示时 (GameData.JudgeSkinUnlocked)
        unlockRoot.Init(GameData.Instance.JudgeSkinUnlocked());
    }

    /// <summary>
    /// The result screens' restart / next button: the same mode again; after a won challenge its
    /// next level, after a completed level the next level.
    /// </summary>
    public void Restart()
    {
        gameOverRoot.CancelCountDown();
        levelGameOverRoot.CancelCountDown();

        GameManager gameManager = GameManager.Instance;
        GameMode mode = gameManager.getGameMode();
        if (mode == GameMode.ENDLESS)
        {
            // GameData's level number was raised when the level was completed, so this is the
            // next level then.
            gameManager.Restart();
            gameStartRoot.Init(mode);
        }
        else
        {
            // Init hides the challenge labels that SetGameMode fills. ChallengesRoot.LevelUp has
            // raised the mode's level on a win.
            gameStartRoot.Init(mode);
            gameManager.SetGameMode(mode, getChallengeLevel(mode));
        }
        gameManager.GameStart();
        ScreenManager.Instance.ShowScreen(gameStartRoot);
    }

    /// <summary>
    /// Back to the home screen from the result screens and the challenge menu.
    /// </summary>
    public void Home()
    {
        gameOverRoot.CancelCountDown();
        levelGameOverRoot.CancelCountDown();

        // The ball goes back to the start of a fresh level run.
        GameManager gameManager = GameManager.Instance;
        if (gameManager.getGameMode() != GameMode.ENDLESS)
        {
            gameManager.SetGameMode(GameMode.ENDLESS);
        }
        else
        {
            gameManager.Restart();
        }

        ScreenManager.Instance.ShowScreen(homeRoot);

        GameData data = GameData.Instance;
        if (!data.getRate() && data.getShowRateDay() != -1 && data.GetPlayNum() >= data.getShowRateDay())
        {
            ScreenManager.Instance.ShowPop(preRateRoot);
        }
    }

    /// <summary>
    /// The in-game pause button.
    /// </summary>
    public void Pause()
    {
        GameManager gameManager = GameManager.Instance;
        if (!gameManager.getGameStart() || gameManager.getGameOver() || gameManager.getGamePause())
        {
            return;
        }
        gameManager.Pause();
        Platform.ShowAdsBanner();
        ScreenManager.Instance.ShowPop(gamePauseRoot);
    }

    public void Challenges()
    {
        // The red dot asks the player to look at the challenges; it has done its job.
        homeRoot.challengeRedPoint.gameObject.SetActive(false);
        ScreenManager.Instance.ShowScreen(challengesRoot);
    }

    /// <summary>
    /// The confirm popup's button: sets the chosen mode up at the card's level and shows the goal
    /// on the ready screen.
    /// </summary>
    public void StartChallenge()
    {
        GameMode mode = challengesRoot.mode;
        challengesRoot.CloseConfirm();
        gameStartRoot.Init(mode);
        GameManager.Instance.SetGameMode(mode, getChallengeLevel(mode));
        readyRoot.Init(challengesRoot.target_text);
        ScreenManager.Instance.ShowScreen(readyRoot);
    }

    /// <summary>
    /// A tap on the ready screen starts the challenge run.
    /// </summary>
    public void ReadyStart()
    {
        GameManager.Instance.GameStart();
        ScreenManager.Instance.ShowScreen(gameStartRoot);
    }

    public void Store()
    {
        // 使用场合：每次复活或在皮肤界面显示时 (GameData.JudgeSkinUnlocked); judged before the
        // store comes in, so that its carousels show the new skins unlocked.
        List<int> unlocked = GameData.Instance.JudgeSkinUnlocked();
        ScreenManager.Instance.ShowScreen(storeRoot);
        storeWheel = GameData.Instance.getWheelNum();
        storeTrail = GameData.Instance.getTrailNum();
        unlockRoot.Init(unlocked);
    }

    /// <summary>
    /// The store's back button: saves the choices, puts a changed ball or trail on the player, then
    /// home.
    /// </summary>
    public void StoreBack()
    {
        GameData data = GameData.Instance;
        int usedWheel = data.getWheelNum();
        int usedTrail = data.getTrailNum();
        bool wheelChanged = storeRoot.SaveWheelNum();
        bool trailChanged = storeRoot.SaveTrailNum();
        // The store kept the choice it came in with while the unlock popup's Use put on another
        // (already worn): the Use is the newer choice.
        if (wheelChanged && data.getWheelNum() == storeWheel)
        {
            data.setWheelNum(usedWheel, true);
            wheelChanged = false;
        }
        if (trailChanged && data.getTrailNum() == storeTrail)
        {
            data.setTrailNum(usedTrail, true);
            trailChanged = false;
        }
        // UpdateWheel and UpdateTrail reload the choice from ResourceManager.
        if (wheelChanged)
        {
            GameManager.Instance.getPlayer().UpdateWheel();
        }
        if (trailChanged)
        {
            GameManager.Instance.getPlayer().UpdateTrail();
        }
        storeRoot.CloseView();
        ScreenManager.Instance.ShowScreen(homeRoot);
    }

    public void Rate()
    {
        ScreenManager.Instance.ShowPop(rateRoot);
    }

    public void RateNotReally()
    {
        GameData.Instance.addShowRateDay();
    }

    int getChallengeLevel(GameMode mode)
    {
        // Capped at 4 as ChallengesRoot.ShowConfirm caps it: the goal tables have five entries.
        return Mathf.Min(4, challengesRoot.level[(int)mode - 1]);
    }
}
