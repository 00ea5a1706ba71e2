using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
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
            File.WriteAllText(prefs, "i\tcoin_num\t123\ni\tlevel_num\t4\n");
            Host.Game game = Host.Game.Start(prefs, 1);
            game.Wait(5);

            UIManager ui = GameManager.Instance.uiManager;
            Assert.Same(ui.homeRoot, ScreenManager.Instance.current);
            Assert.False(ui.loadingRoot.gameObject.activeSelf);
            string screen = game.Screen();
            Assert.Contains("CoinLabel \"123\"", screen);
            Assert.Contains("LevelLabel \"关卡  5\"", screen);
            // No reward taken yet: the daily popup opens by itself.
            Assert.True(ui.dailyRoot.gameObject.activeSelf);
            Assert.Null(UnityEngine.Debug.LastException);
            File.Delete(prefs);
        }

        [Fact]
        public void LevelRunScoresMatchingGatesAndItsEndCompletesTheLevel()
        {
            Host.Game game = Host.Game.Start(null, 1);
            game.Wait(5);
            game.Tap("PlayButton");
            GameManager gm = GameManager.Instance;
            GameStartRoot run = gm.uiManager.gameStartRoot;

            Steer(game, false, () => gm.getGameOver() || run.totalScoreLabel.text != "0");
            // The first score is a gate of the ball's shape: 1 for passing and 1 of streak.
            Assert.Equal("2", run.totalScoreLabel.text);

            Steer(game, false, () => gm.getGameOver());
            Assert.False(gm.getPlayer().getDie());
            Assert.Equal(2, gm.getRoadNum());
            game.Wait(2);
            LevelGameOverRoot result = gm.uiManager.levelGameOverRoot;
            Assert.Same(result, ScreenManager.Instance.current);
            Assert.True(result.completeSprite.gameObject.activeSelf);
            Assert.Equal(1, GameData.Instance.getLevelNum());
            Assert.Equal(1, PlayerPrefs.GetInt("level_num", 0));

            Assert.True(game.Tap("RestartButton"));
            game.Wait(0.5f);
            Assert.True(gm.getGameStart() && !gm.getGameOver());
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

            Steer(game, true, () => gm.getGameOver());
            Assert.True(player.getDie());
            double diedAt = follower.followResult.percent;
            game.Wait(2);
            LevelGameOverRoot result = gm.uiManager.levelGameOverRoot;
            Assert.Same(result, ScreenManager.Instance.current);
            // Level 1 has two roads; the shown percent is eased up by at most 5 points.
            int shown = int.Parse(result.percentLabel.text);
            Assert.InRange(shown, (int)(diedAt * 50), (int)(diedAt * 50) + 5);
            Assert.True(result.vedioButton.gameObject.activeSelf);

            Assert.True(game.Tap("LevelGameOverRoot/VideoButton"));
            game.Wait(0.6f);
            Assert.Same(gm.uiManager.gameStartRoot, ScreenManager.Instance.current);
            Assert.False(gm.getGameOver());
            Assert.True(player.getInvincible());
            Assert.Equal("3", gm.uiManager.gameStartRoot.invincibleLabel.text);
            Assert.Equal(1, gm.getRoadNum());
            Assert.InRange(follower.followResult.percent, diedAt, diedAt + 0.1);
            game.Wait(3);
            Assert.False(player.getInvincible());
            Assert.True(follower.followResult.percent > diedAt + 0.1 || gm.getRoadNum() > 1);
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
            Assert.Equal(0f, Time.timeScale);
            Assert.True(gm.getGamePause());
            Assert.True(gm.uiManager.gamePauseRoot.gameObject.activeSelf);
            Vector3 at = ball.position;
            game.Drag(216);
            game.Wait(1);
            Assert.Equal(at, ball.position);

            Assert.True(game.Tap("GamePauseRoot/CloseButton"));
            game.Wait(0.5f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(gm.getGamePause());
            Assert.True((ball.position - at).magnitude > 10);
            Assert.Null(UnityEngine.Debug.LastException);
        }

        /// <summary>
        /// Steers by what `world` shows: to the next gate row's gate of the ball's shape (with
        /// wrong, of another shape), a lane without a gate when none fits, or a door's opening;
        /// a shape gate on the way changes the shape counted on.
        /// </summary>
        internal static void Steer(Host.Game game, bool wrong, Func<bool> done)
        {
            for (int step = 0; step < 1000 && !done(); step++)
            {
                string world = game.World();
                Match ball = Regex.Match(world, @"ball (\w+)\s+x (-?[\d.]+)");
                string shape = ball.Groups[1].Value;
                float x = Number(ball.Groups[2].Value);
                float? target = null;
                foreach (Match m in Regex.Matches(world, @"^ +([\d.]+)  (.*)$", RegexOptions.Multiline))
                {
                    string what = m.Groups[2].Value;
                    if (Number(m.Groups[1].Value) < 0.8f)
                        continue;
                    if (what.StartsWith("shape gate "))
                        shape = what.Substring(11);
                    else if (what.StartsWith("door, opening at "))
                        target = Number(what.Substring(17));
                    else if (what.StartsWith("gates: ") && !what.Contains("eaten"))
                        target = GateLane(what.Substring(7).Split(", "), shape, wrong);
                    if (target.HasValue)
                        break;
                }
                if (target.HasValue && Math.Abs(target.Value - x) > 0.15f)
                    game.Drag((target.Value - x) * 120f);
                else
                    game.Wait(0.1f);
            }
        }

        static float? GateLane(string[] gates, string shape, bool wrong)
        {
            foreach (string gate in gates)
            {
                string[] parts = gate.Split(' ');
                if ((parts[1] == shape) != wrong)
                    return Number(parts[0]);
            }
            foreach (float lane in new[] { -1.8f, 0f, 1.8f })
                if (Array.TrueForAll(gates, g => Math.Abs(Number(g.Split(' ')[0]) - lane) > 1f))
                    return lane;
            return null;
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
