using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GameTests
{
    /// <summary>
    /// Plays as a user would: reads the host's `world` and drags toward the lane to take.
    /// </summary>
    static class Steering
    {
        /// <summary>
        /// Steers by `world` until done (or the seconds pass): to the next row's gate of the ball's
        /// shape (a special one first), else a lane without a gate; to a door's opening; in
        /// SPEEDUP to a speed pad. A shape gate on the way changes the shape counted on; REVERSE
        /// drags the other way. With wrong, to the next gate of another shape.
        /// </summary>
        public static void Play(Host.Game game, Func<bool> done, float seconds, bool wrong = false)
        {
            GameMode mode = GameManager.Instance.getGameMode();
            for (int frames = 0; frames < seconds * 60 && !done();)
            {
                string world = game.World();
                Match ball = Regex.Match(world, @"ball (\w+)\s+x (-?[\d.]+)");
                string shape = ball.Groups[1].Value;
                float x = Num(ball.Groups[2].Value);
                float? target = null;
                foreach (Match m in Regex.Matches(world, @"^ +([\d.]+)  (.*)$", RegexOptions.Multiline))
                {
                    float d = Num(m.Groups[1].Value);
                    string what = m.Groups[2].Value;
                    if (what.StartsWith("shape gate ") && d < 4)
                        break;
                    if (what.StartsWith("shape gate "))
                        shape = what.Substring(11);
                    else if (d < 1.6f)
                        continue;
                    else if (what.StartsWith("door, opening at "))
                        target = Num(what.Substring(17));
                    else if (what.StartsWith("speed pad at ") && mode == GameMode.SPEEDUP)
                        target = Math.Sign(Num(what.Substring(13))) * 1.8f;
                    else if (what.StartsWith("gates: "))
                        target = wrong ? WrongLane(what.Substring(7).Split(", "), shape) : Lane(what.Substring(7).Split(", "), shape, x);
                    if (target.HasValue)
                        break;
                }
                if (target.HasValue && Math.Abs(target.Value - x) > 0.05f)
                {
                    game.Drag((target.Value - x) * (mode == GameMode.REVERSE ? -120f : 120f));
                    frames += 8;
                }
                else
                {
                    game.Wait(2 / 60f);
                    frames += 2;
                }
            }
        }

        static float? Lane(string[] gates, string shape, float x)
        {
            float? best = null;
            float bestScore = float.MinValue;
            foreach (float lane in new[] { -1.8f, 0f, 1.8f })
            {
                float score = -Math.Abs(lane - x);
                bool safe = true;
                foreach (string gate in gates)
                {
                    string[] parts = gate.Split(' ');
                    if (gate.Contains("eaten") || Math.Abs(Num(parts[0]) - lane) > 1.3f)
                        continue;
                    safe &= parts[1] == shape;
                    score += gate.Contains("special") ? 30 : 10;
                }
                if (safe && score > bestScore)
                {
                    bestScore = score;
                    best = lane;
                }
            }
            return best;
        }

        static float? WrongLane(string[] gates, string shape)
        {
            foreach (string gate in gates)
            {
                string[] parts = gate.Split(' ');
                if (!gate.Contains("eaten") && parts[1] != shape)
                    return Num(parts[0]);
            }
            return null;
        }

        static float Num(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
