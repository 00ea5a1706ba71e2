/*
 * Each test drives the game through Host.Game: it taps objects by name or path, lets simulated
 * time pass or steers, and then checks the current screen, labels, GameManager state and the
 * PlayerPrefs keys that a win saves. The Start helper walks from home to a challenge card and
 * through its confirm and ready screens, so a test receives a run already under way;
 * GameManager.Instance is read only after that, from the game just started. WaitFor advances
 * 1/60-second frames until a condition holds or a limit in seconds runs out, and Steering.Play is
 * given a condition and a limit in the same way. Every test ends by asserting that no exception
 * was logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// Jobs 5 and 6 of DESIGN.md through the host's scenes: the challenge menu, its confirm and
    /// ready screens, and the eight modes' rules, each played from its card.
    /// </summary>
    public class ChallengeTests
    {
        [Fact]
        public void ChallengeFromItsCardRunsUnderItsRulesAndAWinSavesTheStar()
        {
            // The prefs file holds tab-separated lines of a letter, a key and a value. Here it
            // puts challenge 2 at level 5 and has no other key, so the other cards read their
            // defaults.
            string prefs = Path.GetTempFileName();
            File.WriteAllText(prefs, "i\tChallenge_2_Level\t5\n");
            Host.Game game = Host.Game.Start(prefs, 1);
            // Five simulated seconds pass before the first tap, the same wait the Start helper
            // uses.
            game.Wait(5);
            UIManager ui = GameManager.Instance.uiManager;
            ChallengesRoot menu = ui.challengesRoot;
            // Each Tap in this test is asserted true, so a button that cannot be tapped fails the
            // test at that step rather than at a later check.
            Assert.True(game.Tap("ChallengeButton"));
            game.Wait(1);
            Assert.Same(menu, ScreenManager.Instance.current);
            // Stars from the saved levels: REVERSE has all five, CHANGE none.
            Assert.Equal("UI_Challenges_Xing02", Star(menu, 2, 5).spriteName);
            // Cards and stars are counted from 1. Card 6 has no saved level, so even its first
            // star shows the unlit sprite.
            Assert.Equal("UI_Challenges_Xing01", Star(menu, 6, 1).spriteName);
            // Past the last level the goal stays the fifth one.
            Assert.True(game.Tap("Challenge2"));
            Assert.Equal("获得 400 分\n-反向操作", menu.confirmContentLabel.text);
            Assert.True(game.Tap("ConfirmPanel/CloseButton"));
            // Closing the confirm panel and then going back must return to the home screen with
            // the panel hidden, so that reopening the menu starts from a closed panel.
            Assert.True(game.Tap("BackButton"));
            game.Wait(1);
            Assert.False(menu.confirmPanel.gameObject.activeSelf);
            Assert.Same(ui.homeRoot, ScreenManager.Instance.current);
            Assert.True(game.Tap("ChallengeButton"));
            game.Wait(1);

            Assert.True(game.Tap("Challenge6"));
            Assert.True(menu.confirmPanel.gameObject.activeSelf);
            // Card 6 has no saved level, so its confirm text is the level-0 goal of 15.
            Assert.Equal("改变颜色 15 次", menu.confirmContentLabel.text);
            Assert.True(game.Tap("ConfirmButton"));
            game.Wait(1);
            GameManager gm = GameManager.Instance;
            // Confirming sets the ready screen's text and the TRANSFORM mode but does not start
            // the run; the tap on ReadyRoot below does that.
            Assert.Same(ui.readyRoot, ScreenManager.Instance.current);
            Assert.Equal("改变颜色 15 次", ui.readyRoot.contentLabel.text);
            Assert.Equal(GameMode.TRANSFORM, gm.getGameMode());
            Assert.False(gm.getGameStart());

            Assert.True(game.Tap("ReadyRoot"));
            Assert.Same(ui.gameStartRoot, ScreenManager.Instance.current);
            // The run's counter starts at 0 against the goal of 15.
            Assert.Equal("0/15", ui.gameStartRoot.challengeLabel1.text);
            // The centre lane of CHANGE's roads passes every shape gate: 15 of them win.
            WaitFor(game, () => ScreenManager.Instance.current == ui.gameOverRoot, 20);
            Assert.False(gm.getPlayer().getDie());
            // A win shows the next-level text on the restart label, hides the video button that a
            // loss shows, and raises Challenge_6_Level from 0 to 1.
            Assert.Equal("-下一关-", ui.gameOverRoot.restartLabel.text);
            Assert.False(ui.gameOverRoot.vedioButton.gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("Challenge_6_Level", 0));

            // Back in the menu the new star is revealed, and the card offers the next level.
            Assert.True(game.Tap("HomeButton"));
            game.Wait(0.5f);
            Assert.True(game.Tap("ChallengeButton"));
            game.Wait(2);
            // A revealed star is checked by its first child being active, not by the sprite name
            // checked earlier.
            Assert.True(Star(menu, 6, 1).transform.GetChild(0).gameObject.activeSelf);
            Assert.True(game.Tap("Challenge6"));
            // At level 1 the same card asks for 20, five more than at level 0.
            Assert.Equal("改变颜色 20 次", menu.confirmContentLabel.text);
            Assert.True(game.Tap("ConfirmButton"));
            // Confirming alone already sets the mode level and the run's counter to the new goal,
            // before any tap on the ready screen.
            Assert.Equal(1, gm.getModeLevel());
            Assert.Equal("0/20", ui.gameStartRoot.challengeLabel1.text);
            Assert.Null(UnityEngine.Debug.LastException);
            File.Delete(prefs);
        }

        [Fact]
        public void CollectCountsOnlyTheEatsMadeAsACircle()
        {
            Host.Game game = Start(1);
            GameManager gm = GameManager.Instance;
            UILabel label = gm.uiManager.gameStartRoot.challengeLabel1;
            Player player = gm.getPlayer();

            // The first road eats rectangles before its shape gate makes the ball a circle.
            Steering.Play(game, () => player.getShape() == Shape.CIRCLE, 10);
            Assert.True(Score(gm) >= 4);
            Assert.Equal("0/10", label.text);
            // The next eat, made as a circle, moves the counter to 1/10.
            Steering.Play(game, () => label.text != "0/10", 10);
            Assert.Equal("1/10", label.text);
            Assert.Equal(Shape.CIRCLE, player.getShape());

            // The run gets up to 60 seconds for the ten circle eats; a win saves Challenge_1_Level
            // as 1.
            Steering.Play(game, () => ScreenManager.Instance.current == gm.uiManager.gameOverRoot, 60);
            Assert.False(player.getDie());
            Assert.Equal(1, PlayerPrefs.GetInt("Challenge_1_Level", 0));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void ReverseSteersTheOtherWayAndCountsTheScore()
        {
            Host.Game game = Start(2);
            GameManager gm = GameManager.Instance;
            // A drag of 216 puts the follower's offset at -1.8, and a drag of -432 then moves it
            // to +1.8. Each 120 units of drag therefore shift the ball 1 unit the opposite way:
            // 216 / 120 = 1.8, and 432 / 120 = 3.6 = 1.8 + 1.8. The last argument, 2, compares to
            // two decimal places.
            game.Drag(216);
            Assert.Equal(-1.8f, gm.getPlayer().getFollower().offset.x, 2);
            game.Drag(-432);
            Assert.Equal(1.8f, gm.getPlayer().getFollower().offset.x, 2);

            Steering.Play(game, () => Score(gm) >= 10, 10);
            Assert.False(gm.getGameOver());
            // In this mode every point counts, so the counter is the score itself against a goal
            // of 50.
            Assert.Equal(Score(gm) + "/50", gm.uiManager.gameStartRoot.challengeLabel1.text);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void ComboNeedsItsScoreInTimeOrTheTimeOutKills()
        {
            Host.Game game = Start(3);
            GameManager gm = GameManager.Instance;
            GameStartRoot run = gm.uiManager.gameStartRoot;
            // Unsteered the ball eats the plain centre rectangles: 2 points each, not 300 in 30 s.
            game.Wait(10);
            // After 10 of the 30 seconds the timer shows 00:20, and the counter is the score
            // against 300. At 2 points an eat, the score lies between 40 and 80.
            Assert.Equal("00:20", run.challengeLabel2.text);
            Assert.Equal(Score(gm) + "/300", run.challengeLabel1.text);
            Assert.InRange(Score(gm), 40, 80);

            // Another 21.5 seconds makes 31.5 in all, past the 30-second limit, so the time-out
            // has killed the ball.
            game.Wait(21.5f);
            Assert.True(gm.getPlayer().getDie());
            GameOverRoot result = gm.uiManager.gameOverRoot;
            Assert.Same(result, ScreenManager.Instance.current);
            // A loss shows the share of the goal reached, truncated: a score of 60 gives (int)(60
            // / 300 * 100) = 20%.
            Assert.Equal((int)((float)Score(gm) / 300 * 100) + "%", result.totalScoreLabel.text);
            Assert.True(result.vedioButton.gameObject.activeSelf);
            // A loss also shows the video button and leaves Challenge_3_Level at its default of 0.
            Assert.Equal(0, PlayerPrefs.GetInt("Challenge_3_Level", 0));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void DodgeIsWonBySurvivingItsTimeAndTheResultStartsTheNextLevel()
        {
            Host.Game game = Start(4);
            GameManager gm = GameManager.Instance;
            UIManager ui = gm.uiManager;
            // Time.time is read before the run so the win can be timed; it must come between 30
            // and 31 seconds, the time to survive at level 0.
            float start = Time.time;
            Steering.Play(game, () => ScreenManager.Instance.current == ui.gameOverRoot, 40);
            Assert.InRange(Time.time - start, 30f, 31f);
            Assert.False(gm.getPlayer().getDie());
            Assert.Equal("-下一关-", ui.gameOverRoot.restartLabel.text);
            Assert.Equal(1, PlayerPrefs.GetInt("Challenge_4_Level", 0));

            // After a win the restart button starts the next level at once, with no ready screen.
            // Level 1 asks the ball to survive 35 seconds, shown as 00:35 on challengeLabel1.
            Assert.True(game.Tap("RestartButton"));
            Assert.True(gm.getGameStart() && !gm.getGameOver());
            Assert.Same(ui.gameStartRoot, ScreenManager.Instance.current);
            Assert.Equal(1, gm.getModeLevel());
            Assert.Equal("00:35", ui.gameStartRoot.challengeLabel1.text);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void FasterRaisesTheSpeedAlongEachRoad()
        {
            // The step at each new road and the cap: RuleTests.FasterGainsSpeedEachRoadUpToItsCap.
            Host.Game game = Start(5);
            GameManager gm = GameManager.Instance;
            var follower = gm.getPlayer().getFollower();
            // The follower starts at a speed of 60. Steering until followResult.percent passes 0.5
            // must raise it to between 64 and 66 within the first road.
            Assert.Equal(60f, follower.followSpeed);
            Steering.Play(game, () => follower.followResult.percent > 0.5, 5);
            Assert.InRange(follower.followSpeed, 64f, 66f);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void ChangeCountsEachColourChange()
        {
            Host.Game game = Start(6);
            GameManager gm = GameManager.Instance;
            Player player = gm.getPlayer();
            Shape shape = player.getShape();
            int changes = 0;
            // 150 frames of 1/60 second make 2.5 seconds. A change is counted when a frame's shape
            // differs from the previous frame's, and the counter must match that count exactly
            // against the goal of 15.
            for (int frame = 0; frame < 150; frame++)
            {
                game.Wait(1 / 60f);
                if (player.getShape() != shape)
                    changes++;
                shape = player.getShape();
            }
            Assert.True(changes >= 5);
            Assert.Equal(changes + "/15", gm.uiManager.gameStartRoot.challengeLabel1.text);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void SpeedUpCountsRoadsAgainstTheClockAndItsPadsBeatIt()
        {
            Host.Game game = Start(7);
            GameManager gm = GameManager.Instance;
            UIManager ui = gm.uiManager;
            GameStartRoot run = ui.gameStartRoot;
            // Unsteered the ball misses the side lanes' pads: the second road is not done in 32 s.
            WaitFor(game, () => gm.getRoadNum() == 2, 20);
            // When the second road begins, one of the two roads is done and the clock, counting
            // down, shows 00:15.
            Assert.Equal("1/2", run.challengeLabel1.text);
            Assert.Equal("00:15", run.challengeLabel2.text);
            WaitFor(game, () => gm.getGameOver(), 20);
            // The run is over when the clock reaches 00:00. After 1.5 seconds the result shows 1
            // of 2 roads as 50%, with the video button of a loss.
            Assert.Equal("00:00", run.challengeLabel2.text);
            game.Wait(1.5f);
            Assert.Equal("50%", ui.gameOverRoot.totalScoreLabel.text);
            Assert.True(ui.gameOverRoot.vedioButton.gameObject.activeSelf);

            // The same level again, taking the pads.
            game.Wait(3);
            Assert.True(game.Tap("RestartButton"));
            // The steered replay must end in a win in under 30 seconds, which saves
            // Challenge_7_Level as 1.
            float start = Time.time;
            Steering.Play(game, () => ScreenManager.Instance.current == ui.gameOverRoot, 40);
            Assert.True(Time.time - start < 30f);
            Assert.False(gm.getPlayer().getDie());
            Assert.Equal(1, PlayerPrefs.GetInt("Challenge_7_Level", 0));
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void RandomChangesTheShapeAfterEachEat()
        {
            Host.Game game = Start(8);
            GameManager gm = GameManager.Instance;
            Player player = gm.getPlayer();
            List<Shape> after = new List<Shape>();
            int score = 0;
            // The condition runs each frame. When the score has changed since the last frame, the
            // shape at that moment is recorded, and play stops once the second road begins, within
            // at most 5 seconds.
            Steering.Play(game, () =>
            {
                if (Score(gm) != score)
                    after.Add(player.getShape());
                score = Score(gm);
                return gm.getRoadNum() == 2;
            }, 5);
            // The ball turns into three shapes in a shuffled order, round and round.
            Assert.True(after.Count >= 6);
            // The first three shapes recorded must all differ, and the next three must repeat them
            // in the same order.
            Assert.Equal(3, new HashSet<Shape>(after.GetRange(0, 3)).Count);
            Assert.Equal(after.GetRange(0, 3), after.GetRange(3, 3));
            // Every eat counts in this mode, so the counter is the score against a goal of 30.
            Assert.Equal(score + "/30", gm.uiManager.gameStartRoot.challengeLabel1.text);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        // ---- helpers -------------------------------------------------------------------------

        /// <summary>Opens card N from home, confirms it and taps the ready screen.</summary>
        static Host.Game Start(int card)
        {
            // Unlike the first test, no prefs file is given here and the taps are not asserted, so
            // a missing button shows up only in the test's later checks.
            Host.Game game = Host.Game.Start(null, 1);
            game.Wait(5);
            game.Tap("ChallengeButton");
            game.Wait(1);
            game.Tap("Challenge" + card);
            game.Tap("ConfirmButton");
            game.Wait(0.5f);
            // The tap on the ready screen starts the run; a test that checks the ready screen
            // itself does these steps by hand instead.
            game.Tap("ReadyRoot");
            return game;
        }

        static UISprite Star(ChallengesRoot menu, int card, int star)
        {
            // Card and star are counted from 1: Star(menu, 6, 1) is the first child of
            // starGroups[5].
            return menu.starGroups[card - 1].transform.GetChild(star - 1).GetComponent<UISprite>();
        }

        static int Score(GameManager gm)
        {
            // total_score is private, so it is read by reflection, and the cast assumes the field
            // holds an int.
            return (int)Host.Printer.PrivateField(gm, "total_score");
        }

        static void WaitFor(Host.Game game, Func<bool> done, float seconds)
        {
            // A limit of 20 seconds allows up to 1200 frames of 1/60 second. The loop ends early
            // once done returns true and never fails on its own, so each caller asserts the
            // outcome afterwards.
            for (int frame = 0; frame < seconds * 60 && !done(); frame++)
                game.Wait(1 / 60f);
        }
    }
}
