/*
 * Plays whole sessions through the host: start-up from stored coins and level, a level steered to
 * completion, a death followed by a video revive, and pause. Each test starts the host game, waits
 * out loading and taps UI objects by name. It then checks which screen ScreenManager holds, label
 * text, PlayerPrefs and that no exception was logged. Steering.Play drives the ball by reading the
 * host's world description, and its wrong flag sends the ball into a gate of another shape.
 */
using System;
using System.IO;
using Dreamteck.Splines;
using UnityEngine;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// Jobs 1-4 of DESIGN.md through the host's scene builders: start-up, a level run, death and
    /// revive, pause.
    /// </summary>
    public class RunTests
    {
        [Fact]
        public void StartUpReachesHomeWithTheStoredCoinsAndLevel()
        {
            string prefs = Path.GetTempFileName();
            // Lines of kind, key and value separated by tabs, each value an int.
            File.WriteAllText(prefs, "i\tcoin_num\t123\ni\tlevel_num\t4\n");
            Host.Game game = Host.Game.Start(prefs, 1);
            // Five seconds carry loading through to the home screen.
            game.Wait(5);

            UIManager ui = GameManager.Instance.uiManager;
            Assert.Same(ui.homeRoot, ScreenManager.Instance.current);
            Assert.False(ui.loadingRoot.gameObject.activeSelf);
            string screen = game.Screen();
            Assert.Contains("CoinLabel \"123\"", screen);
            // The label shows level_num + 1, so a stored 4 reads as level 5.
            Assert.Contains("LevelLabel \"关卡  5\"", screen);
            // No reward taken yet: the daily popup opens by itself.
            Assert.True(ui.dailyRoot.gameObject.activeSelf);
            // LastException stays null only if no exception was logged during the run.
            Assert.Null(UnityEngine.Debug.LastException);
            File.Delete(prefs);
        }

        [Fact]
        public void LevelRunScoresMatchingGatesAndItsEndCompletesTheLevel()
        {
            // A null prefs file starts from empty saved data.
            Host.Game game = Host.Game.Start(null, 1);
            game.Wait(5);
            game.Tap("PlayButton");
            GameManager gm = GameManager.Instance;
            GameStartRoot run = gm.uiManager.gameStartRoot;

            // Steer for up to 30 s, until the first score or a death.
            Steering.Play(game, () => gm.getGameOver() || run.totalScoreLabel.text != "0", 30);
            // The first score is a gate of the ball's shape: 1 for passing and 1 of streak.
            Assert.Equal("2", run.totalScoreLabel.text);

            // Keep steering until the level ends.
            Steering.Play(game, () => gm.getGameOver(), 60);
            Assert.False(gm.getPlayer().getDie());
            // Level 1 has two roads, and the run ends on the second.
            Assert.Equal(2, gm.getRoadNum());
            game.Wait(2);
            LevelGameOverRoot result = gm.uiManager.levelGameOverRoot;
            Assert.Same(result, ScreenManager.Instance.current);
            Assert.True(result.completeSprite.gameObject.activeSelf);
            // Completing the level raises level_num from 0 to 1 and saves it.
            Assert.Equal(1, GameData.Instance.getLevelNum());
            Assert.Equal(1, PlayerPrefs.GetInt("level_num", 0));

            Assert.True(game.Tap("RestartButton"));
            game.Wait(0.5f);
            Assert.True(gm.getGameStart() && !gm.getGameOver());
            // After the restart, the run is on the next level.
            Assert.Equal("2", run.curLevelLabel.text);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void WrongGateKillsAndTheVideoRevivesWhereTheBallDied()
        {
            Host.Game game = Host.Game.Start(null, 1);
            game.Wait(5);
            game.Tap("PlayButton");
            GameManager gm = GameManager.Instance;
            Player player = gm.getPlayer();
            SplineFollower follower = player.getFollower();

            // With wrong set, the ball is steered into a gate of another shape.
            Steering.Play(game, () => gm.getGameOver(), 30, true);
            Assert.True(player.getDie());
            // The position along the current road at the moment of death.
            double diedAt = follower.followResult.percent;
            game.Wait(2);
            LevelGameOverRoot result = gm.uiManager.levelGameOverRoot;
            Assert.Same(result, ScreenManager.Instance.current);
            // Level 1 has two roads; the shown percent is eased up by at most 5 points.
            int shown = int.Parse(result.percentLabel.text);
            // For example, a death at 0.4 of road 1 gives 20, so the label may read 20 to 25.
            Assert.InRange(shown, (int)(diedAt * 50), (int)(diedAt * 50) + 5);
            Assert.True(result.vedioButton.gameObject.activeSelf);

            // The video revive on the level result screen.
            Assert.True(game.Tap("LevelGameOverRoot/VideoButton"));
            game.Wait(0.6f);
            Assert.Same(gm.uiManager.gameStartRoot, ScreenManager.Instance.current);
            Assert.False(gm.getGameOver());
            Assert.True(player.getInvincible());
            // Invincibility starts at 3 on its label.
            Assert.Equal("3", gm.uiManager.gameStartRoot.invincibleLabel.text);
            Assert.Equal(1, gm.getRoadNum());
            // The ball resumes within 0.1 of the point where it died.
            Assert.InRange(follower.followResult.percent, diedAt, diedAt + 0.1);
            game.Wait(3);
            // Three seconds later the invincibility is over.
            Assert.False(player.getInvincible());
            // The guide line's blink ends fully drawn.
            Assert.Equal(1f, gm.guideLine.GetComponent<MeshRenderer>().material.GetFloat("_Alpha"));
            // The ball has moved on, either along the road or onto the next one.
            Assert.True(follower.followResult.percent > diedAt + 0.1 || gm.getRoadNum() > 1);

            // The run's one revive is used: a second death offers restart only.
            Steering.Play(game, () => gm.getGameOver(), 30, true);
            game.Wait(2);
            Assert.Same(result, ScreenManager.Instance.current);
            // The video button is gone, so the run's revive is spent.
            Assert.False(result.vedioButton.gameObject.activeSelf);
            Assert.True(result.restartButton.gameObject.activeSelf);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        [Fact]
        public void PauseFreezesTheGameAndClosingResumesIt()
        {
            Host.Game game = Host.Game.Start(null, 1);
            game.Wait(5);
            game.Tap("PlayButton");
            game.Wait(0.5f);
            GameManager gm = GameManager.Instance;
            Transform ball = gm.getPlayer().transform;

            Assert.True(game.Tap("PauseButton"));
            // Pausing stops game time.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(gm.getGamePause());
            Assert.True(gm.uiManager.gamePauseRoot.gameObject.activeSelf);
            Vector3 at = ball.position;
            // A drag while paused must not move the ball.
            game.Drag(216);
            game.Wait(1);
            Assert.Equal(at, ball.position);

            Assert.True(game.Tap("GamePauseRoot/CloseButton"));
            game.Wait(0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(gm.getGamePause());
            // Once closed, the ball moves more than 10 units within half a second.
            Assert.True((ball.position - at).magnitude > 10);
            Assert.Null(UnityEngine.Debug.LastException);
        }
    }
}
