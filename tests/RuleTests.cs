/*
 * Checks the game's saved-data rules, scoring, challenge and speed rules, audio and pooling
 * against a fresh prefs file for each case. Every helper writes key/value lines to a temp file and
 * starts the host game on it, so each case begins from known PlayerPrefs. GameData cases then call
 * Init and InitCsv directly. GameManager cases go through Play or Challenge, which tap through the
 * menus and leave a run going, and then drive score, roads or the clock by hand or with game.Wait.
 * Audio cases count the AudioSource components on the AudioManager, and the SimplePool case uses
 * the pool alone with counting callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The rules the jobs rest on: GameData, Platform's daily count, GameManager's
    /// scoring, challenge and speed rules, AudioManager and SimplePool.
    /// </summary>
    public class RuleTests
    {
        // ---- GameData ----------------------------------------------------------------------

        [Fact]
        public void InitMigratesOldKeysAndAlwaysUnlocksSkinZero()
        {
            // Data writes these keys and then runs Init, so the migration happens on load:
            // wheel_num 3 has no wheel_num_new beside it, while trail_num 8 is beaten by
            // trail_num_new 4.
            GameData d = Data(("wheel_num", 3), ("trail_num", 8), ("trail_num_new", 4),
                ("wheel_unlocked_3", 1), ("wheel_unlocked_4", 1), ("wheel_unlocked_new_2", 0),
                ("trail_unlocked_5", 1), ("wheel_unlocked_new_0", 0), ("trail_unlocked_new_0", 0));
            // Old keys hold positions in the legacy tables; a new key wins over its old one.
            Assert.Equal(6, d.getWheelNum());
            Assert.Equal(4, d.getTrailNum());
            // IsWheelUnlocked and IsTrailUnlocked take store slots, so each id is first turned
            // into its slot with WheelSlot or TrailSlot.
            Assert.True(d.IsWheelUnlocked(WheelSlot(6)));
            Assert.False(d.IsWheelUnlocked(WheelSlot(2)));
            Assert.True(d.IsTrailUnlocked(TrailSlot(5)));
            // Wheel 11 has no unlock key at all, so it stays locked.
            Assert.False(d.IsWheelUnlocked(WheelSlot(11)));
            // Skin 0 reads as unlocked even though both of its _new_0 unlock keys were written as
            // 0.
            Assert.True(d.IsWheelUnlocked(WheelSlot(0)));
            Assert.True(d.IsTrailUnlocked(TrailSlot(0)));
        }

        [Fact]
        public void InitCsvReadsNamesToAnEmptyCellSpeedsFromColumnEightAndNineteenRows()
        {
            // In row 1 the names stop at the empty cell after rb, so rc is never read. The speeds
            // start at the column with zero-based index 8 (50, 51.5) and stop at the trailing
            // empty cell.
            StringBuilder csv = new StringBuilder("level,count,delta,r1,r2,r3,r4,r5,s1,s2,s3");
            csv.Append("\n1,2,0,ra,rb,,rc,,50,51.5,");
            // Rows for levels 2 to 19 make up the 19 rows that are read.
            for (int i = 2; i <= 19; i++)
                csv.Append("\n" + i + ",3,0,x,y,z,,,60,61,62");
            // A 20th row with its own values, to show that it is never picked.
            csv.Append("\n20,9,0,big,big,big,big,big,90,91,92,93,94");
            // With no level_num stored, InitCsv reads the first data row.
            GameData d = Data();
            d.InitCsv(new TextAsset(csv.ToString()));
            Assert.Equal(2, d.getLevelRoadCount());
            Assert.Equal(new[] { "ra", "rb" }, d.getLevelRoadList());
            Assert.Equal(new[] { 50f, 51.5f }, d.getLevelSpeedList());

            // level_num 19 would select the 20th data row.
            PlayerPrefs.SetInt("level_num", 19);
            d.InitCsv(new TextAsset(csv.ToString()));
            // Past the 19 rows: the fallbacks, not the 20th row.
            Assert.Equal(5, d.getLevelRoadCount());
            Assert.Equal(new[] { 68f, 70f, 75f, 80f, 85f }, d.getLevelSpeedList());
            // The fallback case leaves no road list at all.
            Assert.Null(d.getLevelRoadList());
        }

        [Fact]
        public void CostCoinRefusesWhatTheBalanceDoesNotCover()
        {
            GameData d = Data(("coin_num", 10));
            // 11 is more than the balance of 10, so the call is refused and the balance is left
            // unchanged.
            Assert.False(d.costCoin(11));
            Assert.Equal(10, d.getCoinNum());
            // Spending exactly the whole balance is allowed and leaves 0.
            Assert.True(d.costCoin(10));
            Assert.Equal(0, d.getCoinNum());
            // The new balance is written to PlayerPrefs at once; the default of -1 tells a missing
            // key apart from a stored 0.
            Assert.Equal(0, PlayerPrefs.GetInt("coin_num", -1));
        }

        [Fact]
        public void SetHighScoreTakesOnlyAHigherScore()
        {
            GameData d = Data(("high_score", 50));
            // A score equal to the best is not a new record.
            Assert.False(d.setHighScore(50));
            Assert.False(d.setHighScore(49));
            Assert.Equal(50, d.getHighScore());
            Assert.True(d.setHighScore(51));
            // The new best is saved as soon as it is accepted.
            Assert.Equal(51, PlayerPrefs.GetInt("high_score", 0));
        }

        [Fact]
        public void StoreSlotsTranslateToRealWheelAndTrailIds()
        {
            // Unlock keys are stored by trail id; the queries further down ask by slot.
            GameData d = Data(("trail_unlocked_new_2", 1));
            // setWheelNum takes a slot, and slot 1 holds wheel 11; the id is what gets stored.
            d.setWheelNum(1);
            Assert.Equal(11, d.getWheelNum());
            // Passing false returns the slot instead of the id.
            Assert.Equal(1, d.getWheelNum(false));
            Assert.Equal(11, PlayerPrefs.GetInt("wheel_num_new", -1));
            // With true, 6 is read as a wheel id, and that id sits in slot 5.
            d.setWheelNum(6, true);
            Assert.Equal(5, d.getWheelNum(false));
            // Slot 7 shows trail 2.
            d.setTrailNum(7);
            Assert.Equal(2, d.getTrailNum());
            Assert.Equal(7, d.getTrailNum(false));
            // SetWheelUnlock takes a wheel id: wheel 4 sits in slot 6, so slot 6 reads as unlocked
            // and slot 4 does not.
            d.SetWheelUnlock(4);
            Assert.True(d.IsWheelUnlocked(6));
            Assert.False(d.IsWheelUnlocked(4));
            // The trail_unlocked_new_2 key unlocks trail 2, which is shown in slot 7.
            Assert.True(d.IsTrailUnlocked(7));
            Assert.False(d.IsTrailUnlocked(2));
        }

        [Fact]
        public void JudgeSkinUnlockedUnlocksEachSkinAtItsThreshold()
        {
            // Each counter starts one step short of a threshold.
            GameData d = Data(("play_num", 2), ("revive_num", 4), ("challenge_play_num", 4), ("login_num", 1),
                ("level_num", 4), ("trail_video_num_0", 1), ("trail_video_num_2", 2));
            Assert.Equal("", Unlocked(d));
            // play_num goes from 2 to 3 while every other counter stays put.
            d.AddPlayNum();
            Assert.Equal("-11", Unlocked(d));
            d.AddReviveNum();
            d.AddChallengePlayNum();
            d.AddLoginNum();
            d.addLevelNum();
            // Video trails 11, 12 and 13 (slots 12, 11, 13) need 2, 1 and 3 views.
            foreach (int slot in new[] { 12, 11, 13 })
                d.setTrailVideoLeftNum(slot);
            Assert.Equal("2,3,5,10,11,12,13", Unlocked(d));

            // These starting values are already past some thresholds, so the first call reports
            // those skins on load.
            d = Data(("play_num", 4), ("revive_num", 14), ("challenge_play_num", 29), ("login_num", 6), ("level_num", 49));
            Assert.Equal("2,3,5,6,10", Unlocked(d));
            d.AddPlayNum();
            d.AddReviveNum();
            d.AddChallengePlayNum();
            d.AddLoginNum();
            d.addLevelNum();
            // Stepping each counter once crosses the next thresholds, and the skins reported
            // before are not listed again.
            Assert.Equal("1,4,7,8,9", Unlocked(d));
        }

        [Fact]
        public void AddShowRateDayStepsThroughItsDaysThenOff()
        {
            // With no show_rate_day key stored, the value starts at 5.
            GameData d = Data();
            Assert.Equal(5, d.getShowRateDay());
            // Each call moves one step along 5, 25, 100, 200, 500 and then -1. After -1 it goes
            // back to 25, not to 5.
            foreach (int day in new[] { 25, 100, 200, 500, -1, 25 })
            {
                d.addShowRateDay();
                Assert.Equal(day, d.getShowRateDay());
            }
            // The stepped value is saved at once.
            Assert.Equal(25, PlayerPrefs.GetInt("show_rate_day", 0));
        }

        [Fact]
        public void TrailVideoLeftNumCountsDownEachVideoTrail()
        {
            // One view is stored for each video trail.
            GameData d = Data(("trail_video_num_0", 1), ("trail_video_num_1", 1), ("trail_video_num_2", 1));
            // Against their needs of 2, 1 and 3 views, that leaves 1 for trail 11, 0 for trail 12
            // and 2 for trail 13.
            Assert.Equal(1, d.getTrailVideoLeftNum(TrailSlot(11)));
            Assert.Equal(0, d.getTrailVideoLeftNum(TrailSlot(12)));
            Assert.Equal(2, d.getTrailVideoLeftNum(TrailSlot(13)));
            Assert.Equal(1, d.getTrailVideoLeftNum(TrailSlot(4)));
        }

        // ---- Platform ----------------------------------------------------------------------

        [Theory]
        [InlineData(-1, -1, 0, 0)]   // first claim
        [InlineData(0, 2, -1, 2)]    // claimed today already
        [InlineData(1, 2, 3, 3)]     // claimed yesterday
        public void DailyBonusCountsOneClaimADay(int daysAgo, int count, int due, int afterClaim)
        {
            // Whole seconds (10,000,000 ticks each); BonusTime is stored as a string in these
            // units.
            long now = DateTime.UtcNow.Ticks / 10000000;
            // daysAgo -1 writes no bonus keys at all.
            if (daysAgo < 0)
                Start();
            else
                Start(("BonusCount", count), ("BonusTime", (now - daysAgo * 86400L).ToString()));
            // 0 on a first claim, -1 when already claimed today, and count + 1 (2 → 3) when the
            // last claim was yesterday.
            Assert.Equal(due, Platform.InternalGetBonusCount());
            // Claiming saves the count and time, so the same day reports -1 from then on.
            Platform.InternalSetBonusCont();
            Assert.Equal(afterClaim, PlayerPrefs.GetInt("BonusCount", -1));
            Assert.Equal(-1, Platform.InternalGetBonusCount());
            // No Android activity here: the level build (version B).
            Assert.False(Platform.isVersionA());
        }

        // ---- GameManager -------------------------------------------------------------------

        [Fact]
        public void AddScoreRaisesTheStreakOnSpecialEatsAndAMissResetsIt()
        {
            // A level run from fresh prefs, already past the home screen.
            Play();
            GameManager gm = GameManager.Instance;
            UILabel total = gm.uiManager.gameStartRoot.totalScoreLabel;
            gm.AddScore(true, true);     // 1 + streak 2
            gm.AddScore(true, true);     // 1 + 3
            // 3 + 4 = 7.
            Assert.Equal("7", total.text);
            gm.AddScore(false, false);   // a plain pass keeps the streak
            gm.AddScore(true, true);     // 1 + 4
            // 7 + 1 for the plain pass + 5 = 13, so a pass with false, false still scores 1.
            Assert.Equal("13", total.text);
            gm.AddScore(false, true);    // a special missed: 1, streak back to 1
            gm.AddScore(true, false);    // 1 + 1
            // 13 + 1 + 2 = 16.
            Assert.Equal("16", total.text);
        }

        [Theory]
        [InlineData(5, 1)]
        [InlineData(0, 0)]
        public void NewRecordCuePlaysOnceARunOverAnEarlierBest(int best, int cuesARun)
        {
            Play(("high_score", best));
            GameManager gm = GameManager.Instance;
            // Two runs in one session, to check that the cue comes once per run.
            for (int run = 1; run <= 2; run++)
            {
                for (int i = 0; i < 4; i++)
                    gm.AddScore(true, false);   // 2, 4, 6, 8
                // The count adds up across runs, so the expected number grows with the run number.
                // With a best of 5 the cue comes as the score passes it; with a best of 0 it never
                // comes.
                Assert.Equal(run * cuesARun, Sources(ResourceManager.Instance.sound_highscoure).Count());
                // Restart and then GameStart begin the next run.
                gm.Restart();
                gm.GameStart();
            }
        }

        [Theory]
        [InlineData(1, 10)]   // REDBALL: eats as a circle
        [InlineData(6, 15)]   // TRANSFORM: shape changes
        [InlineData(7, 2)]    // SPEEDUP: roads left
        public void ChallengeCompletesWhenItsCounterReachesTheTarget(int card, int target)
        {
            Challenge(card);
            GameManager gm = GameManager.Instance;
            Player player = gm.getPlayer();
            // Picks what moves this card's counter: AddTransform for TRANSFORM, LeaveSwitchRoad
            // for SPEEDUP, or an eat as a circle for REDBALL.
            Action count = card == 6 ? gm.AddTransform : card == 7 ? gm.LeaveSwitchRoad : (Action)(() =>
            {
                player.changeShape(Shape.CIRCLE, false);
                gm.AddScore(true, false);
            });
            player.changeShape(Shape.RECTANGLE, false);
            gm.AddScore(true, false);   // not a circle: counts for nothing
            // target - 1 counts leave the challenge one short of completion.
            for (int i = 1; i < target; i++)
                count();
            Assert.NotSame(gm.uiManager.gameOverRoot, ScreenManager.Instance.current);
            // The last count completes it and brings up the game-over screen.
            count();
            Assert.Same(gm.uiManager.gameOverRoot, ScreenManager.Instance.current);
            // Completing the challenge raises its stored level from 0 to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Challenge_" + card + "_Level", 0));
        }

        [Theory]
        [InlineData(5, 60, true)]    // FASTER
        [InlineData(4, 30, true)]    // DODGE
        [InlineData(3, 30, false)]   // SCORE
        [InlineData(7, 32, false)]   // SPEEDUP
        public void TimeOutWinsSurviveModesAndLosesTimedOnes(int card, int seconds, bool wins)
        {
            Host.Game game = Challenge(card);
            GameManager gm = GameManager.Instance;
            gm.getPlayer().stop();   // only the clock decides
            // Half a second before the limit, the run is still going.
            game.Wait(seconds - 0.5f);
            Assert.NotSame(gm.uiManager.gameOverRoot, ScreenManager.Instance.current);
            // Two more seconds carry the clock past the limit.
            game.Wait(2);
            Assert.Same(gm.uiManager.gameOverRoot, ScreenManager.Instance.current);
            // Survive modes end with the game-over flag clear, and timed modes end with it set.
            Assert.Equal(!wins, gm.getGameOver());
            // Only a win raises the challenge level.
            Assert.Equal(wins ? 1 : 0, PlayerPrefs.GetInt("Challenge_" + card + "_Level", 0));
        }

        [Fact]
        public void ReviveGivesATimedChallengeItsWholeLimitAgain()
        {
            Host.Game game = Challenge(3);   // SCORE at level 0: 30 seconds
            GameManager gm = GameManager.Instance;
            gm.getPlayer().stop();
            // 31.5 s is past the 30 s limit.
            game.Wait(31.5f);
            Assert.True(gm.getGameOver());
            // The video button on the game-over root revives the run.
            Assert.True(game.Tap("GameOverRoot/VideoButton"));
            game.Wait(0.6f);
            Assert.False(gm.getGameOver());
            gm.getPlayer().stop();
            // 28.5 s after the revive: if the clock had kept the 30 s already spent, the run would
            // be over by now.
            game.Wait(28.5f);
            Assert.False(gm.getGameOver());
            // 30.5 s after the revive, the renewed limit has run out.
            game.Wait(2);
            Assert.True(gm.getGameOver());
        }

        [Fact]
        public void LeaveSwitchRoadTakesTheSpeedFromTheLevelsList()
        {
            // level_num 1 selects the row for level 2.
            Host.Game game = Play(("level_num", 1));   // level 2: 61, 64, 67
            Assert.Equal(new[] { 61f, 64f, 67f }, SpeedsByRoad(game, 3));
        }

        [Fact]
        public void FasterGainsSpeedEachRoadUpToItsCap()
        {
            Host.Game game = Challenge(5);   // 60, 10 more a road, capped at 100
            // 60 plus 10 on each road reaches 100 by the fifth road, and the sixth road stays at
            // 100.
            Assert.Equal(new[] { 60f, 70f, 80f, 90f, 100f, 100f }, SpeedsByRoad(game, 6));
        }

        // ---- AudioManager and SimplePool ---------------------------------------------------

        [Fact]
        public void SoundPoolStopsAtElevenAndReusesSourcesThatFinished()
        {
            // The game stays on the home screen, without a run.
            Host.Game game = Start();
            game.Wait(5);
            AudioClip gem = ResourceManager.Instance.sound_gem;
            // Twelve requests for one clip, one more than the pool holds.
            for (int i = 0; i < 12; i++)
                AudioManager.Instance.PlaySound(gem);
            // The music and eat sources, then a pool of 11.
            Assert.Equal(13, Sources(null).Count());
            // The twelfth request finds no free source and is dropped; no new source is added.
            Assert.Equal(11, Sources(gem).Count(s => s.isPlaying));
            // After a second the gem clip has finished, so its sources are free again.
            game.Wait(1);
            AudioManager.Instance.PlaySound(gem);
            // The new request reuses a finished source, so only one is playing.
            Assert.Equal(1, Sources(gem).Count(s => s.isPlaying));
            // Turning sound off makes PlaySound do nothing.
            GameData.Instance.changeSoundSwitch();
            AudioManager.Instance.PlaySound(gem);
            Assert.Equal(1, Sources(gem).Count(s => s.isPlaying));
            // The pool never grew beyond its 11 sources.
            Assert.Equal(13, Sources(null).Count());
        }

        [Fact]
        public void MusicVolumeFollowsTheMusicSwitch()
        {
            Host.Game game = Play();
            AudioManager audio = AudioManager.Instance;
            // The first AudioSource on the manager is the looping music source.
            AudioSource music = audio.GetComponents<AudioSource>()[0];
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal(1f, music.volume);
            Assert.True(game.Tap("PauseButton"));
            // In the pause menu, MusicButton turns the music switch off, which mutes the music.
            Assert.True(game.Tap("MusicButton"));
            Assert.Equal(0f, music.volume);
            // While the switch is off, neither MusicVolumeLow nor PlayMusic raises the volume.
            audio.MusicVolumeLow();
            audio.PlayMusic(ResourceManager.Instance.music_menu_bgm);
            Assert.Equal(0f, music.volume);
            // Turning the switch back on restores full volume.
            Assert.True(game.Tap("MusicButton"));
            Assert.Equal(1f, music.volume);
            audio.MusicVolumeLow();
            // With music on, MusicVolumeLow drops the volume to 0.2.
            Assert.Equal(0.2f, music.volume);
            audio.PlayMusic(ResourceManager.Instance.music_bgm);
            // PlayMusic brings it back to full volume.
            Assert.Equal(1f, music.volume);
        }

        [Fact]
        public void SimplePoolKeepsAtMostItsCapacity()
        {
            // made counts the factory calls; destroyed collects what the pool throws away.
            int made = 0;
            List<object> destroyed = new List<object>();
            SimplePool<object> pool = new SimplePool<object>();
            // The pool keeps at most 2 items.
            pool.Reset(data => { made++; return new object(); }, destroyed.Add, 2);
            // Three gets on an empty pool create three objects.
            object a = pool.Get(), b = pool.Get(), c = pool.Get();
            pool.Recycle(a);
            pool.Recycle(b);
            // By then the pool already holds a and b, so c is handed to the destroy callback.
            pool.Recycle(c);
            Assert.Equal(new[] { c }, destroyed);
            // The next two gets return a and b in either order, and OrderBy fixes the order for
            // the check; nothing new is made.
            Assert.Equal(new[] { a, b }, new[] { pool.Get(), pool.Get() }.OrderBy(o => o == a ? 0 : 1));
            // The pool is empty again, so this get makes the fourth object.
            pool.Get();
            Assert.Equal(4, made);
        }

        // ---- helpers -----------------------------------------------------------------------

        /// <summary>Host.Game.Start on a prefs file holding the given keys (int or string).</summary>
        static Host.Game Start(params (string key, object value)[] prefs)
        {
            // One file per test process, rewritten on every call.
            string file = Path.Combine(Path.GetTempPath(), "rule-tests-prefs-" + Environment.ProcessId + ".txt");
            // Each line is a kind letter, key and value separated by tabs: "s" for string values
            // and "i" for all others.
            File.WriteAllLines(file, prefs.Select(p => (p.value is string ? "s" : "i") + "\t" + p.key + "\t" + p.value));
            return Host.Game.Start(file, 1);
        }

        static GameData Data(params (string key, object value)[] prefs)
        {
            // Starting the game loads the file into PlayerPrefs; Init and InitCsv then run again
            // so that GameData reflects these keys and the scene's level table.
            Start(prefs);
            GameData.Instance.Init();
            GameData.Instance.InitCsv(Host.Scene1.LevelTable());
            return GameData.Instance;
        }

        /// <summary>A level run from the home screen.</summary>
        static Host.Game Play(params (string key, object value)[] prefs)
        {
            Host.Game game = Start(prefs);
            // Five seconds bring loading through to the home screen.
            game.Wait(5);
            Assert.True(game.Tap("PlayButton"));
            game.Wait(0.1f);
            return game;
        }

        /// <summary>The challenge of card n (mode n) at level 0, through the menu and the ready screen.</summary>
        static Host.Game Challenge(int card)
        {
            Host.Game game = Start();
            game.Wait(5);
            Assert.True(game.Tap("ChallengeButton"));
            game.Wait(1);
            Assert.True(game.Tap("Challenge" + card));
            game.Wait(0.5f);
            Assert.True(game.Tap("ConfirmButton"));
            game.Wait(0.5f);
            Assert.True(game.Tap("ReadyRoot"));
            game.Wait(0.1f);
            // The card number is also the GameMode value.
            Assert.Equal((GameMode)card, GameManager.Instance.getGameMode());
            return game;
        }

        /// <summary>Player_Speed on each road reached, the ball invincible, from the first road on.</summary>
        static float[] SpeedsByRoad(Host.Game game, int roads)
        {
            GameManager gm = GameManager.Instance;
            // Invincible, so gates cannot end the run while the roads are counted.
            gm.getPlayer().Invincible(true);
            List<float> speeds = new List<float> { gm.Player_Speed };
            // At most 2000 steps of 0.05 s, that is 100 s of game time.
            for (int i = 0; i < 2000 && speeds.Count < roads; i++)
            {
                int road = gm.getRoadNum();
                game.Wait(0.05f);
                // A road change shows up by polling getRoadNum after each step, and the speed on
                // the new road is recorded then.
                if (gm.getRoadNum() != road)
                    speeds.Add(gm.Player_Speed);
            }
            return speeds.ToArray();
        }

        /// <summary>The AudioManager's sources, those holding clip when one is given.</summary>
        static IEnumerable<AudioSource> Sources(AudioClip clip)
        {
            // A null clip selects every source.
            return AudioManager.Instance.GetComponents<AudioSource>().Where(s => clip == null || s.clip == clip);
        }

        static string Unlocked(GameData d)
        {
            return string.Join(",", d.JudgeSkinUnlocked());
        }

        static int WheelSlot(int id)
        {
            // Array.IndexOf gives -1 for an id that is not in the table.
            return Array.IndexOf(GameData.WHEEL_ORDER, id);
        }

        static int TrailSlot(int id)
        {
            return Array.IndexOf(GameData.TRAIL_ORDER, id);
        }
    }
}
