/*
 * Each test writes a prefs file with Ui.Prefs, starts the game on it with Ui.Start, taps through
 * the options, rate, unlock and store screens, and checks sprites, labels, GameData values and the
 * music AudioSource. Saving across runs is tested by calling SavePrefs and then starting a second
 * game on the same file, so the second run reads only what the first one stored. A prompt or red
 * point that must be gone is asserted by Host.Game.Find returning null for its path.
 */
using System;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// Jobs 9 to 12 through the host: options, the rate prompt, progress saved across runs (and
    /// read from an older version's keys), skins unlocked by progress and their red points.
    /// Helpers are in StoreTests.cs (Ui).
    /// </summary>
    public class ProgressTests
    {
        [Fact]
        public void AMusicSwitchAppliesAtOnceIsSavedAndReadBack()
        {
            string file = Ui.Prefs(Ui.Claimed(0, 0, 1));
            Host.Game game = Ui.Start(file);
            Ui.Tap(game, "SettingButton");
            // The music switch takes effect at once: the AudioSource volume drops from 1 to 0
            // before the options are closed.
            Assert.Equal(1f, MusicVolume());
            Ui.Tap(game, "MusicButton");
            Assert.Equal(0f, MusicVolume());
            Assert.Equal("UI_Setting_KaiGuan_Off", Ui.SpriteOf("OptionsRoot/Panel/MusicButton"));
            Ui.Tap(game, "OptionsRoot/Panel/CloseButton");
            // The options are saved to the file before the second run starts on it.
            game.SavePrefs();

            game = Ui.Start(file);
            Assert.Equal(0f, MusicVolume());
            Ui.Tap(game, "SettingButton");
            Assert.Equal("UI_Setting_KaiGuan_Off", Ui.SpriteOf("OptionsRoot/Panel/MusicButton"));
            // Only the music switch was changed, so the sound switch still reads On after the
            // reload.
            Assert.Equal("UI_Setting_KaiGuan_On", Ui.SpriteOf("OptionsRoot/Panel/SoundButton"));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void TheRatePromptRecordsARatingOrMovesTheNextPromptOn()
        {
            // Five plays: the prompt is due when the player comes home (here from the challenges).
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\tplay_num\t5"));
            Home(game);
            // LoveIt closes the first prompt, and the RateButton on the rate screen then records
            // the rating in GameData.
            Ui.Tap(game, "LoveItButton");
            Assert.Null(Host.Game.Find("PreRateRoot"));
            Ui.Tap(game, "RateRoot/RateButton");
            Assert.True(GameData.Instance.getRate());
            // Once the game is rated, coming home again shows no prompt.
            Home(game);
            Assert.Null(Host.Game.Find("PreRateRoot"));

            game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\tplay_num\t5"));
            Home(game);
            // Closing the prompt instead records no rating and sets the show-rate day to 25, and
            // coming home right away then shows no prompt.
            Ui.Tap(game, "PreRateRoot/CloseButton");
            Assert.False(GameData.Instance.getRate());
            Assert.Equal(25, GameData.Instance.getShowRateDay());
            Home(game);
            Assert.Null(Host.Game.Find("PreRateRoot"));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void TheThirdPlayUnlocksBall11AtTheReviveAndUsePutsItOn()
        {
            // A play_num of 2 makes this the third play. The VideoButton appears at the revive,
            // and tapping it unlocks ball 11, which the unlock screen shows.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\tplay_num\t2"));
            Ui.Tap(game, "PlayButton");
            WaitFor(game, "VideoButton");
            Ui.Tap(game, "VideoButton");
            Assert.Equal("UI_Customize_Ball11", Ui.SpriteOf("UnlockRoot/Sprite"));
            // UseButton makes ball 11 the current wheel and puts its prefab, qiu_12, under the
            // player's ballParent as its first child.
            Ui.Tap(game, "UseButton");
            Assert.Equal(11, GameData.Instance.getWheelNum());
            Assert.Equal("qiu_12(Clone)", GameManager.Instance.getPlayer().ballParent.GetChild(0).name);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void ASecondRunReadsTheFirstRunsProgress()
        {
            // A prefs file with no keys makes this a first run: the daily reward is claimed and OK
            // closes it.
            string file = Ui.Prefs();
            Host.Game game = Ui.Start(file);
            Ui.Tap(game, "ReceiveButton");
            Ui.Tap(game, "OkButton");
            Ui.Tap(game, "SettingButton");
            Ui.Tap(game, "SoundButton");
            Ui.Tap(game, "OptionsRoot/Panel/CloseButton");
            Ui.Tap(game, "StoreButton");
            Ui.Tap(game, "Wheel3");
            Ui.Tap(game, "PriceButton");
            Ui.Tap(game, "BuyButton");
            Ui.Tap(game, "BackButton");
            Ui.Tap(game, "PlayButton");
            WaitFor(game, "HomeButton");
            Ui.Tap(game, "HomeButton");
            // Coins and best score are read after the run, back on the home screen. The second run
            // must show the same values, and a best above 0 proves that the run scored.
            int coins = GameData.Instance.getCoinNum();
            int best = GameData.Instance.getHighScore();
            Assert.True(best > 0);
            game.SavePrefs();

            game = Ui.Start(file);
            // The daily reward claimed in the first run is not offered again.
            Assert.Null(Host.Game.Find("DailyRoot"));
            Assert.Equal(coins + "", Ui.Text("DiamondAnchor/CoinLabel"));
            Assert.Equal(best + "", Ui.Text("HighScoreLabel"));
            Assert.Equal("Ball01 Trail00", Ui.Text("BallLabel"));
            Ui.Tap(game, "SettingButton");
            Assert.Equal("UI_Setting_KaiGuan_Off", Ui.SpriteOf("OptionsRoot/Panel/SoundButton"));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void AnOlderVersionsKeysAreReadIntoTheHomeAndTheStore()
        {
            // Old keys hold positions in WHEEL_UNLCOKED_ORDER / TRAIL_UNLOCKED_ORDER: ball position
            // 4 is ball 2 and 1 is ball 1; trail position 8 is trail 2 and 2 is trail 3.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\twheel_num\t4", "i\twheel_unlocked_4\t1",
                "i\twheel_unlocked_1\t1", "i\ttrail_num\t8", "i\ttrail_unlocked_8\t1", "i\ttrail_showed_8\t1",
                "i\ttrail_unlocked_2\t1", "i\tlevel_num\t3", "i\tChallenge_2_Level\t1"));
            Assert.Equal("Ball02 Trail02", Ui.Text("BallLabel"));
            // A saved level_num of 3 shows as level 4, one more than the key's value.
            Assert.Equal("关卡  4", Ui.Text("LevelLabel"));
            // Trail position 2 is unlocked but has no showed key, so it is unseen and gives the
            // store button and Tail3 their red points.
            Assert.NotNull(Host.Game.Find("StoreButton/RedPoint"));
            Ui.Tap(game, "StoreButton");
            Assert.Equal("UI_Customize_QiuKuang03", Ui.SpriteOf("Wheel5"));
            Assert.Equal("UI_Customize_QiuKuang02", Ui.SpriteOf("Wheel3"));
            Assert.Equal("UI_Customize_TuoWeiKuang03", Ui.SpriteOf("Tail8"));
            Assert.NotNull(Host.Game.Find("Tail3/RedPoint"));
            Ui.Tap(game, "BackButton");
            Ui.Tap(game, "ChallengeButton");
            // Challenge_2_Level at 1 lights the card's first star and leaves the second one unlit.
            Assert.Equal("UI_Challenges_Xing02", Ui.SpriteOf("Challenge2/Stars/Star1"));
            Assert.Equal("UI_Challenges_Xing01", Ui.SpriteOf("Challenge2/Stars/Star2"));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void TheStoresRedPointStaysUntilEveryNewSkinIsSeen()
        {
            // Five plays: ball 11 unlocked (unseen) on load, trail 1 as the store comes in.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\tplay_num\t5"));
            Assert.NotNull(Host.Game.Find("StoreButton/RedPoint"));
            Ui.Tap(game, "StoreButton");
            // The unlock screen must be closed first; after that both Wheel2 and Tail2 carry red
            // points.
            Ui.Tap(game, "UnlockRoot/CloseButton");
            Assert.NotNull(Host.Game.Find("Wheel2/RedPoint"));
            Assert.NotNull(Host.Game.Find("Tail2/RedPoint"));
            Ui.Tap(game, "Wheel2");
            // Tapping Wheel2 clears only its own point. The store button keeps its point while
            // Tail2 is unseen, and the ball label stays Ball00 Trail00, so looking at a skin does
            // not equip it.
            Assert.Null(Host.Game.Find("Wheel2/RedPoint"));
            Ui.Tap(game, "BackButton");
            Assert.Equal("Ball00 Trail00", Ui.Text("BallLabel"));
            Assert.NotNull(Host.Game.Find("StoreButton/RedPoint"));

            Ui.Tap(game, "StoreButton");
            Ui.Tap(game, "Tail2");
            Ui.Tap(game, "BackButton");
            // Once Tail2 has been seen as well, the store button's point is gone.
            Assert.Null(Host.Game.Find("StoreButton/RedPoint"));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        static float MusicVolume()
        {
            // Reads the volume of the AudioSource on AudioManager's object, which the music switch
            // sets.
            return AudioManager.Instance.GetComponent<AudioSource>().volume;
        }

        static void Home(Host.Game game)
        {
            // Entering the challenge menu and backing out counts as coming home, which is when the
            // rate prompt is due.
            Ui.Tap(game, "ChallengeButton");
            Ui.Tap(game, "BackButton");
        }

        static void WaitFor(Host.Game game, string name)
        {
            // Checks up to 60 times, half a second apart, for 30 simulated seconds in all. It
            // never fails on its own, so a missing object shows up at the next Tap or check.
            for (int i = 0; i < 60 && Host.Game.Find(name) == null; i++)
                game.Wait(0.5f);
        }
    }
}
