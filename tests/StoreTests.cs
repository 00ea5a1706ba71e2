/*
 * Drives the store and the daily reward through the host UI. Each test writes a prefs file with
 * Ui.Prefs, usually with Ui.Claimed recording today's reward so the daily popup stays shut, and
 * starts the game. It then taps objects by name with Ui.Tap and reads label text and sprite names
 * with Ui.Text and Ui.SpriteOf. The checks cover coin balances, what is worn after Back, and the
 * keys saved to PlayerPrefs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// Jobs 7 and 8 through the host: the store (balls and trails, the locked panel, video items,
    /// the unlock popup) and the daily reward. The store's carousels name slots (Wheel1..14,
    /// Tail1..14); slot i shows ball WHEEL_ORDER[i] and trail TRAIL_ORDER[i], so Wheel3 is ball 1,
    /// Wheel5 ball 2, Tail8 trail 2, Tail10 trail 10, Tail13 trail 11.
    /// </summary>
    public class StoreTests
    {
        [Fact]
        public void BuyingABallTakesItsPriceAndPutsItOnWhileTooFewCoinsBuyNothing()
        {
            // Today's reward already taken and 15 coins in hand.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\tcoin_num\t15"));
            Ui.Tap(game, "StoreButton");
            Ui.Tap(game, "Wheel3");
            // Slot 2 shows ball 1, priced at 10.
            Assert.Equal("10", Ui.Text("PriceButton/PriceLabel"));
            Ui.Tap(game, "PriceButton");
            // The locked panel shows ball 1's sprite.
            Assert.Equal("UI_Customize_Ball01", Ui.SpriteOf("LockedRoot/WheelGroup/WheelSprite"));
            Ui.Tap(game, "BuyButton");
            // 15 - 10 = 5, and the ball is put on at once.
            Assert.Equal("5", Ui.Text("StoreRoot/CoinLabel"));
            Assert.Equal("SELECTED", Ui.Text("SelectButton/Label"));

            // Ball 3 costs 10 too: the price is covered and the press opens nothing.
            Ui.Tap(game, "Wheel4");
            // 5 coins do not cover 10, so the price carries a cover.
            Assert.NotNull(Host.Game.Find("PriceButton/Cover"));
            Ui.Tap(game, "PriceButton");
            // No locked panel opens and the balance stays at 5.
            Assert.Null(Host.Game.Find("LockedRoot"));
            Assert.Equal(5, GameData.Instance.getCoinNum());

            Ui.Tap(game, "BackButton");
            Assert.Equal("Ball01 Trail00", Ui.Text("BallLabel"));
            // The worn ball is saved by id.
            Assert.Equal(1, PlayerPrefs.GetInt("wheel_num_new", -1));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void FirstRunClaimsTenGemsAndTheSameDayIsRefused()
        {
            // Empty prefs: nothing has ever been claimed.
            string file = Ui.Prefs();
            Host.Game game = Ui.Start(file);
            Assert.NotNull(Host.Game.Find("DailyRoot"));
            // Three seconds let the claim finish before the balance is read.
            Ui.Tap(game, "ReceiveButton", 3);
            // The first day gives 10 gems.
            Assert.Equal(10, GameData.Instance.getCoinNum());
            Assert.Equal("10", Ui.Text("DiamondAnchor/CoinLabel"));
            Ui.Tap(game, "OkButton");
            Assert.Null(Host.Game.Find("DailyRoot"));
            // Writes the session's PlayerPrefs back to the file, so the next start sees the claim.
            game.SavePrefs();

            // The same day, from the saved state.
            game = Ui.Start(file);
            Assert.Null(Host.Game.Find("DailyRoot"));
            Ui.Tap(game, "DailyButton");
            // Opened by hand, the popup offers nothing to claim.
            Assert.Null(Host.Game.Find("ReceiveButton"));
            Ui.Tap(game, "OkButton");
            Assert.Null(Host.Game.Find("DailyRoot"));
            Assert.Equal(10, GameData.Instance.getCoinNum());
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void TheStoreOpensOnTheWornSkinsAndSavesANewChoice()
        {
            // Ball 1 and trail 2 worn, ball 11 unlocked by three plays.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\twheel_num_new\t1", "i\twheel_unlocked_new_1\t1",
                "i\tplay_num\t3", "i\twheel_showed_11\t1", "i\ttrail_num_new\t2", "i\ttrail_unlocked_new_2\t1",
                "i\ttrail_showed_new_2\t1"));
            Ui.Tap(game, "StoreButton");
            // The worn ball's and trail's slots show a frame sprite of their own.
            Assert.Equal("UI_Customize_QiuKuang03", Ui.SpriteOf("Wheel3"));
            Assert.Equal("UI_Customize_TuoWeiKuang03", Ui.SpriteOf("Tail8"));
            Assert.Equal("Ball01 Trail02", Ui.Text("PreviewLabel"));
            Ui.Tap(game, "Wheel3");
            Assert.Equal("SELECTED", Ui.Text("SelectButton/Label"));

            // Slot 1 holds ball 11, unlocked by the three plays.
            Ui.Tap(game, "Wheel2");
            Assert.Equal("SELECT", Ui.Text("SelectButton/Label"));
            Ui.Tap(game, "SelectButton");
            Ui.Tap(game, "BackButton");
            Assert.Equal("Ball11 Trail02", Ui.Text("BallLabel"));
            // The new choice is saved by id.
            Assert.Equal(11, PlayerPrefs.GetInt("wheel_num_new", -1));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void ALockedTrailsDetailShowsItsOwnCondition()
        {
            // Two revives stored.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\trevive_num\t2"));
            Ui.Tap(game, "StoreButton");
            Ui.Tap(game, "Tail8");
            // The condition text is followed by progress, with the stored revive_num of 2 shown
            // out of 5.
            Assert.Equal("复活5次  2/5", Ui.Text("TrailProgressGroup/ConditionLabel"));
            Ui.Tap(game, "TrailDetailButton");
            Assert.Equal("复活5次", Ui.Text("UnlockConditionLabel"));
            Assert.Equal("2/5", Ui.Text("UnlockProgressLabel"));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void VideoItemsUnlockAfterTheirViewsAndArePutOn()
        {
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1)));
            Ui.Tap(game, "StoreButton");
            // Slot 4 (ball 2) is a video ball: no coins needed.
            Ui.Tap(game, "Wheel5");
            Assert.Equal("看视频获得", Ui.Text("PriceButton/PriceLabel"));
            Ui.Tap(game, "PriceButton");
            Assert.Equal("SELECTED", Ui.Text("SelectButton/Label"));
            // Slot 8 (ball 9) likewise, scrolled away from while the video plays: it is the one
            // unlocked, and put on only by Select.
            Ui.Tap(game, "Wheel9");
            // With no wait, the carousel moves to Wheel10 while the video is still running.
            Ui.Tap(game, "PriceButton", 0);
            Ui.Tap(game, "Wheel10");
            // The unlock goes to slot 8, where the press was made, not to the slot now shown.
            Assert.True(GameData.Instance.IsWheelUnlocked(8));
            Assert.False(GameData.Instance.IsWheelUnlocked(9));
            Ui.Tap(game, "Wheel5");

            // Trail 11 takes two views.
            Ui.Tap(game, "Tail13");
            // One view is not enough: no popup, and the button stays.
            Ui.Tap(game, "TrailVideoButton");
            Assert.Null(Host.Game.Find("UnlockRoot"));
            Assert.NotNull(Host.Game.Find("TrailVideoButton"));
            Ui.Tap(game, "TrailVideoButton");
            // The second view opens the unlock popup for trail 11.
            Assert.Equal("UI_Customize_Trail11", Ui.SpriteOf("UnlockRoot/Sprite"));
            Ui.Tap(game, "UseButton");
            Assert.Equal("SELECTED", Ui.Text("TrailSelectButton/Label"));
            Ui.Tap(game, "BackButton");
            Assert.Equal("Ball02 Trail11", Ui.Text("BallLabel"));
            // Nothing was spent on the video items.
            Assert.Equal(0, GameData.Instance.getCoinNum());
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void ASkinPutOnByUseInTheStoreStaysOnAfterBack()
        {
            // Five plays: trail 1 unlocks as the store comes in.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(0, 0, 1), "i\tplay_num\t5", "i\twheel_showed_11\t1"));
            Ui.Tap(game, "StoreButton");
            // Trail 1's slot already shows a different frame sprite.
            Assert.Equal("UI_Customize_TuoWeiKuang02", Ui.SpriteOf("Tail2"));
            Assert.Equal("UI_Customize_Trail01", Ui.SpriteOf("UnlockRoot/Sprite"));
            Ui.Tap(game, "UseButton");
            Ui.Tap(game, "BackButton");
            Assert.Equal("Ball00 Trail01", Ui.Text("BallLabel"));
            // Use saves trail 1 as worn.
            Assert.Equal(1, PlayerPrefs.GetInt("trail_num_new", -1));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void SkinDaysGiveTheirTrailThroughTheUnlockPopup()
        {
            // Day 2 by the claim button: no gems, trail 10, put on by Use.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(1, 0, 1)));
            Ui.Tap(game, "ReceiveButton");
            // Day 2 gives no gems.
            Assert.Equal(0, GameData.Instance.getCoinNum());
            Assert.Equal("UI_Customize_Trail10", Ui.SpriteOf("UnlockRoot/Sprite"));
            Ui.Tap(game, "UseButton");
            Ui.Tap(game, "OkButton");
            Assert.Equal("Ball00 Trail10", Ui.Text("BallLabel"));
            // No red point is left on the store button.
            Assert.Null(Host.Game.Find("StoreButton/RedPoint"));

            // Day 7 by video: its 20 gems and trail 7.
            game = Ui.Start(Ui.Prefs(Ui.Claimed(1, 5, 6), "i\ttrail_unlocked_new_10\t1", "i\ttrail_showed_new_10\t1"));
            Assert.Equal("+20", Ui.Text("DailyRoot/VideoButton/DiamondLabel"));
            Ui.Tap(game, "DailyRoot/VideoButton");
            Assert.Equal(20, GameData.Instance.getCoinNum());
            Assert.Equal("UI_Customize_Trail07", Ui.SpriteOf("UnlockRoot/Sprite"));
            // The claim raises login_num from 6 to 7.
            Assert.Equal(7, GameData.Instance.GetLoginNum());
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void NextDaysRewardTriplesByVideoAndThePopupClosesOnlyOnceOkShows()
        {
            // Day 2 was claimed yesterday, so day 3 is due.
            Host.Game game = Ui.Start(Ui.Prefs(Ui.Claimed(1, 1, 2)));
            // Day 3's border marks it as the day due.
            Assert.Equal("UI_Daily_BianKuang", Ui.SpriteOf("Day3/Border"));
            Ui.Tap(game, "DailyRoot/CloseButton");
            // Close does nothing before a claim, so the popup stays open.
            Assert.NotNull(Host.Game.Find("ReceiveButton"));
            Ui.Tap(game, "DailyRoot/VideoButton");
            // The video claim pays 15 gems, three times the day's reward.
            Assert.Equal(15, GameData.Instance.getCoinNum());
            Assert.Equal(3, GameData.Instance.GetLoginNum());
            Ui.Tap(game, "DailyRoot/CloseButton");
            // After the claim, Close shuts the popup.
            Assert.Null(Host.Game.Find("DailyRoot"));
            Assert.Null(UnityEngine.Debug.LastException);
        }
    }

    /// <summary>Small helpers for the store and progress tests.</summary>
    static class Ui
    {
        /// <summary>The prefs file (one for all, tests run one at a time), holding the given
        /// `kind TAB key TAB value` lines.</summary>
        public static string Prefs(params object[] lines)
        {
            // A single fixed file, rewritten on each call.
            string file = Path.Combine(Path.GetTempPath(), "GameTests-store-prefs.txt");
            using (StreamWriter w = new StreamWriter(file))
                foreach (object l in lines)
                    foreach (string s in l as string[] ?? new[] { (string)l })
                        w.WriteLine(s);
            return file;
        }

        /// <summary>The daily state: `count` (0-based) claimed `daysAgo` days ago, `login` days taken.</summary>
        public static string[] Claimed(int daysAgo, int count, int login)
        {
            // Whole seconds, the same units BonusTime is stored in.
            long now = DateTime.Now.ToUniversalTime().Ticks / 10000000;
            return new[] { "i\tBonusCount\t" + count, "s\tBonusTime\t" + (now - daysAgo * 86400L), "i\tlogin_num\t" + login };
        }

        public static Host.Game Start(string file)
        {
            Host.Game game = Host.Game.Start(file, 1);
            game.Wait(5);
            return game;
        }

        public static void Tap(Host.Game game, string name, float wait = 1)
        {
            // The failure message names the object that had no active match.
            Assert.True(game.Tap(name), "no active " + name);
            game.Wait(wait);
        }

        public static string Text(string path)
        {
            // Finds an object by path and reads its label text.
            return Host.Game.Find(path).GetComponent<UILabel>().text;
        }

        public static string SpriteOf(string path)
        {
            return Host.Game.Find(path).GetComponent<UISprite>().spriteName;
        }
    }
}
