/*
 * Runs one play session as a singleton component. It holds the current game mode and that mode's
 * challenge goal, and it tracks score, road count, speed and timers. It decides when a run starts,
 * pauses, completes or ends in death. Roads come in pairs: curComputer is the spline the player
 * follows, and nextComputer is a road fetched from RoadManager and placed from the end point and
 * direction of the current spline. Player and road callbacks move this state forward, while Update
 * counts down timers and pushes progress to the UIManager roots. BindPlayer must run first,
 * because Restart tears down and rebuilds the road pair that BindPlayer creates.
 */
using System.Collections.Generic;
using Dreamteck.Splines;
using UnityEngine;
using DG.Tweening;
using System;

public class GameManager : MonoSingleton<GameManager>
{
    /// <summary>
    /// Current mode. It is set to ENDLESS in Start and changed only by SetGameMode.
    /// </summary>
    GameMode mode;
    GameMode pre_mode;

    /// <summary>
    /// Indexes the per-level GameData challenge tables for the current mode and is part of the
    /// challenge analytics ids.
    /// </summary>
    int mode_level;

    bool isGameStart;
    bool isGamePause;
    bool isGameOver;
    /// <summary>
    /// Guards Complete so its effects run once per run. Once it is set, Update stops ticking
    /// timers.
    /// </summary>
    bool isChallengeComplete;
    /// <summary>
    /// The spline the player is following now. It is assigned only by initRoad, initSpeRoad and
    /// Restart.
    /// </summary>
    SplineComputer curComputer;
    /// <summary>
    /// Road preloaded ahead of curComputer. It is null between initRoad promoting it and the next
    /// initNextRoad call, and it stays null when RoadManager returns no road.
    /// </summary>
    SplineComputer nextComputer;
    Sequence loadRoadSeq;
    /// <summary>
    /// Road the player just left, recorded by JumpRoad and LeaveSwitchRoad. RemoveAndReset removes
    /// it and then clears it, so the removal happens once per road switch.
    /// </summary>
    Road lastRoad;
    Player player;
    float game_time;
    float show_speed_effect_time;
    /// <summary>
    /// Counts every AddScore call, whether the object was eaten or missed.
    /// </summary>
    int triggle_num;
    int total_score;
    /// <summary>
    /// Base points added by every AddScore call. additional_score is a combo bonus added only on
    /// eats: it rises by 1 per special eat and is reset to 1 by Miss, Revive and Restart. For
    /// example, after two special eats it is 3, so the next normal eat adds 1 + 3 = 4.
    /// </summary>
    int through_score = 1;//说明之后默认Through和additional return都是1
    int additional_score = 1;
    /// <summary>
    /// Set once total_score passes the stored high score in ENDLESS. isShowNew makes the high-score
    /// sound and flag fire only once per run. Restart clears both.
    /// </summary>
    bool isNewRecord;
    bool isShowNew;
    /// <summary>
    /// Revives used in this run. The value is passed to the game-over screens and reset by Restart.
    /// </summary>
    int revive_times;

    public bool isThroughVersion = true;

    /// <summary>
    /// Per-road speed table indexed by road_num. Once road_num runs past its end, the last entry is
    /// used.
    /// </summary>
    public int[] velocitys;
    /// <summary>
    /// Speed handed to the player on start, jump, move to the next road and revive. SetGameMode
    /// overrides it for most challenge modes.
    /// </summary>
    public float Player_Speed;
    public UIManager uiManager;

    /// <summary>
    /// Zero-based count of roads passed in this run. Getters, coins and the UI use road_num + 1.
    /// </summary>
    int road_num;

    /// <summary>
    /// Drives the three paths in JumpRoad. goToBonus sends the next jump to a special road and sets
    /// returnFromBonus, so the following jump returns to regular roads and clears both flags.
    /// </summary>
    bool goToBonus;
    bool returnFromBonus;

    /// <summary>
    /// Index into colors chosen by changeOverallColor and exposed by getColorNum.
    /// </summary>
    int color_num;
    public Material buildingSharedMaterial;
    public Material roadSharedMaterial;
    public Material channelMaterial;
    public Color[] colors;

    /// <summary>
    /// Goal of the current mode, set in SetGameMode. Depending on the mode it is a ball count, a
    /// score, a survival time in seconds, a transform count or a road count.
    /// </summary>
    int challenge_target;

    /// <summary>
    /// Restart sets this to false for ENDLESS, REDBALL and REVERSE and to true for every other
    /// mode. When it is false, roads are separated by a 300-unit gap and speed changes per road;
    /// when it is true, roads join end to end.
    /// </summary>
    bool is_road_continuous;

    //这个数用来记录局部数据，比如throughtNum
    int challenge_count;

    /// <summary>
    /// Seconds left in timed modes, counted down by Update. For FASTER and DODGE it starts at
    /// challenge_target, so Die can report the elapsed fraction.
    /// </summary>
    float time_value;

    /// <summary>
    /// Speed cap for FASTER. Acceleration stops once Player_Speed reaches it.
    /// </summary>
    int limited_velocity;

    /// <summary>
    /// FASTER speed step. It is added to the base speed once per road and scaled by spline progress
    /// within a road.
    /// </summary>
    int accelerated;

    /// <summary>
    /// The shapes 0, 1 and 2 in a random order, rebuilt by SetGameMode for RANDOM. random_shape_num
    /// walks through the list modulo 3.
    /// </summary>
    List<Shape> random_shapeList = new List<Shape>();
    int random_shape_num;

    /// <summary>
    /// Index into sound_cleared. It rises by one per normal eat up to 11, so that array needs at
    /// least 12 clips, and InterruptSound resets it.
    /// </summary>
    int sound_scale_num;

    public GuideLine guideLine;

    /// <summary>
    /// Turned on in GameStart for the first three ENDLESS plays. It is turned off when the player
    /// leaves the first road and on Restart.
    /// </summary>
    bool canDrawGuide;

    /// <summary>
    /// Seconds of active play in this run. It is reported in 10-second buckets on the first death
    /// logged on the device.
    /// </summary>
    float flurry_game_time;

    public TextAsset text_level;

    /// <summary>
    /// True when the reported graphics memory is 256 MB or less. It is read through getPhoneLow.
    /// </summary>
    bool isPhoneLow;

    private void Awake()
    {
        // Awake runs before Start, so the level CSV is loaded before Start reads
        // getLevelSpeedList, and sounds are cached before any PlaySound call.
        GameData.Instance.Init();
        GameData.Instance.InitCsv(text_level);
        //提前资源管理器中初始化缓存场景的贴图资源
        ResourceManager.Instance.load();

        // Five theme colors. changeOverallColor draws an index from 0 to 4, so this array must
        // keep at least five entries.
        colors = new Color[] { new Color(144f / 255f, 253f / 255f, 69f / 255f, 255f / 255f),
            new Color(255f / 255f, 137f / 255f, 9f / 255f, 255f / 255f),
            new Color(11f / 255f, 161f / 255f, 255f / 255f, 255f / 255f),
            new Color(79f / 255f, 255f / 255f, 211f / 255f, 255f / 255f),
            new Color(247f / 255f, 152f / 255f, 255f / 255f, 255f / 255f)
            };

        // Only one touch is reported at a time.
        Input.multiTouchEnabled = false;
        isPhoneLow = SystemInfo.graphicsMemorySize <= 256;
    }

    // Use this for initialization
    void Start()
    {
        // Every session starts in ENDLESS. The starting speed comes from the level speed list when
        // Platform.isVersionA() is false and from velocitys[0] otherwise.
        mode = GameMode.ENDLESS;
        isGameStart = false;
        isGameOver = false;
        isGamePause = false;
        isChallengeComplete = false;
        game_time = 0;
        show_speed_effect_time = UnityEngine.Random.Range(3f, 8f);

        revive_times = 0;
        Player_Speed = mode == GameMode.ENDLESS && !Platform.isVersionA() ? GameData.Instance.getLevelSpeedList()[0] : velocitys[0];
        sound_scale_num = 0;
        // Picks a random theme color for the shared materials before the first run.
        changeOverallColor();

        flurry_game_time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Acts only during a live run. Pause sets timeScale to 0, which makes Time.deltaTime 0, so
        // the countdowns freeze as well.
        if (isGameStart && !isGameOver && !isChallengeComplete)
        {
            flurry_game_time += Time.deltaTime;
            if (mode == GameMode.ENDLESS)
            {
                if (Platform.isVersionA())
                {
                    // In this branch, progress is only the fraction travelled along the current
                    // spline.
                    uiManager.gameStartRoot.setProgress((float)player.getFollower().followResult.percent);
                }
                else
                {
                    // Progress combines finished roads with the fraction along the current one.
                    // For example, road_num 2, percent 0.5 and 10 level roads give 0.25. Updates
                    // stop at 0.99, and ArriveEnd later sets the value to 1.
                    if (player.getFollower().followResult.percent < 0.99)
                    {
                        float progress = (float)((road_num + player.getFollower().followResult.percent) / GameData.Instance.getLevelRoadCount());
                        uiManager.gameStartRoot.setProgress(progress);
                    }
                }
                if (canDrawGuide)
                {
                    guideLine.Mark(player.getFollower().followResult.percent, player.getShape());
                }
            }
            else if (mode == GameMode.FASTER)
            {
                // Within a road, speed grows with progress. For example, a base of 20 with
                // accelerated 4 gives 22 halfway along. This stops once the base reaches
                // limited_velocity.
                if (Player_Speed < limited_velocity)
                {
                    var follower = player.getFollower();
                    follower.followSpeed = Player_Speed + (float)(follower.followResult.percent) * accelerated;
                }
                // In FASTER and DODGE, surviving until the timer reaches zero wins. In SCORE and
                // SPEEDUP, reaching zero loses.
                time_value -= Time.deltaTime;
                if (time_value <= 0)
                {
                    Complete();
                }
                else
                {
                    // Formats the remaining time as mm:ss. For example, 75.4 seconds shows as
                    // "01:15".
                    uiManager.gameStartRoot.UpdateChallenge1(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)), true);
                }
            }
            else if (mode == GameMode.SCORE || mode == GameMode.SPEEDUP)
            {
                time_value -= Time.deltaTime;
                if (time_value <= 0)
                {
                    // Die sets isGameOver, so this branch is not entered again on the next frame.
                    Die();
                }
                else
                {
                    uiManager.gameStartRoot.UpdateChallenge2(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)));
                }
            }
            else if (mode == GameMode.DODGE)
            {
                time_value -= Time.deltaTime;
                if (time_value <= 0)
                {
                    Complete();
                }
                else
                {
                    uiManager.gameStartRoot.UpdateChallenge1(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)), true);
                }
            }
        }
    }

    public GameMode getGameMode()
    {
        return mode;
    }

    public int getModeLevel()
    {
        return mode_level;
    }

    public bool getGameStart()
    {
        return isGameStart;
    }

    public bool getGamePause()
    {
        return isGamePause;
    }

    public bool getGameOver()
    {
        return isGameOver;
    }

    //玩家初始化后，绑定到Gamemanager，通知Gamemanager生成开始的道路
    public void BindPlayer(Player player)
    {
        // The order matters: the object pool is filled, initRoad(true) builds the first road pair,
        // and then the player and guide line are attached to the new curComputer, with the player
        // placed 10 units along it.
        this.player = player;
        //把场景中的Ball 放到池里,这个初始化放这里其实不太好
        ObjectManager.Instance.Init();
        initRoad(true);
        //玩家获取当前Road然后Follow
        player.setComputer(curComputer);
        player.GetComponent<SplineFollower>().SetDistance(10);
        //将curComputer绑定给GuideLine进行初始化
        guideLine.InitFollower(curComputer);
    }

    public Player getPlayer()
    {
        return player;
    }

    /// <summary>
    /// 在这里制作当前的curComputer和预加载的下一Computer
    /// 当需要跳跃时，执行Jump，跳转之后更新curComputer，然后再去初始化下一预加载的道路
    /// </summary>
    void initRoad(bool isFirstIn)
    {
        // nextComputer is null on the first call after BindPlayer or Restart, or when preloading
        // found no road. In that case a road is fetched here. Obstacle mode 2 is used for SPEEDUP
        // at the target road, 4 for level ENDLESS at the level's last road, and otherwise 0 or 1
        // depending on continuity.
        if (nextComputer == null)
        {
            nextComputer = mode == GameMode.ENDLESS && !Platform.isVersionA() ? RoadManager.Instance.getNextLevelComputer() : RoadManager.Instance.getNextComputer();
            //此时nextComputer创建的道路应直接由当前的curConpulter位置直接一字排列出发，而不是起飞形势，但其他的起飞状态需要一个跳跃过程，所以做了isFirstIn区分
            nextComputer.gameObject.SetActive(true);
            if (mode == GameMode.SPEEDUP && RoadManager.Instance.getRoadNum() == GameData.CHALLENGE8_ROAD_NUM[mode_level])
            {
                nextComputer.GetComponent<Road>().initObstacle(2, isFirstIn);
            }
            else if (mode == GameMode.ENDLESS && !Platform.isVersionA() && RoadManager.Instance.getRoadNum() == GameData.Instance.getLevelRoadCount())
            {
                nextComputer.GetComponent<Road>().initObstacle(4, isFirstIn);
            }
            else
            {
                nextComputer.GetComponent<Road>().initObstacle(!is_road_continuous ? 0 : 1, isFirstIn);
            }
        }
        //当第一次创建路时，无需后续的加载判断，直接此时curComputer即为nextComputer，但因为初始化nextComputer时会进入initNextRoad，这里也存在nextComputer的信息会重复，所以需要提前将nextComputer置空
        curComputer = nextComputer;
        nextComputer = null;
        // The first road sits at the origin with no rotation. On later calls the promoted road
        // keeps the position initNextRoad gave it.
        if (isFirstIn)
        {
            //在这里应该注意确保，之后道路第一个位置退出z轴的负方向，起始道路坐标都在原点
            curComputer.gameObject.transform.position = Vector3.zero;
            curComputer.gameObject.transform.eulerAngles = Vector3.zero;
        }
        //预加载下一条道路的信息
        if (isFirstIn)
        {
            initNextRoad();
        }
    }

    /// <summary>
    /// Fetches the road after curComputer, picks its obstacle mode and places it at the end of
    /// curComputer. If RoadManager returns null, nothing is placed and initRoad fetches a road
    /// itself on the next switch.
    /// </summary>
    void initNextRoad()
    {
        nextComputer = mode == GameMode.ENDLESS && !Platform.isVersionA() ? RoadManager.Instance.getNextLevelComputer() : RoadManager.Instance.getNextComputer();
        if (nextComputer != null)
        {
            nextComputer.gameObject.SetActive(true);
            if (mode == GameMode.SPEEDUP && RoadManager.Instance.getRoadNum() == GameData.CHALLENGE8_ROAD_NUM[mode_level])
            {
                nextComputer.GetComponent<Road>().initObstacle(2, false);
            }
            else if (mode == GameMode.ENDLESS && !Platform.isVersionA() && RoadManager.Instance.getRoadNum() == GameData.Instance.getLevelRoadCount())
            {
                nextComputer.GetComponent<Road>().initObstacle(4, false);
            }
            else if (mode == GameMode.ENDLESS && !Platform.isVersionA() && RoadManager.Instance.getRoadNum() > GameData.Instance.getLevelRoadCount())
            {
                nextComputer.GetComponent<Road>().initObstacle(3, false);
            }
            else
            {
                nextComputer.GetComponent<Road>().initObstacle(!is_road_continuous ? 0 : 1, false);
            }
            //生成下一条道路的位置都是从curComputer的终点算起，然后退出一段距离，以此来实现（摆辑模式）
            curComputer.RebuildImmediate();
            var pre_pos = curComputer.GetPoint(curComputer.pointCount - 1, SplineComputer.Space.World);
            // The end direction comes from the last two spline points, so each road needs at least
            // two points.
            var pre_dir = (pre_pos.position - curComputer.GetPoint(curComputer.pointCount - 2, SplineComputer.Space.World).position).normalized;

            var cur_obj = nextComputer.gameObject;
            cur_obj.transform.position = pre_pos.position;

            // Separated roads start 300 units further along the end direction. Level ENDLESS roads
            // beyond the level's road count are the exception and attach directly to the end.
            if (!is_road_continuous)
            {
                if (mode != GameMode.ENDLESS || Platform.isVersionA() || RoadManager.Instance.getRoadNum() <= GameData.Instance.getLevelRoadCount())
                {
                    cur_obj.transform.position += pre_dir * 300f;
                }
            }
            //因为非起飞下，此时道路坐标系为(0,0,0)，因此直接按照朝向设置角度，均为(0,0,0)的角度
            cur_obj.transform.rotation = Quaternion.LookRotation(pre_dir, pre_pos.normal);
        }
    }

    /// <summary>
    /// Places a special road 100 units ahead of and 200 units above the end of the current road,
    /// and makes it current right away. nextComputer is left alone, and initNextSpeRoad repositions
    /// it 3 seconds later.
    /// </summary>
    void initSpeRoad()
    {
        var roadComputer = RoadManager.Instance.getNextSpeComputer();
        roadComputer.gameObject.SetActive(true);

        roadComputer.GetComponent<Road>().initObstacle(0, false);

        var pre_pos = curComputer.GetPoint(curComputer.pointCount - 1, SplineComputer.Space.World);
        var pre_dir = (pre_pos.position - curComputer.GetPoint(curComputer.pointCount - 2, SplineComputer.Space.World).position).normalized;

        curComputer = roadComputer;

        var cur_obj = roadComputer.gameObject;
        cur_obj.transform.position = pre_pos.position;
        cur_obj.transform.position += pre_dir * 100f;
        cur_obj.transform.position += Vector3.up * 200f;
        // With no up vector given, LookRotation uses world up.
        cur_obj.transform.rotation = Quaternion.LookRotation(pre_dir);

        Sequence s = DOTween.Sequence();
        s.AppendInterval(3f);
        s.AppendCallback(() =>
        {
            initNextSpeRoad();
        });
    }

    /// <summary>
    /// Moves the preloaded nextComputer 200 units ahead of and 200 units below the end of the
    /// special road now held in curComputer.
    /// </summary>
    void initNextSpeRoad()
    {
        var pre_pos = curComputer.GetPoint(curComputer.pointCount - 1, SplineComputer.Space.World);
        var pre_dir = (pre_pos.position - curComputer.GetPoint(curComputer.pointCount - 2, SplineComputer.Space.World).position).normalized;

        var cur_obj = nextComputer.gameObject;
        cur_obj.transform.position = pre_pos.position;
        cur_obj.transform.position += pre_dir * 200f;
        cur_obj.transform.position += Vector3.down * 200f;
        cur_obj.transform.rotation = Quaternion.LookRotation(pre_dir);
    }

    /// <summary>
    /// Starts the player at Player_Speed. The play counters and music start here, so they advance
    /// once per started run.
    /// </summary>
    public void GameStart()
    {
        isGameStart = true;
        player.startMove(Player_Speed);

        if (mode == GameMode.ENDLESS)
        {
            // The guide is shown while the stored normal play count is 0, 1 or 2, and each of
            // those plays raises the count.
            if (GameData.Instance.GetNormalPlayNum() < 3)
            {
                canDrawGuide = true;
                GameData.Instance.AddNormalPlayNum();
                uiManager.gameStartRoot.ShowGuide();
            }
        }
        GameData.Instance.AddPlayNum();

        AudioManager.Instance.PlayMusic(ResourceManager.Instance.music_bgm);

        if (mode != GameMode.ENDLESS)
        {
            // The challenge id is derived from mode and level. For example, a mode with enum value
            // 3 at mode_level 2 gives 2 * 8 + 2 + 1 = 19.
            FlurryManager.Instance.Log(FlurryManager.CHALLENGE, "challenge_play", "challenge_play_" + ((int)(mode - 1) * 8 + mode_level + 1));
        }
        else if (!Platform.isVersionA())
        {
            // A PlayerPrefs flag per level number makes the first-play event fire once per level
            // on this device.
            if (PlayerPrefs.GetInt("flurry_level_firstin_" + (GameData.Instance.getLevelNum() + 1), 0) == 0)
            {
                PlayerPrefs.SetInt("flurry_level_firstin_" + (GameData.Instance.getLevelNum() + 1), 1);
                FlurryManager.Instance.Log(FlurryManager.LEVEL, "level_first_play", "level_first_play_" + (GameData.Instance.getLevelNum() + 1));
            }
            FlurryManager.Instance.Log(FlurryManager.LEVEL, "level_play", "level_play_" + (GameData.Instance.getLevelNum() + 1));
        }
    }

    /// <summary>
    /// Freezes scaled time as well as the flag, so Update's countdowns stop until Resume sets
    /// timeScale back to 1.
    /// </summary>
    public void Pause()
    {
        isGamePause = true;
        Time.timeScale = 0;
        AudioManager.Instance.PauseMusic();
    }

    public void Resume()
    {
        isGamePause = false;
        Time.timeScale = 1;
        AudioManager.Instance.ResumeMusic();
    }

    /// <summary>
    /// Wins the current challenge. The guard keeps repeated triggers from the timer and the
    /// counters from logging or leveling up twice. The player is made invincible so nothing can
    /// kill it after the win.
    /// </summary>
    public void Complete()
    {
        if (!isChallengeComplete)
        {
            isChallengeComplete = true;
            player.Invincible(true);
            uiManager.challengesRoot.LevelUp();
            uiManager.gameOverRoot.Complete();
            uiManager.GameOver(true);//完成之后游戏结束回到restart界面选择即可

            GameData.Instance.AddChallengePlayNum();

            AudioManager.Instance.StopMusic();
            AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_win);
            FlurryManager.Instance.Log(FlurryManager.CHALLENGE, "challenge_win", "challenge_win_" + ((int)(mode - 1) * 8 + mode_level + 1));
        }
    }

    /// <summary>
    /// Reached from ArriveEnd after its 1.3-second delay. It awards road_num + 1 coins, the same
    /// amount Die gives.
    /// </summary>
    public void LevelComplete()
    {

        GameData.Instance.addCoin(road_num + 1);

        uiManager.levelGameOverRoot.SetCoinNum(road_num + 1);

        //刷新数值显示，信息更新
        uiManager.levelGameOverRoot.Complete(total_score, getHighScore(), isNewRecord);

        uiManager.LevelGameOver();

        if (!Platform.isVersionA())
        {
            FlurryManager.Instance.Log(FlurryManager.LEVEL, "level_win", "level_win_" + (GameData.Instance.getLevelNum() + 1));
        }
        //跑酷完成，才解锁下一个关卡
        GameData.Instance.addLevelNum();

        //等特效和数字播报结束后播放音效
        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.3f);
        s.AppendCallback(() =>
        {
            AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_win);
        });
    }

    //增加分数(穿越分数加一对于另一边而言都是加分，而everyObstacle的方式一定是一边加分一边-1)
    public void AddScore(bool isEat, bool isSpecial)
    {
        // An eat adds through_score + additional_score. For example, with a combo of 1, a normal
        // eat adds 2, while a special eat first raises the combo to 2 and then adds 3. A missed
        // object adds only through_score, and a missed special object also resets the combo
        // through Miss.
        int add_score;
        if (isEat)
        {
            if (isSpecial)
            {
                additional_score += 1;
                AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_special);
                //震动
                AudioManager.Instance.Vibrate(AudioManager.Vibrate_Level.Vibrate_Medium);
            }
            else
            {
                // Each normal eat plays the next clip in a rising scale. Changing roads or
                // reviving starts the scale over at index 0.
                AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_cleared[sound_scale_num]);
                if (sound_scale_num < 11)
                {
                    sound_scale_num++;
                }
                //震动
                AudioManager.Instance.Vibrate(AudioManager.Vibrate_Level.Vibrate_Light);
            }
            add_score = through_score + additional_score;
        }
        else
        {
            if (isSpecial)
            {
                //无论多少分，always 1
                Miss();
            }
            add_score = through_score;
            //震动
            AudioManager.Instance.Vibrate(AudioManager.Vibrate_Level.Vibrate_Light);
        }
        // The counters are updated in every mode. What follows only decides which UI is refreshed
        // and whether a challenge is won.
        triggle_num++;
        total_score += add_score;

        //更新分数信息
        if (mode == GameMode.ENDLESS || mode == GameMode.REVERSE || mode == GameMode.SCORE || mode == GameMode.RANDOM)
        {
            // A new record is only tracked in ENDLESS, and the high score is compared before it is
            // overwritten by getHighScore.
            if (!isNewRecord && mode == GameMode.ENDLESS && total_score > GameData.Instance.getHighScore())
            {
                isNewRecord = true;
            }
            // The new-record alert needs a stored high score above 0, so a device's first scored
            // run never shows it.
            if (isNewRecord && !isShowNew && GameData.Instance.getHighScore() > 0)
            {
                isShowNew = true;
                AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_highscoure);
                uiManager.gameStartRoot.UpdateScore(additional_score, isSpecial, add_score, total_score, true);
            }
            else
            {
                uiManager.gameStartRoot.UpdateScore(additional_score, isSpecial, add_score, total_score, false);
            }

            //ＣＨＤ中，通过之后切换随机形状
            if (mode == GameMode.RANDOM)
            {
                if (isEat)
                {
                    // In RANDOM, each eat switches the player to the next shape in the shuffled
                    // list. For example, the fourth eat uses index 3 % 3 = 0.
                    player.changeShape(random_shapeList[random_shape_num % 3], false);
                    random_shape_num++;
                }
            }
        }
        //更新道具信息(不管是不是错误的关卡，都不要触发isComplete)
        //道具
        if (mode == GameMode.REDBALL)
        {
            //还要使用的是球
            if (player.getShape() == Shape.CIRCLE)
            {
                if (isEat)
                {
                    challenge_count++;
                    if (challenge_count >= challenge_target)
                    {
                        //更新道具信息后，停止得分，进入win的逻辑
                        Complete();
                    }
                    else
                    {
                        uiManager.gameStartRoot.UpdateChallenge1(challenge_count + "/" + challenge_target);
                    }
                }
            }
        }
        //分数
        else if (mode == GameMode.REVERSE || mode == GameMode.SCORE || mode == GameMode.RANDOM)
        {
            // These modes win as soon as total_score reaches the target. Until then the UI shows
            // total/target.
            if (total_score >= challenge_target)
            {
                Complete();
            }
            else
            {
                uiManager.gameStartRoot.UpdateChallenge1(total_score + "/" + challenge_target);
            }
        }
    }

    /// <summary>
    /// Counts shape changes toward the TRANSFORM goal and does nothing in any other mode.
    /// </summary>
    public void AddTransform()
    {
        if (mode == GameMode.TRANSFORM)
        {
            challenge_count++;
            if (challenge_count >= challenge_target)
            {
                //更新道具信息后，停止得分，进入win的逻辑
                Complete();
            }
            else
            {
                uiManager.gameStartRoot.UpdateChallenge1(challenge_count + "/" + challenge_target);
            }
        }
    }

    public void Miss()
    {
        // Resets the combo bonus to 1. The score UI is told only in modes that show it.
        additional_score = 1;
        if (mode == GameMode.ENDLESS || mode == GameMode.REVERSE || mode == GameMode.SCORE || mode == GameMode.RANDOM)
        {
            uiManager.gameStartRoot.Miss();
        }
    }

    public void InterruptSound()
    {
        // The next normal eat plays the first clip of the scale.
        sound_scale_num = 0;
    }

    public void JumpRoad()
    {
        // Records the road being left so RemoveAndReset can remove it later.
        lastRoad = curComputer.GetComponent<Road>();
        //在此跳跃过程中，set下一个计算机信息
        if (returnFromBonus)
        {
            returnFromBonus = false;
            goToBonus = false;
            initRoad(false);//承认需要执行两边冗余的那一段代码
            road_num += 1;
        }
        else if (goToBonus)
        {
            returnFromBonus = true;
            initSpeRoad();
        }
        else
        {
            initRoad(false);//承认需要执行两边冗余的那一段代码
            road_num += 1;
        }
        player.setComputer(curComputer);
        // JumpRoad always uses velocitys and clamps to its last entry. For example, with 5 entries
        // and road_num 7 it uses velocitys[4].
        if (road_num < velocitys.Length)
        {
            Player_Speed = velocitys[road_num];
        }
        else
        {
            Player_Speed = velocitys[velocitys.Length - 1];
        }
        player.jump(Player_Speed);
    }

    public void LeaveSwitchRoad()
    {
        // Follows the same steps as a regular jump in JumpRoad, but moves the player with
        // MoveToNext and applies the per-mode counters and speed rules.
        lastRoad = curComputer.GetComponent<Road>();
        //在此跳跃过程中，set下一个计算机信息
        initRoad(false);//承认需要执行两边冗余的那一段代码
        road_num += 1;
        // The guide line is drawn only on the first road.
        canDrawGuide = false;
        player.setComputer(curComputer);
        //速度(只有在无限模式且是起飞的schema的才需要点速度索引)
        if (!is_road_continuous)
        {
            if (road_num < velocitys.Length)
            {
                if (mode == GameMode.ENDLESS && !Platform.isVersionA())
                {
                    if (road_num < GameData.Instance.getLevelSpeedList().Count)
                    {
                        Player_Speed = GameData.Instance.getLevelSpeedList()[road_num];
                    }
                    else
                    {
                        Player_Speed = GameData.Instance.getLevelSpeedList()[GameData.Instance.getLevelSpeedList().Count - 1];
                    }
                }
                else
                {
                    Player_Speed = velocitys[road_num];
                }
            }
            else
            {
                Player_Speed = velocitys[velocitys.Length - 1];
            }
        }

        //质变
        if (mode == GameMode.FASTER)
        {
            // FASTER raises the base speed by accelerated per road while it is below the cap, so
            // it can end above the cap. For example, a cap of 30, speed 28 and step 4 give 32.
            if (Player_Speed < limited_velocity)
            {
                Player_Speed += accelerated;
            }
        }
        //质变
        else if (mode == GameMode.SPEEDUP)
        {
            // SPEEDUP wins once challenge_target roads have been left behind.
            challenge_count++;
            if (challenge_count >= challenge_target)
            {
                //更新道具信息后，停止得分，进入win的逻辑
                Complete();
            }
            else
            {
                uiManager.gameStartRoot.UpdateChallenge1(challenge_count + "/" + challenge_target);
            }
        }
        player.MoveToNext(Player_Speed);

        InterruptSound();
    }


    /// <summary>
    /// Called at the end of a level. It closes the pause UI if it is open, stops the player, fills
    /// the progress bar and calls LevelComplete 1.3 seconds later.
    /// </summary>
    public void ArriveEnd()
    {
        if (isGamePause)
        {
            uiManager.gamePauseRoot.Close();
        }
        isGameOver = true;
        player.GoToStop();
        uiManager.gameStartRoot.setProgress(1f);
        //等待小球撞入待机混凝土参数
        Sequence s = DOTween.Sequence();
        s.AppendInterval(1.3f);
        s.AppendCallback(() =>
        {
            GameManager.Instance.LevelComplete();
        });
    }

    /// <summary>
    /// Does nothing unless lastRoad is set, so repeated calls after a switch are ignored. It
    /// removes the old road, moves the current road and the player back to the origin, and then
    /// preloads the next road from that reset position.
    /// </summary>
    public void RemoveAndReset()
    {
        if (lastRoad != null)
        {
            lastRoad.remove();
            //将当前路重置成初始方向（当道路变化为摆辑模式时取消此处）
            curComputer.gameObject.transform.position = Vector3.zero;
            curComputer.gameObject.transform.eulerAngles = Vector3.zero;
            player.transform.position = Vector3.zero;
            initNextRoad();
            uiManager.gameStartRoot.setRoadNum(road_num + 1);
            lastRoad = null;
        }
    }

    /// <summary>
    /// Ends the run as a loss. Sound, vibration and analytics happen at once, while the result
    /// screen appears after a 1-second delay.
    /// </summary>
    public void Die()
    {
        if (isGamePause)
        {
            uiManager.gamePauseRoot.Close();
        }
        isGameOver = true;
        player.Die();

        // ENDLESS awards road_num + 1 coins even on death, and the coin count goes to whichever
        // game-over screen this version uses.
        if (mode == GameMode.ENDLESS)
        {
            GameData.Instance.addCoin(road_num + 1);
            if (Platform.isVersionA())
            {
                uiManager.gameOverRoot.SetCoinNum(road_num + 1);
            }
            else
            {
                uiManager.levelGameOverRoot.SetCoinNum(road_num + 1);
            }
        }

        Sequence s = DOTween.Sequence();
        s.AppendInterval(1.0f);
        // Fields are read when the callback fires 1 second later, not when Die is called.
        s.AppendCallback(() =>
        {
            if (mode == GameMode.ENDLESS)
            {
                if (Platform.isVersionA())
                {
                    uiManager.gameOverRoot.UpdateHighScore(total_score, getHighScore(), getCurRoad(), isNewRecord, revive_times);
                }
                else
                {
                    // The displayed progress is min(p + 0.05, sin(p * pi / 2)). For example, p =
                    // 0.5 gives min(0.55, 0.707), which shows 55, and p = 0.01 gives about 0.0157,
                    // which shows 1.
                    float finalProgress = (float)((road_num + player.getFollower().followResult.percent) / GameData.Instance.getLevelRoadCount());
                    float curSin = Mathf.Sin(finalProgress * Mathf.PI / 2);
                    float progress = Mathf.Min(finalProgress + 0.05f, curSin);
                    uiManager.levelGameOverRoot.UpdateProgress(total_score, getHighScore(), isNewRecord, (int)(100 * progress), revive_times);
                }
            }
            else if (mode == GameMode.REDBALL || mode == GameMode.TRANSFORM || mode == GameMode.SPEEDUP)
            {
                // Counter modes report the count as a percentage of the target, so 3 of 10 balls
                // shows 30.
                uiManager.gameOverRoot.UpdateProgress((int)((float)challenge_count / challenge_target * 100), revive_times);
            }
            else if (mode == GameMode.REVERSE || mode == GameMode.SCORE || mode == GameMode.RANDOM)
            {
                uiManager.gameOverRoot.UpdateProgress((int)((float)total_score / (float)challenge_target * 100), revive_times);
            }
            else if (mode == GameMode.FASTER || mode == GameMode.DODGE)
            {
                // Timed survival modes report the elapsed fraction. For example, a target of 60
                // with 45 seconds left shows 25.
                uiManager.gameOverRoot.UpdateProgress((int)((challenge_target - time_value) / challenge_target * 100), revive_times);
            }

            if (mode == GameMode.ENDLESS && !Platform.isVersionA())
            {
                uiManager.LevelGameOver();
            }
            else
            {
                uiManager.GameOver(false);
            }

        });


        AudioManager.Instance.PauseMusic();
        AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_death);
        AudioManager.Instance.Vibrate(AudioManager.Vibrate_Level.Vibrate_Strong);


        if (mode == GameMode.ENDLESS)
        {
            //flurry data
            if (road_num < 50)
            {
                FlurryManager.Instance.Log(FlurryManager.ROAD, "road_play", "road_play_" + (road_num + 1));
            }
            else
            {
                FlurryManager.Instance.Log(FlurryManager.ROAD, "road_play", "road_play_50+");
            }
            FlurryManager.Instance.Log(FlurryManager.ROAD, "road_name", "road_name_" + curComputer.name);
            if (total_score < 5000)
            {
                // Scores are bucketed in steps of 50. For example, 137 logs
                // "score_endless_100-150".
                FlurryManager.Instance.Log(FlurryManager.SCORE, "score_endless", "score_endless_" + total_score / 50 * 50 + "-" + (total_score / 50 + 1) * 50);
            }
            else
            {
                FlurryManager.Instance.Log(FlurryManager.SCORE, "score_endless", "score_endless_5000+");
            }
            // Logged only on the first ENDLESS death on the device. Play time is bucketed by 10
            // seconds, so 23.5 seconds becomes "20-30".
            if (PlayerPrefs.GetInt("flurry_first", 0) == 0)
            {
                PlayerPrefs.SetInt("flurry_first", 1);
                FlurryManager.Instance.Log(FlurryManager.FIRST, "first_time", "first_time_" + (int)(flurry_game_time / 10) * 10 + "-" + ((int)(flurry_game_time / 10) + 1) * 10);
                FlurryManager.Instance.Log(FlurryManager.FIRST, "first_road", "first_road_" + (road_num + 1));
                if (!Platform.isVersionA())
                {
                    FlurryManager.Instance.Log(FlurryManager.FIRST, "first_level", "first_level_" + (GameData.Instance.getLevelNum() + 1));
                }
            }
        }
    }

    /// <summary>
    /// Resumes a run after Die. It clears the game-over flag, resets the combo and the sound scale,
    /// and restores timeScale in case it was left at 0.
    /// </summary>
    public void Revive()
    {
        isGameOver = false;
        additional_score = 1;

        InterruptSound();

        player.Revive(Player_Speed);
        Time.timeScale = 1;

        // SCORE and SPEEDUP get their full time limit back. FASTER and DODGE keep the time they
        // had left.
        if (mode == GameMode.SCORE)
        {
            time_value = GameData.CHALLENGE4_LIMITED_TIME[mode_level];
            uiManager.gameStartRoot.UpdateChallenge2(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)));
        }
        else if (mode == GameMode.SPEEDUP)
        {
            time_value = GameData.CHALLENGE8_LIMITED_TIME[mode_level];
            uiManager.gameStartRoot.UpdateChallenge2(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)));
        }

        revive_times++;
        GameData.Instance.AddReviveNum();

        AudioManager.Instance.ResumeMusic();

        if (mode == GameMode.ENDLESS)
        {
            if (total_score < 5000)
            {
                FlurryManager.Instance.Log(FlurryManager.SCORE, "score_endless_revive", "score_endless_revive" + total_score / 50 * 50 + "-" + (total_score / 50 + 1) * 50);
            }
            else
            {
                FlurryManager.Instance.Log(FlurryManager.SCORE, "score_endless_revive", "score_endless_revive_5000+");
            }
            if (!Platform.isVersionA())
            {
                FlurryManager.Instance.Log(FlurryManager.VIEWS, "ads_level", "ads_level_" + (GameData.Instance.getLevelNum() + 1));
                // Level progress is logged in 5-percent buckets. For example, road_num 3, percent
                // 0.4 and 10 roads give 34, which logs "30-35".
                int percent = (int)((road_num + player.getFollower().followResult.percent) * 100 / GameData.Instance.getLevelRoadCount());
                FlurryManager.Instance.Log(FlurryManager.VIEWS, "ads_percent", "ads_percent_" + (percent / 5 * 5 + "-" + ((percent / 5 + 1) * 5)));
            }
        }
    }

    /// <summary>
    /// game起点玩家动过了而restart需要将玩家位置重置
    /// 道路部分只需要进行clear之后设置curConputer为null使其重新生成即可
    /// </summary>
    public void Restart()
    {
        // Continuity must be set before initRoad(true), which reads it to pick obstacle modes.
        if (mode == GameMode.ENDLESS || mode == GameMode.REDBALL || mode == GameMode.REVERSE)
        {
            is_road_continuous = false;
        }
        else
        {
            is_road_continuous = true;
        }
        Time.timeScale = 1;
        isGameStart = false;
        isGameOver = false;
        isGamePause = false;
        isChallengeComplete = false;
        total_score = 0;
        additional_score = 1;
        road_num = 0;
        // This default speed is applied before SetGameMode, which may override it for challenge
        // modes.
        Player_Speed = mode == GameMode.ENDLESS && !Platform.isVersionA() ? GameData.Instance.getLevelSpeedList()[0] : velocitys[0];
        revive_times = 0;
        isNewRecord = false;
        isShowNew = false;
        player.transform.position = Vector3.zero;
        player.transform.eulerAngles = Vector3.zero;
        player.Restart();
        // Needs curComputer to exist, so BindPlayer must have run before the first Restart.
        curComputer.GetComponent<Road>().remove();
        if (nextComputer != null)
        {
            nextComputer.GetComponent<Road>().remove();
        }
        curComputer = null;
        nextComputer = null;
        // RoadManager is reset before initRoad(true) so the rebuilt first road starts the sequence
        // over.
        RoadManager.Instance.Zero();
        initRoad(true);
        player.setComputer(curComputer);
        player.GetComponent<SplineFollower>().SetDistance(10);
        guideLine.reset();
        guideLine.InitFollower(curComputer);
        canDrawGuide = false;
        //颜色也要随机变
        changeOverallColor();

        flurry_game_time = 0;

        //停止现有的音乐
        AudioManager.Instance.StopMusic();
    }

    /// <summary>
    /// Passes total_score to setHighScore before reading, so the returned value is the stored high
    /// score after this run's score was offered.
    /// </summary>
    int getHighScore()
    {
        GameData.Instance.setHighScore(total_score);
        return GameData.Instance.getHighScore();
    }

    /// <summary>
    /// Also records road_num + 1 as the high road before returning it.
    /// </summary>
    int getCurRoad()
    {
        GameData.Instance.setHighRoad(road_num + 1);
        return road_num + 1;
    }

    /// <summary>
    /// One-based road number, matching the UI.
    /// </summary>
    public int getRoadNum()
    {
        return road_num + 1;
    }

    public SplineComputer getCurComputer()
    {
        return curComputer;
    }

    public int getColorNum()
    {
        return color_num;
    }

    public bool getRoadContinuous()
    {
        return is_road_continuous;
    }

    public void SetGameMode(GameMode mode, int level = 0)
    {
        // Selecting ENDLESS again while already in ENDLESS keeps the current run and skips
        // Restart. Any challenge mode always restarts, even when it is already the current mode.
        // The switch below then sets the targets, which overwrite Restart's defaults.
        if (mode != GameMode.ENDLESS || this.mode != mode)
        {
            this.mode = mode;
            mode_level = level;
            Restart();
        }
        switch (mode)
        {
            case GameMode.REDBALL:
                challenge_target = GameData.CHALLENGE1_BALL_NUM[level];
                challenge_count = 0;
                uiManager.gameStartRoot.UpdateChallenge1(challenge_count + "/" + challenge_target);
                break;
            case GameMode.REVERSE:
                challenge_target = GameData.CHALLENGE2_REVERSE_SCORE[level];
                // REVERSE, SCORE and RANDOM measure progress with total_score, which Restart has
                // already set to 0.
                uiManager.gameStartRoot.UpdateChallenge1(total_score + "/" + challenge_target);

                break;
            case GameMode.FASTER:
                challenge_target = GameData.CHALLENGE3_SURVIVE_TIME[level];
                // The countdown starts at the survival target, which Update and Die both rely on.
                time_value = challenge_target;
                Player_Speed = GameData.CHALLENGE3_INITIAL_VELOCITY[level];
                limited_velocity = GameData.CHALLENGE3_LIMITED_VELOCITY[level];
                accelerated = GameData.CHALLENGE3_ACCELERATED[level];
                uiManager.gameStartRoot.UpdateChallenge1(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)));
                break;
            case GameMode.SCORE:
                challenge_target = GameData.CHALLENGE4_SCORE[level];
                time_value = GameData.CHALLENGE4_LIMITED_TIME[level];
                Player_Speed = GameData.CHALLENGE4_VELOCITY[level];
                uiManager.gameStartRoot.UpdateChallenge1(total_score + "/" + challenge_target);
                uiManager.gameStartRoot.UpdateChallenge2(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)));
                break;
            case GameMode.RANDOM:
                challenge_target = GameData.CHALLENGE5_SCORE[level];
                Player_Speed = GameData.CHALLENGE5_VELOCITY[level];
                uiManager.gameStartRoot.UpdateChallenge1(total_score + "/" + challenge_target);
                random_shape_num = 0;
                random_shapeList.Clear();
                for (int i = 0; i < 3; i++)
                {
                    // Inserting each shape at a random index from 0 to Count shuffles the three
                    // shapes. For example, inserting 0 gives [0], then 1 at index 0 gives [1,0],
                    // then 2 at index 1 gives [1,2,0].
                    random_shapeList.Insert(UnityEngine.Random.Range(0, random_shapeList.Count + 1), (Shape)i);
                }
                break;
            case GameMode.DODGE:
                challenge_target = GameData.CHALLENGE6_SURVIVE_TIME[level];
                time_value = challenge_target;
                Player_Speed = GameData.CHALLENGE6_VELOCITY[level];
                uiManager.gameStartRoot.UpdateChallenge1(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)));
                break;
            case GameMode.TRANSFORM:
                challenge_target = GameData.CHALLENGE7_TRANSFORM_NUM[level];
                Player_Speed = GameData.CHALLENGE7_VELOCITY[level];
                challenge_count = 0;
                uiManager.gameStartRoot.UpdateChallenge1(challenge_count + "/" + challenge_target);
                break;
            case GameMode.SPEEDUP:
                challenge_target = GameData.CHALLENGE8_ROAD_NUM[level];
                time_value = GameData.CHALLENGE8_LIMITED_TIME[level];
                Player_Speed = GameData.CHALLENGE8_VELOCITY[level];
                challenge_count = 0;
                uiManager.gameStartRoot.UpdateChallenge1(challenge_count + "/" + challenge_target);
                uiManager.gameStartRoot.UpdateChallenge2(string.Format("{0:D2}", (int)(time_value / 60)) + ":" + string.Format("{0:D2}", (int)(time_value % 60)));
                break;
        }
    }

    /// <summary>
    /// Writes to the shared materials, so every renderer using them changes color at once. The
    /// integer Random.Range excludes 5, so the index is 0 to 4.
    /// </summary>
    void changeOverallColor()
    {
        color_num = UnityEngine.Random.Range(0, 5);
        buildingSharedMaterial.color = colors[color_num];
        roadSharedMaterial.color = colors[color_num];
        channelMaterial.color = colors[color_num];
    }

    /// <summary>
    /// Exposes the low-graphics-memory check made in Awake.
    /// </summary>
    public bool getPhoneLow()
    {
        return isPhoneLow;
    }
}
