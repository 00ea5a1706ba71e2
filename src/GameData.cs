/*
 * Holds the player's saved state and fixed tuning tables in one shared instance. Init reads every
 * value from PlayerPrefs, and each setter writes its change straight back. Init must run before
 * anything touches the per-skin arrays, and InitCsv loads the per-level road and speed rows from a
 * text asset. Wheels and trails have a real id 0–13 used for storage, while the UI uses display
 * positions that WHEEL_ORDER and TRAIL_ORDER map to real ids; most public methods take a position
 * unless isRealNum is set. Unlock progress is recomputed from the play, revive, challenge, login,
 * score, level and video counters in Init and in JudgeSkinUnlocked.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameData  {
    /// <summary>
    /// Created as soon as the class is first used, but its arrays stay null until Init runs, so
    /// Init must be called before any skin, progress or level method.
    /// </summary>
    public static GameData Instance = new GameData();

    /// <summary>
    /// Each CHALLENGE table has five entries read by index 0–4; an index outside that range throws.
    /// </summary>
    public static int[] CHALLENGE1_BALL_NUM = new int[] { 10, 20, 30, 40, 50 };

    public static int[] CHALLENGE2_REVERSE_SCORE = new int[] { 50, 100, 200, 300, 400 };

    public static int[] CHALLENGE3_SURVIVE_TIME = new int[] { 60, 65, 70, 75, 80 };
    public static int[] CHALLENGE3_INITIAL_VELOCITY = new int[] { 60, 65, 70, 75, 80 };
    public static int[] CHALLENGE3_ACCELERATED = new int[] { 10, 10, 10, 10, 10 };
    public static int[] CHALLENGE3_LIMITED_VELOCITY = new int[] { 100, 105, 110, 115, 120 };

    public static int[] CHALLENGE4_SCORE = new int[] { 300, 450, 600, 500, 700 };
    public static int[] CHALLENGE4_LIMITED_TIME = new int[] { 30, 45, 60, 70, 80 };
    public static int[] CHALLENGE4_VELOCITY = new int[] { 85, 85, 85, 85, 85 };

    public static int[] CHALLENGE5_SCORE = new int[] { 30, 45, 60, 70, 75 };
    public static int[] CHALLENGE5_VELOCITY = new int[] { 85, 85, 85, 85, 85 };

    public static int[] CHALLENGE6_SURVIVE_TIME = new int[] { 30, 35, 45, 45, 45 };
    public static int[] CHALLENGE6_VELOCITY = new int[] { 85, 85, 85, 85, 85 };

    public static int[] CHALLENGE7_TRANSFORM_NUM = new int[] { 15, 20, 20, 25, 25 };
    public static int[] CHALLENGE7_VELOCITY = new int[] { 85, 85, 85, 85, 85 };

    public static int[] CHALLENGE8_ROAD_NUM = new int[] { 2, 2, 3, 3, 4 };
    public static int[] CHALLENGE8_LIMITED_TIME = new int[] { 32, 36, 47, 50, 63 };
    public static int[] CHALLENGE8_VELOCITY = new int[] { 85, 85, 85, 85, 85 };
    /// <summary>
    /// The outer array has five slots, and every inner array stays null until Init fills it.
    /// </summary>
    public static int[][] CHALLENGE8_ROAD_LIST = new int[5][];

    public static int[] WHEEL_PRICE = { 0, 10, 20, 10, 50, 50, 20, 50, 100, 50, 50, 0, 100, 100 };
    /// <summary>
    /// The only wheel with a progress rule is real id 11, which is unlocked at 3 plays in Init and
    /// JudgeSkinUnlocked.
    /// </summary>
    public static string WHEEL_CONDITION = "玩3场游戏";
    /// <summary>
    /// One text per real trail id 0–13. Entries 5, 6 and 9 are chosen once, when the static fields
    /// initialise, by Platform.isVersionA(), matching the branches in the progress formulas. Ids
    /// 11–13, the video items, have empty text.
    /// </summary>
    public static string[] TRAIL_CONDITION = {
    "默认" ,
    "玩5场游戏" ,
    "复活5次" ,
    "完成5个挑战任务" , 
    "完成30个挑战任务" , 
    Platform.isVersionA()?"达到500分(正常)":"清除5个关卡" ,
    Platform.isVersionA()?"达到1000分(正常)":"清除20个关卡" ,
    "7天" ,
    "复活15次" , 
    Platform.isVersionA()?"玩100场游戏":"清除50个关卡" ,
    "2天" , 
    "" ,
    "" , 
    ""
    };//条件

    /// <summary>
    /// Both tables map a display position to a real id: WHEEL_ORDER[1] is 11, so the second wheel
    /// shown is real id 11. Each holds every id 0–13 exactly once, so getIndexFromValue inverts
    /// them.
    /// </summary>
    public static int[] WHEEL_ORDER = { 0, 11, 1, 3, 2, 6, 4, 5, 9, 7, 10, 12, 13, 8 };
    public static int[] TRAIL_ORDER = { 0, 1, 3, 4, 5, 6, 9, 2, 8, 10, 7, 12, 11, 13 };
    /// <summary>
    /// Legacy tables, used only to migrate saves whose keys stored a position instead of a real id.
    /// They hold 12 entries and repeat 0 (the wheel table at positions 0 and 7, the trail table at
    /// 0 and 4), so inverting them returns the first match.
    /// </summary>
    public static int[] WHEEL_UNLCOKED_ORDER = { 0, 1, 3, 6, 2, 4, 5, 0, 9, 7, 10, 8 };
    public static int[] TRAIL_UNLOCKED_ORDER = { 0, 1, 3, 4, 0, 5, 6, 9, 2, 8, 10, 7 };
    /// <summary>
    /// Real trail ids unlocked by watching videos; a trail's position in this array is its index
    /// into trail_video_num.
    /// </summary>
    public static int[] TRAIL_VIDEO_INDEX = { 11, 12, 13 };
    
    /// <summary>
    /// Real ids, not display positions.
    /// </summary>
    private int wheel_num;
    private int trail_num;
    private int coin_num;

    private int play_num;
    private int normal_play_num;
    private int login_num;
    private int challenge_play_num;
    private int revive_num;
    private int high_score;
    private int high_road;
    private bool[] wheel_unlocked;
    private bool[] trail_unlocked;
    private bool wheel_showed;
    private bool[] trail_showed;
    /// <summary>
    /// Videos watched per video trail, indexed like TRAIL_VIDEO_INDEX; the required counts are 2, 1
    /// and 3.
    /// </summary>
    private int [] trail_video_num;
    /// <summary>
    /// A ratio of 1 or more means the condition is met, and the matching text reads like 2/3. Both
    /// are refreshed in Init and JudgeSkinUnlocked.
    /// </summary>
    private float wheel_progress_value;
    private string wheel_progress_string;
    private float[] trail_progress_value;
    private string[] trail_progress_string;
    private bool musicSwitch;
    private bool soundSwitch;
    private bool shakeSwitch;
    private int redPointDay;
    private bool isRate;
    /// <summary>
    /// Next threshold on the addShowRateDay ladder: 5 by default and -1 after the last step.
    /// </summary>
    private int showRateDay;

    /// <summary>
    /// Loaded by InitCsv, not by Init.
    /// </summary>
    private int level_num;
    /// <summary>
    /// Per-level tables indexed by level_num and filled by InitCsv; level_delta_speed has 42 slots
    /// and the others have 19.
    /// </summary>
    private int[] level_road_count;
    private float[] level_delta_speed;
    private List<string>[] level_road_list;
    private List<float>[] level_speed_list;


    

    public void Init()
    {
        // Road index lists for the five CHALLENGE8 entries; each list's length matches
        // CHALLENGE8_ROAD_NUM at the same index.
        CHALLENGE8_ROAD_LIST[0] = new int[]{0,1 };
        CHALLENGE8_ROAD_LIST[1] = new int[]{3,0 };
        CHALLENGE8_ROAD_LIST[2] = new int[]{3,1,2 };
        CHALLENGE8_ROAD_LIST[3] = new int[]{0,3,2 };
        CHALLENGE8_ROAD_LIST[4] = new int[]{0,3,1,2 };

        // Current saves store a real id under the _new key. When that key is missing, its default
        // of -1 selects the legacy key, which held a position in WHEEL_UNLCOKED_ORDER: a legacy
        // value of 3 becomes WHEEL_UNLCOKED_ORDER[3] = 6.
        int old_wheel_pos = PlayerPrefs.GetInt("wheel_num", 0);
        int new_wheel_num = PlayerPrefs.GetInt("wheel_num_new", -1);
        if (new_wheel_num != -1)
        {
            wheel_num = new_wheel_num;
        }
        else
        {
            wheel_num = WHEEL_UNLCOKED_ORDER[old_wheel_pos];
        }

        // Same migration for the trail: a legacy value of 2 becomes TRAIL_UNLOCKED_ORDER[2] = 3.
        int old_trail_pos = PlayerPrefs.GetInt("trail_num", 0);
        int new_trail_num = PlayerPrefs.GetInt("trail_num_new", -1);
        if (new_trail_num != -1)
        {
            trail_num = new_trail_num;
        }
        else
        {
            trail_num = TRAIL_UNLOCKED_ORDER[old_trail_pos];
        }
        
        coin_num = PlayerPrefs.GetInt("coin_num", 0);

        play_num = PlayerPrefs.GetInt("play_num", 0);
        normal_play_num = PlayerPrefs.GetInt("normal_play_num", 0);
        login_num = PlayerPrefs.GetInt("login_num", 0);
        challenge_play_num = PlayerPrefs.GetInt("challenge_play_num", 0);
        revive_num = PlayerPrefs.GetInt("revive_num", 0);
        high_score = PlayerPrefs.GetInt("high_score", 0);
        high_road = PlayerPrefs.GetInt("high_road", 0);

        wheel_unlocked = new bool[14];
        // Writing both keys for id 0 before the loop makes the default wheel read as unlocked on
        // every load.
        PlayerPrefs.SetInt("wheel_unlocked_0", 1);
        PlayerPrefs.SetInt("wheel_unlocked_new_0", 1);
        for (int i = 0; i < wheel_unlocked.Length; i++)
        {
            // For each id, a _new key wins. Without one, the id's legacy position is looked up
            // (first match) and its old key is read. Ids missing from the 12-entry legacy table,
            // such as 11, 12 or 13, start locked.
            int unlocked_new = PlayerPrefs.GetInt("wheel_unlocked_new_" + i,-1);
            if (unlocked_new == -1)
            {
                int old_pos = getIndexFromValue(WHEEL_UNLCOKED_ORDER, i);
                if (old_pos != -1)
                {
                    wheel_unlocked[i] = PlayerPrefs.GetInt("wheel_unlocked_" + old_pos, 0) == 0 ? false : true;
                }
                else
                {
                    wheel_unlocked[i] = false;
                }

            }
            else
            {
                wheel_unlocked[i] = unlocked_new == 0 ? false : true;
            }
        }

        trail_unlocked = new bool[14]; 
        PlayerPrefs.SetInt("trail_unlocked_0", 1);
        PlayerPrefs.SetInt("trail_unlocked_new_0", 1);
        for (int i = 0; i < trail_unlocked.Length; i++)
        {
            // Same per-id migration as the wheel loop, using TRAIL_UNLOCKED_ORDER.
            int unlocked_new = PlayerPrefs.GetInt("trail_unlocked_new_" + i, -1);
            if (unlocked_new == -1)
            {
                int old_pos = getIndexFromValue(TRAIL_UNLOCKED_ORDER, i);
                if (old_pos != -1)
                {
                    trail_unlocked[i] = PlayerPrefs.GetInt("trail_unlocked_" + old_pos, 0) == 0 ? false : true;
                }
                else
                {
                    trail_unlocked[i] = false;
                }

            }
            else
            {
                trail_unlocked[i] = unlocked_new == 0 ? false : true;
            }
        }

        // Only wheel 11 has a seen flag.
        wheel_showed = PlayerPrefs.GetInt("wheel_showed_11", 0) == 0 ? false : true;
        
        trail_showed = new bool[14];
        PlayerPrefs.SetInt("trail_showed_0", 1);
        PlayerPrefs.SetInt("trail_showed_new_0", 1);
        for (int i = 0; i < trail_showed.Length; i++)
        {
            int showed_new = PlayerPrefs.GetInt("trail_showed_new_" + i, -1);
            if (showed_new == -1)
            {
                // Seen flags migrate through the same legacy trail table as the unlock flags.
                int old_pos = getIndexFromValue(TRAIL_UNLOCKED_ORDER, i);
                if (old_pos != -1)
                {
                    trail_showed[i] = PlayerPrefs.GetInt("trail_showed_" + old_pos, 0) == 0 ? false : true;
                }
                else
                {
                    trail_showed[i] = false;
                }

            }
            else
            {
                trail_showed[i] = showed_new == 0 ? false : true;
            }
        }

        trail_video_num = new int[3];
        for (int i = 0; i < trail_video_num.Length; i++)
        {
            trail_video_num[i] = PlayerPrefs.GetInt("trail_video_num_"+i, 0);
        }

        // Wheel 11 needs 3 plays: a play_num of 2 gives 0.667 and 2/3. At 3 or more it is unlocked
        // here, on load.
        wheel_progress_value = play_num * 1f / 3;
        wheel_progress_string = play_num + "/3";
        if (wheel_progress_value >= 1 && !wheel_unlocked[11])
        {
            SetWheelUnlock(11);
        }

        // The index is the real trail id, and each entry divides a counter by its target: a
        // revive_num of 3 over 5 gives 0.6 for id 2. Entries 5, 6 and 9 use level_num unless
        // Platform.isVersionA(). Because level_num is loaded only by InitCsv, those entries
        // reflect saved levels only if InitCsv ran first; JudgeSkinUnlocked recomputes them.
        trail_progress_value = new float[14];
        trail_progress_value[0] = 1;
        trail_progress_value[1] = play_num * 1f / 5;
        trail_progress_value[2] = revive_num * 1f / 5;
        trail_progress_value[3] = challenge_play_num * 1f / 5;
        trail_progress_value[4] = challenge_play_num * 1f / 30;
        trail_progress_value[5] = Platform.isVersionA()?high_score * 1f / 500:level_num*1f/5;
        trail_progress_value[6] = Platform.isVersionA() ?high_score * 1f / 1000 : level_num * 1f / 20;
        trail_progress_value[7] = login_num * 1f / 7;
        trail_progress_value[8] = revive_num * 1f / 15;
        trail_progress_value[9] = Platform.isVersionA()? play_num * 1f / 100 : level_num * 1f / 50;
        trail_progress_value[10] = login_num * 1f / 2;
        trail_progress_value[11] = trail_video_num[0] * 1f / 2;
        trail_progress_value[12] = trail_video_num[1] * 1f / 1;
        trail_progress_value[13] = trail_video_num[2] * 1f / 3;

        trail_progress_string = new string[14];
        trail_progress_string[0] = "1/1";
        trail_progress_string[1] = play_num + "/5";
        trail_progress_string[2] = revive_num + "/5";
        trail_progress_string[3] = challenge_play_num + "/5";
        trail_progress_string[4] = challenge_play_num + "/30";
        trail_progress_string[5] = Platform.isVersionA() ? high_score + "/500":level_num + "/5";
        trail_progress_string[6] = Platform.isVersionA() ? high_score + "/1000" : level_num + "/20";
        trail_progress_string[7] = login_num + "/7";
        trail_progress_string[8] = revive_num + "/15";
        trail_progress_string[9] = Platform.isVersionA() ? play_num + "/100": level_num + "/50";
        trail_progress_string[10] = login_num + "/2";
        trail_progress_string[11] = trail_video_num[0] + "/2";
        trail_progress_string[12] = trail_video_num[1] + "/1";
        trail_progress_string[13] = trail_video_num[2] + "/3";

        // Each switch defaults to on when no key has been saved.
        musicSwitch = PlayerPrefs.GetInt("music_switch", 1) == 0 ? false : true;
        soundSwitch = PlayerPrefs.GetInt("sound_switch", 1) == 0 ? false : true;
        shakeSwitch = PlayerPrefs.GetInt("shake_switch", 1) == 0 ? false : true;
       
        redPointDay = PlayerPrefs.GetInt("red_point_day", 0);

        isRate = PlayerPrefs.GetInt("is_rate", 0) == 0 ? false : true;
        showRateDay = PlayerPrefs.GetInt("show_rate_day",5);
    }


    public void InitCsv(TextAsset text_level)
    {

        level_num = PlayerPrefs.GetInt("level_num", 0);
        // Row 0 is a header. Each later row i fills slot i - 1, and rows past the 19th are split
        // but not stored.
        string[] parts = text_level.text.Split(new char[] { '\n' });

        level_road_count = new int[19];
        level_delta_speed = new float[42];
        level_road_list = new List<string>[19];
        level_speed_list = new List<float>[19];
        for (int i = 1; i < parts.Length; i++)//忽略第0行
        {
            string[] values = parts[i].Split(new char[] { ',' });
            if (i - 1 < level_road_count.Length)
            {
                // Column 1 holds the road count; a row with fewer than two cells, or a non-numeric
                // value there, makes int.Parse or the indexing throw.
                level_road_count[i - 1] = (int.Parse(values[1]));
            }
            if (i - 1 < level_road_list.Length)
            {
                level_road_list[i - 1] = new List<string>();
                // Road names start at column 3 and stop at the first empty cell, so they run on
                // into the speed columns if columns 3–7 are all filled.
                for (int j = 3; j < values.Length; j++)
                {
                    if (values[j] != string.Empty)                    {
                        level_road_list[i - 1].Add(values[j]);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            if (i - 1 < level_speed_list.Length)
            {
                level_speed_list[i - 1] = new List<float>();
                for (int j = 8; j < values.Length; j++)
                {
                    // Speeds start at column 8 and stop at the first empty or one-character cell.
                    // A trailing \r left by splitting CRLF lines on \n is one character, and so is
                    // a one-digit speed.
                    if (values[j] != string.Empty && values[j].Length > 1)
                    {
                        level_speed_list[i - 1].Add(float.Parse(values[j]));
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    public void setWheelNum(int wheel_num,bool isRealNum = false)
    {
        // With isRealNum false the argument is a display position, so 1 maps to WHEEL_ORDER[1] =
        // 11. The stored and saved value is always a real id.
        int out_wheel_num = !isRealNum ? WHEEL_ORDER[wheel_num] : wheel_num;
        this.wheel_num = out_wheel_num;
        PlayerPrefs.SetInt("wheel_num_new", out_wheel_num); 
    }
    public int getWheelNum(bool isRealNum = true)
    {
        // The reverse mapping: real id 11 returns position 1.
        return !isRealNum ? getIndexFromValue(WHEEL_ORDER,wheel_num) : wheel_num;
    }
    public void setTrailNum(int trail_num,bool isRealNum = false)
    {
        // Position 2 maps to TRAIL_ORDER[2] = 3.
        int out_trail_num = !isRealNum ? TRAIL_ORDER[trail_num] : trail_num;
        this.trail_num = out_trail_num;
        PlayerPrefs.SetInt("trail_num_new", out_trail_num);
    }
    public int getTrailNum(bool isRealNum = true)
    {
        return !isRealNum ? getIndexFromValue(TRAIL_ORDER,trail_num) : trail_num;
    }

    public int getCoinNum()
    {
        return coin_num;
    }
    public void addCoin(int add_num)
    {
        // No bound check, so a negative amount lowers the balance.
        coin_num += add_num;
        PlayerPrefs.SetInt("coin_num", coin_num);
    }
    public bool costCoin(int cost_num)
    {
        // Deducts only when the balance covers the cost: 30 coins against a cost of 50 returns
        // false and leaves 30.
        if (coin_num >= cost_num)
        {
            coin_num -= cost_num;
            PlayerPrefs.SetInt("coin_num", coin_num);
            return true;
        }
        return false;
    }
    public int getHighScore()
    {
        return high_score;
    }
    public bool setHighScore(int score)
    {
        // Strictly greater only, so an equal score returns false and writes nothing.
        if (high_score < score)
        {
            high_score = score;
            PlayerPrefs.SetInt("high_score", high_score);
            return true;
        }
        return false;
  
    }
    public int getHighRoad()
    {
        return high_road;
    }
    public bool setHighRoad(int road)
    {
        // Same strict rule as setHighScore.
        if (high_road < road)
        {
            high_road = road;
            PlayerPrefs.SetInt("high_road", high_road);
            return true;
        }
        return false;
    }
    public int GetPlayNum()
    {
        return play_num;
    }
    /// <summary>
    /// Each counter change is saved at once, but unlock progress only updates on the next
    /// JudgeSkinUnlocked.
    /// </summary>
    public void AddPlayNum()
    {
        play_num += 1;
        PlayerPrefs.SetInt("play_num", play_num);
    }
    public int GetNormalPlayNum()
    {
        return normal_play_num;
    }
    public void AddNormalPlayNum()
    {
        normal_play_num += 1;
        PlayerPrefs.SetInt("normal_play_num", normal_play_num);
    }
    public int GetLoginNum()
    {
        return login_num;
    }
    public void AddLoginNum()
    {
        login_num += 1;
        PlayerPrefs.SetInt("login_num", login_num);
    }
    public int GetChallengePlayNum()
    {
        return challenge_play_num;
    }
    public void AddChallengePlayNum()
    {
        challenge_play_num += 1;
        PlayerPrefs.SetInt("challenge_play_num", challenge_play_num);
    }
    public int GetReviveNum()
    {
        return revive_num;
    }
    public void AddReviveNum()
    {
        revive_num += 1;
        PlayerPrefs.SetInt("revive_num", revive_num);
    }

    //使用场合：每次复活或在皮肤界面显示时
    public List<int> JudgeSkinUnlocked()
    {
        // Repeats the progress formulas from Init so that counter changes since load are counted.
        wheel_progress_value = play_num * 1f / 3;
        wheel_progress_string = play_num + "/3";

        trail_progress_value[0] = 1;
        trail_progress_value[1] = play_num * 1f / 5;
        trail_progress_value[2] = revive_num * 1f / 5;
        trail_progress_value[3] = challenge_play_num * 1f / 5;
        trail_progress_value[4] = challenge_play_num * 1f / 30;
        trail_progress_value[5] = Platform.isVersionA() ? high_score * 1f / 500 : level_num * 1f / 5;
        trail_progress_value[6] = Platform.isVersionA() ? high_score * 1f / 1000 : level_num * 1f / 20;
        trail_progress_value[7] = login_num * 1f / 7;
        trail_progress_value[8] = revive_num * 1f / 15;
        trail_progress_value[9] = Platform.isVersionA() ? play_num * 1f / 100 : level_num * 1f / 50;
        trail_progress_value[10] = login_num * 1f / 2;
        trail_progress_value[11] = trail_video_num[0] * 1f / 2;
        trail_progress_value[12] = trail_video_num[1] * 1f / 1;
        trail_progress_value[13] = trail_video_num[2] * 1f / 3;
        
        
        trail_progress_string[0] = "1/1";
        trail_progress_string[1] = play_num + "/5";
        trail_progress_string[2] = revive_num + "/5";
        trail_progress_string[3] = challenge_play_num + "/5";
        trail_progress_string[4] = challenge_play_num + "/30";
        trail_progress_string[5] = Platform.isVersionA()?high_score + "/500":level_num + "/5";
        trail_progress_string[6] = Platform.isVersionA() ? high_score + "/1000" : level_num + "/20";
        trail_progress_string[7] = login_num + "/7";
        trail_progress_string[8] = revive_num + "/15";
        trail_progress_string[9] = Platform.isVersionA() ? play_num + "/100" : level_num + "/50";
        trail_progress_string[10] = login_num + "/2";
        trail_progress_string[11] = trail_video_num[0] + "/2";
        trail_progress_string[12] = trail_video_num[1] + "/1";
        trail_progress_string[13] = trail_video_num[2] + "/3";

        // The result mixes both skin kinds: wheel 11 is added as -11 so it cannot be mistaken for
        // trail id 11, and trails are added by real id, not position. Each skin is returned only
        // once, because its flag is set and saved when it is added.
        List<int> unlocked_list = new List<int>();
        if (!wheel_unlocked[11])
        {
            if (wheel_progress_value >= 1)
            {
                unlocked_list.Add(-11);
                wheel_unlocked[11] = true;
                PlayerPrefs.SetInt("wheel_unlocked_new_" + 11, 1);
                FlurryManager.Instance.Log(FlurryManager.RESOURCE, "resource_skin_count", "resource_skin_count_wheel_" + 11);
            }
        }
        for (int i = 0; i < trail_unlocked.Length; i++)
        {
            // Trail 0 always has progress 1 but is already unlocked by Init, so it is never
            // returned.
            if (!trail_unlocked[i])
            {
                if (trail_progress_value[i] >= 1)
                {
                    unlocked_list.Add(i);
                    trail_unlocked[i] = true;
                    PlayerPrefs.SetInt("trail_unlocked_new_" + i, 1);
                    FlurryManager.Instance.Log(FlurryManager.RESOURCE, "resource_skin_count", "resource_skin_count_trail_" + i);
                }
            }
        }
        return unlocked_list;
    }
    public bool IsWheelUnlocked(int num)
    {
        // Takes a display position, whereas SetWheelUnlock takes a real id.
        int out_num = WHEEL_ORDER[num];
        return wheel_unlocked[out_num];
    }
    public void SetWheelUnlock(int num) 
    {
        // Sets and saves the flag by real id and logs an unlock event; Init calls this for wheel
        // 11.
        wheel_unlocked[num] = true;
        PlayerPrefs.SetInt("wheel_unlocked_new_" + num, 1);
        FlurryManager.Instance.Log(FlurryManager.RESOURCE, "resource_skin_count", "resource_skin_count_wheel_" + num);
    }
    public bool IsTrailUnlocked(int num)
    {
        int out_num = TRAIL_ORDER[num];
        return trail_unlocked[out_num];
    }

    public bool IsWheelShowed()
    {
        return wheel_showed;
    }
    public void SetWheelShowed()
    {
        wheel_showed = true;
        PlayerPrefs.SetInt("wheel_showed_11", 1);
    }
    public bool IsTrailShowed(int num)
    {
        int out_num = TRAIL_ORDER[num];
        return trail_showed[out_num];
    }
    public void SetTrailShowed(int num,bool isRealNum = false)
    {
        // With isRealNum true the position mapping is skipped, for callers that already hold a
        // real id.
        int out_num = !isRealNum ? TRAIL_ORDER[num] : num;
        trail_showed[out_num] = true;
        PlayerPrefs.SetInt("trail_showed_new_" + out_num, 1);
    }
    public bool HaveTrailNoShowed()
    {
        // True when any unlocked skin, whether wheel 11 or a trail, has not yet been marked as
        // seen.
        if (wheel_unlocked[11] && !wheel_showed)
        {
            return true;
        }
        for (int i = 0; i < trail_unlocked.Length; i++)
        {
            if (trail_unlocked[i] && !trail_showed[i])
            {
                return true;
            }
        }
        return false;
    }
    public float getWheelProgressValue()
    {
        return wheel_progress_value;
    }
    public string getWheelProgressString()
    {
        return wheel_progress_string;
    }
    public float getTrailProgressValue(int num)
    {
        // Takes a position and returns the value for the mapped real id.
        int out_num = TRAIL_ORDER[num];
        return trail_progress_value[out_num];
    }
    public string getTrailProgressString(int num)
    {
        int out_num = TRAIL_ORDER[num];
        return trail_progress_string[out_num];
    }
    public bool getMusicSwitch()
    {
        return musicSwitch; ;
    }
    public void changeMusicSwitch()
    {
        musicSwitch = !musicSwitch;
        PlayerPrefs.SetInt("music_switch", musicSwitch == false ? 0 : 1);
        // Applies the new music state to playback at once; the sound switch makes no such call.
        MonoSingleton<AudioManager>.Instance.UpdateVolume();
    }
    public bool getSoundSwitch()
    {
        return soundSwitch;
    }
    public void changeSoundSwitch()
    {
        soundSwitch = !soundSwitch;
        PlayerPrefs.SetInt("sound_switch", soundSwitch == false ? 0 : 1);
    }
    public bool getShakeSwitch()
    {
        return shakeSwitch;
    }
    public void changeShakeSwitch()
    {
        shakeSwitch = !shakeSwitch;
        // Vibrates only when shaking is switched on.
        if (shakeSwitch)
        {
            MonoSingleton<AudioManager>.Instance.Vibrate(AudioManager.Vibrate_Level.Vibrate_Light);
        }
        PlayerPrefs.SetInt("shake_switch", shakeSwitch == false ? 0 : 1); 
    }
    public int getRedPointDay()
    {
        return redPointDay;
    }
    public void setRedPointDay(int day)
    {
        redPointDay = day;
        PlayerPrefs.SetInt("red_point_day", redPointDay);
    }
    public bool getRate()
    {
        return isRate;
    }
    public void setRate()
    {
        isRate = true;
        PlayerPrefs.SetInt("is_rate", 1);
    }
    public int getShowRateDay()
    {
        return showRateDay;
    }
    public void addShowRateDay()
    {
        // The thresholds step from 5 to 25, 100, 200, 500 and then -1. Any value under 25 goes to
        // 25, so a stored -1 restarts at 25 if this is called again.
        if (showRateDay >= 500)
        {
            showRateDay = -1;
        }
        else if (showRateDay >= 200)
        {
            showRateDay = 500;
        }
        else if (showRateDay >= 100)
        {
            showRateDay = 200;
        }
        else if (showRateDay >= 25)
        {
            showRateDay = 100;
        }
        else
        {
            showRateDay = 25;
        }
        PlayerPrefs.SetInt("show_rate_day",showRateDay);
    }

    public bool isTrailVideoItems(int num,bool isRealNum = false)
    {
        // Video items are real ids 11, 12 and 13.
        int out_num = !isRealNum ? TRAIL_ORDER[num] : num;
        for (int i = 0; i < TRAIL_VIDEO_INDEX.Length; i++)
        {
            if (TRAIL_VIDEO_INDEX[i] == out_num)
            {
                return true;
            }
        }
        return false;
    }
    public int getTrailVideoLeftNum(int num)
    {
        int out_num = TRAIL_ORDER[num];
        // The required videos are 2, 1 and 3 by slot, so trail 13 with 1 video watched returns 2.
        // A trail that is not a video item gets index -1, matches no case and returns 1.
        int video_index = getIndexFromValue(TRAIL_VIDEO_INDEX, out_num);
        int trail_left_num = 1;
        switch (video_index)
        {
            case 0:
                trail_left_num = 2 - trail_video_num[video_index];
                break;
            case 1:
                trail_left_num = 1 - trail_video_num[video_index];
                break;
            case 2:
                trail_left_num = 3 - trail_video_num[video_index];
                break;
        }
        return trail_left_num;
    }
    public void setTrailVideoLeftNum(int num)
    {
        int out_num = TRAIL_ORDER[num];
        int video_index = getIndexFromValue(TRAIL_VIDEO_INDEX, out_num);
        // Callers must pass a video item's position; for any other trail, video_index is -1 and
        // the indexing throws.
        trail_video_num[video_index]++;
        PlayerPrefs.SetInt("trail_video_num_" + video_index, trail_video_num[video_index]);
    }
    private int getIndexFromValue(int[] array, int value)
    {
        // Linear search that returns the first match, or -1 if there is none.
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == value)
            {
                return i;
            }
        }
        return -1;
    }

    //-----level
    public int getLevelNum() 
    {
        return level_num;
    }
    public void addLevelNum()
    {
        // Advancing level_num moves every level getter to the next row.
        level_num++;
        PlayerPrefs.SetInt("level_num", level_num);
    }
    public int getLevelRoadCount()
    {
        // Past the loaded table, every level uses 5 roads.
        if (level_num < level_road_count.Length)
        {
            return level_road_count[level_num];
        }
        else
        {
            return 5;
        }
    }
    public float getLevelSpeedDelta()
    {
        if (level_num < level_delta_speed.Length)
        {
            return level_delta_speed[level_num];
        }
        else
        {
            // Past the table, the last entry is reused.
            return level_delta_speed[level_delta_speed.Length-1];
        }
    }
    public List<string> getLevelRoadList()
    {
        if (level_num < level_road_list.Length)
        {
            return level_road_list[level_num];
        }
        else
        {
            // Past the loaded rows this returns null, so callers must handle that case.
            return null;
        }
    }
    public List<float> getLevelSpeedList()
    {
        if (level_num < level_speed_list.Length)
        {
            // Returns the stored list itself, so a caller that changes it alters the cached level
            // data.
            return level_speed_list[level_num];
        }
        else
        {
            // Default speeds for levels past the table, built fresh on each call.
            List<float> speeds = new List<float >();
            speeds.Add(68);
            speeds.Add(70);
            speeds.Add(75);
            speeds.Add(80);
            speeds.Add(85);
            return speeds;
        }
    }
}
