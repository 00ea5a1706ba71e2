// Stand-in for the Unity player (host): prints the UI (`screen`) and the 3D view (`world`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Dreamteck.Splines;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Text views of the running game: `screen` (the UI under "UI Root") and `world` (the ball and
    /// what lies ahead of it on its road).
    /// </summary>
    public static class Printer
    {
        /// <summary>
        /// Screen compares scene-root names exactly against this string, so other roots are
        /// skipped.
        /// </summary>
        public const string UIRootName = "UI Root";
        /// <summary>
        /// This only limits the printed lines; Obstacles returns every obstacle it finds.
        /// </summary>
        const int MaxAhead = 8;

        // ---- screen ----------------------------------------------------------------------------

        /// <summary>
        /// The active objects under every active "UI Root", two spaces a level: name, then the
        /// label's text in quotes, sprite=NAME, bar=VALUE and [tap] for tappable objects. Objects
        /// with nothing to show and no shown descendants are left out.
        /// </summary>
        public static string Screen()
        {
            // Each active root named UI Root adds its lines in scene order. Several such roots
            // follow one another with no separator.
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Engine.SceneRoots())
            {
                if (root == null || !root.activeSelf || root.name != UIRootName)
                    continue;
                List<string> lines = new List<string>();
                ScreenLines(root.transform, 0, lines);
                foreach (string l in lines)
                    sb.Append(l).Append('\n');
            }
            // A matching root always prints at least its own line, so "(no UI)" means no active UI
            // Root was found.
            if (sb.Length == 0)
                return "(no UI)";
            return sb.ToString().TrimEnd('\n');
        }

        static void ScreenLines(Transform t, int depth, List<string> lines)
        {
            // The slot is reserved before the children are visited. The parent's line is then
            // inserted there, so it comes before its children even though it is decided after
            // them.
            int at = lines.Count;
            string own = Describe(t.gameObject);
            int before = lines.Count;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeSelf)
                    ScreenLines(child, depth + 1, lines);
            }
            // A child adds lines only when it or one of its descendants shows something.
            bool hasShownChildren = lines.Count > before;
            // Depth 0 is always kept, so the UI Root line appears even when nothing under it
            // shows. Indentation is two spaces a level, so depth 2 gets four spaces.
            if (own.Length > 0 || hasShownChildren || depth == 0)
                lines.Insert(at, new string(' ', depth * 2) + t.name + own);
        }

        /// <summary>What one UI object shows, each part led by a space; "" for nothing.</summary>
        public static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            UILabel label = go.GetComponent<UILabel>();
            // A disabled label, or one with empty or null text, is left out. The same holds for
            // the sprite below.
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
                sb.Append(" \"").Append(OneLine(label.text)).Append('"');
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
                sb.Append(" sprite=").Append(sprite.spriteName);
            UIProgressBar bar = go.GetComponent<UIProgressBar>();
            // The bar is printed even when the component is disabled, rounded to two decimals, so
            // 0.456 shows as 0.46.
            if (bar != null)
                sb.Append(" bar=").Append(bar.value.ToString("0.00", CultureInfo.InvariantCulture));
            if (NGUIHost.IsTappable(go))
                sb.Append(" [tap]");
            return sb.ToString();
        }

        static string OneLine(string s)
        {
            // Carriage returns are dropped and line feeds become a literal backslash-n, so a
            // multi-line label still takes one output line.
            return s.Replace("\r", "").Replace("\n", "\\n");
        }

        // ---- world -----------------------------------------------------------------------------

        /// <summary>
        /// The ball (shape, sideways offset, follow speed, road number and percent, invincible),
        /// the game state, and the next obstacles ahead on the ball's road.
        /// </summary>
        public static string World()
        {
            // The instance is null until the game scene exists, and the method stops there.
            GameManager gm = MonoSingleton<GameManager>.Instance;
            if (gm == null)
                return "(no game scene yet)";
            Player player = gm.getPlayer();
            if (player == null)
                return "(no player yet)";
            SplineFollower follower = player.GetComponent<SplineFollower>();
            StringBuilder sb = new StringBuilder();

            // The checks run in priority order: a game that is over is reported as over even if it
            // is also paused.
            string state = gm.getGameOver() ? "over" : gm.getGamePause() ? "paused" : gm.getGameStart() ? "running" : "waiting";
            sb.Append("mode ").Append(gm.getGameMode());
            // Endless mode reads its level from GameData and the other modes from the manager.
            // Both add 1 before printing.
            if (gm.getGameMode() == GameMode.ENDLESS)
                sb.Append("  level ").Append(GameData.Instance.getLevelNum() + 1);
            else
                sb.Append("  level ").Append(gm.getModeLevel() + 1);
            // The score is read by reflection. If the field is not found, the score is simply left
            // off the line.
            object score = PrivateField(gm, "total_score");
            if (score != null)
                sb.Append("  score ").Append(score);
            sb.Append("  game ").Append(state);
            sb.Append('\n');

            // The road is the follower's own spline when it has one, otherwise the manager's
            // current spline.
            SplineComputer road = follower != null && follower.computer != null ? follower.computer : gm.getCurComputer();
            bool onRoad = road != null && road.gameObject.activeInHierarchy;
            double percent = follower != null ? follower.followResult.percent : 0;
            // Off the follower (before the start, flying between roads, stopped), where the ball
            // is counts, not the follower's last sample.
            double before = 0;
            if (onRoad && follower != null && !follower.follow)
            {
                // before is the ball's distance to the road start, measured along the start
                // direction; it is positive while the ball is still behind the start.
                SplineSample start = road.Evaluate(0.0);
                before = Vector3.Dot(start.position - player.transform.position, start.direction);
                // For example, a ball 3 units short of the start keeps before at 3 and percent at
                // 0. It then prints "flying, 3.0 to the road's start", and 3 is added to every
                // distance ahead. Within 0.5 units, the ball is projected onto the road instead.
                if (before > 0.5)
                    percent = 0;
                else
                {
                    before = 0;
                    percent = new SplineProjector(road).Percent(player.transform.position);
                }
            }

            sb.Append("ball ").Append(player.getShape());
            sb.Append("  x ").Append(F(follower != null ? follower.offset.x : 0f));
            sb.Append("  speed ").Append(F1(follower != null ? follower.followSpeed : 0f));
            sb.Append("  road ").Append(gm.getRoadNum());
            if (road != null)
                sb.Append(" (").Append(RoadName(road)).Append(')');
            // The 1e-6 stops float error from losing a percent: 0.29999999 gives 29.999999, plus
            // 1e-6 gives 30.0000, which floors to 30 rather than 29.
            sb.Append(' ').Append(((int)Math.Floor(percent * 100 + 1e-6)).ToString(CultureInfo.InvariantCulture)).Append('%');
            sb.Append("  invincible ").Append(player.getInvincible() ? "yes" : "no");
            if (before > 0)
                sb.Append("  flying, ").Append(F1((float)before)).Append(" to the road's start");

            // Off the road only the two status lines are returned, with no list of obstacles.
            if (!onRoad)
                return sb.ToString();

            List<Ahead> ahead = Obstacles(road, percent);
            foreach (Ahead a in ahead)
                a.distance += before;
            sb.Append('\n');
            if (ahead.Count == 0)
            {
                sb.Append("ahead: nothing");
            }
            else
            {
                sb.Append("ahead:");
                for (int i = 0; i < ahead.Count && i < MaxAhead; i++)
                    sb.Append('\n').Append(ahead[i].distance.ToString("0.0", CultureInfo.InvariantCulture).PadLeft(7))
                      .Append("  ").Append(ahead[i].what);
            }
            return sb.ToString();
        }

        /// <summary>
        /// kind drives the merging of diamond runs. x is set only for markers and compares lanes,
        /// and count grows as diamonds merge.
        /// </summary>
        class Ahead
        {
            public double distance;
            public string what;
            public string kind;
            public float x;
            public int count = 1;
        }

        static List<Ahead> Obstacles(SplineComputer road, double percent)
        {
            List<Ahead> list = new List<Ahead>();
            // Without a Road component, points are placed by projection alone and no pads,
            // diamonds or road end are listed.
            Road r = road.GetComponent<Road>();
            // Distance is the difference in percent times the road length: on a 200-unit road, a
            // point at 0.50 seen from 0.45 is 10.0 ahead.
            double length = road.CalculateLength();
            SplineProjector projector = new SplineProjector(road);

            // Points at the road's percents: gate rows, shape gates and doors.
            int pointIndex = 0;
            for (int i = 0; i < road.transform.childCount; i++)
            {
                Transform point = road.transform.GetChild(i);
                // Only children whose names contain "Point(Clone)" count. pointIndex counts just
                // these, in child order, to match them with percentList by index.
                if (!point.name.Contains("Point(Clone)"))
                    continue;
                // Points beyond percentList's length fall back to projecting their position.
                double p = r != null && pointIndex < r.percentList.Count ? r.percentList[pointIndex] : projector.Percent(point.position);
                // The index advances before the skip test, so a point that is passed or inactive
                // does not shift the match for the points after it.
                pointIndex++;
                // A point at exactly the ball's percent counts as passed and is not listed.
                if (p <= percent || !point.gameObject.activeInHierarchy)
                    continue;
                string what = DescribePoint(point);
                if (what != null)
                    list.Add(new Ahead { distance = (p - percent) * length, what = what, kind = "point" });
            }

            if (r != null)
            {
                foreach (GameObject pad in r.putSpeedUpList)
                {
                    if (pad == null || !pad.activeInHierarchy)
                        continue;
                    // A pad is listed only when a SpeedUpSet is found on it or under it.
                    SpeedUpSet set = pad.GetComponentInChildren<SpeedUpSet>();
                    if (set == null)
                        continue;
                    AddMarker(list, projector, pad.transform.position, percent, length, "speed pad", "pad");
                }
                foreach (GameObject gem in r.putDiamondList)
                {
                    if (gem == null || !gem.activeInHierarchy)
                        continue;
                    AddMarker(list, projector, gem.transform.position, percent, length, "diamond", "diamond");
                }
                if (r.putJumpSet != null)
                {
                    JumpSet set = r.putJumpSet.GetComponentInChildren<JumpSet>();
                    string what = "road end";
                    if (set != null)
                    {
                        // The type is read by reflection. A missing or non-integer field becomes
                        // -1 and prints plain "road end".
                        object type = PrivateField(set, "type");
                        int t = type is int ? (int)type : -1;
                        what = t == 0 ? "road end: jump to the next road"
                             : t == 1 ? "road end: joins the next road"
                             : t == 2 ? "road end: finish line"
                             : t == 3 ? "road end"
                             : t == 4 ? "road end: level finish"
                             : "road end";
                    }
                    double p = projector.Percent(r.putJumpSet.transform.position);
                    // Unlike points and markers, a road end at exactly the ball's percent is still
                    // listed, at distance 0.0.
                    if (p >= percent)
                        list.Add(new Ahead { distance = (p - percent) * length, what = what, kind = "end" });
                }
            }

            // List.Sort is not stable, so entries at equal distances may come out in either order.
            list.Sort((a, b) => a.distance.CompareTo(b.distance));

            // Runs of diamonds in one lane show as one line.
            List<Ahead> merged = new List<Ahead>();
            foreach (Ahead a in list)
            {
                Ahead last = merged.Count > 0 ? merged[merged.Count - 1] : null;
                // Only neighbours after sorting merge. Each diamond is compared with the first x
                // of the current run, so diamonds at 0.00, 0.10 and 0.20 become "diamonds x3 at
                // 0.00". Any other entry between two diamonds starts a new run.
                if (a.kind == "diamond" && last != null && last.kind == "diamond" && Math.Abs(last.x - a.x) < 0.3f)
                {
                    last.count++;
                    last.what = "diamonds x" + last.count + " at " + F(last.x);
                    continue;
                }
                merged.Add(a);
            }
            return merged;
        }

        static void AddMarker(List<Ahead> list, SplineProjector projector, Vector3 position, double percent, double length, string label, string kind)
        {
            float x;
            // The same projection gives both the percent and the sideways offset shown after "at".
            double p = projector.Percent(position, out x);
            if (p <= percent)
                return;
            list.Add(new Ahead { distance = (p - percent) * length, what = label + " at " + F(x), kind = kind, x = x });
        }

        static string DescribePoint(Transform point)
        {
            // Gate rows come first, then a shape gate, then a door. A point with none of these
            // gives null and is left out of the list.
            PutGate[] gates = point.GetComponentsInChildren<PutGate>();
            if (gates.Length > 0)
            {
                StringBuilder sb = new StringBuilder("gates:");
                List<PutGate> sorted = new List<PutGate>(gates);
                // Gates are listed by local x, so a line reads left to right, for example "gates:
                // -1.50 RECTANGLE, 0.00 CIRCLE special".
                sorted.Sort((a, b) => a.transform.localPosition.x.CompareTo(b.transform.localPosition.x));
                bool first = true;
                foreach (PutGate pg in sorted)
                {
                    Gate gate = pg.GetComponentInChildren<Gate>();
                    // Without a Gate object the shape is taken from the numeric gate_type through
                    // ShapeOf.
                    Shape shape = gate != null ? gate.getShape() : ShapeOf((int)pg.gate_type);
                    sb.Append(first ? " " : ", ").Append(F(pg.transform.localPosition.x)).Append(' ').Append(shape);
                    if (gate != null && gate.IsSpecial())
                        sb.Append(" special");
                    // A gate is called moving only when isMoved is set and move_speed is not zero.
                    if (pg.isMoved && pg.move_speed != 0)
                        sb.Append(" moving");
                    // The gate is shown as eaten when its cube has been deactivated.
                    if (gate != null && gate.cube != null && !gate.cube.activeSelf)
                        sb.Append(" eaten");
                    first = false;
                }
                return sb.ToString();
            }
            PutTransform pt = point.GetComponentInChildren<PutTransform>();
            if (pt != null)
            {
                TransformSet set = pt.GetComponentInChildren<TransformSet>();
                // The shape set's field is read by reflection, falling back to gate_type when the
                // set or field is missing.
                object shape = set != null ? PrivateField(set, "shape") : null;
                return "shape gate " + (shape != null ? shape.ToString() : ShapeOf((int)pt.gate_type).ToString());
            }
            PutDoor door = point.GetComponentInChildren<PutDoor>();
            // The door's opening is reported by the door's local x.
            if (door != null)
                return "door, opening at " + F(door.transform.localPosition.x);
            return null;
        }

        /// <summary>
        /// Types 0 to 2 map directly, and every other value, negative ones included, becomes STAR.
        /// </summary>
        static Shape ShapeOf(int gateType)
        {
            switch (gateType)
            {
                case 0: return Shape.RECTANGLE;
                case 1: return Shape.TRIANGLE;
                case 2: return Shape.CIRCLE;
                default: return Shape.STAR;
            }
        }

        static string RoadName(SplineComputer road)
        {
            string name = road.name;
            int paren = name.IndexOf('(');
            // The name is cut at the first parenthesis unless it is the first character:
            // "Road3(Clone)" gives "Road3", while "(x)" is kept whole.
            return paren > 0 ? name.Substring(0, paren) : name;
        }

        static string F(float v)
        {
            // Values under 0.005 in size are zeroed, so -0.004 prints as 0.00 rather than -0.00.
            if (Math.Abs(v) < 0.005f)
                v = 0f;
            return v.ToString("0.00", CultureInfo.InvariantCulture);
        }

        static string F1(float v)
        {
            return v.ToString("0.0", CultureInfo.InvariantCulture);
        }

        /// <summary>A private instance field by name, up the class chain; null when missing.</summary>
        public static object PrivateField(object target, string name)
        {
            // Each class level is searched with DeclaredOnly, which finds private fields declared
            // in base classes that a lookup on the derived type alone would miss. The most derived
            // match wins, and public fields are found too. target must not be null.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                    return f.GetValue(target);
            }
            return null;
        }

        /// <summary>
        /// Finds where a world position lies along a spline: samples it evenly, takes the nearest
        /// sample and refines on the segments next to it.
        /// </summary>
        class SplineProjector
        {
            /// <summary>
            /// There are 200 segments and 201 samples, at percents i/200 with both ends included.
            /// </summary>
            const int Samples = 200;
            readonly Vector3[] positions = new Vector3[Samples + 1];
            readonly Vector3[] rights = new Vector3[Samples + 1];

            public SplineProjector(SplineComputer computer)
            {
                for (int i = 0; i <= Samples; i++)
                {
                    SplineSample s = computer.Evaluate((double)i / Samples);
                    positions[i] = s.position;
                    // The right vector is normal cross direction, and the sign of the sideways
                    // offset follows it.
                    rights[i] = Vector3.Cross(s.normal, s.direction).normalized;
                }
            }

            public double Percent(Vector3 pos)
            {
                float x;
                return Percent(pos, out x);
            }

            public double Percent(Vector3 pos, out float sideways)
            {
                // The nearest sample is found by checking all 201 samples in turn.
                int best = 0;
                float bestDist = float.MaxValue;
                for (int i = 0; i <= Samples; i++)
                {
                    float d = (positions[i] - pos).sqrMagnitude;
                    if (d < bestDist)
                    {
                        bestDist = d;
                        best = i;
                    }
                }
                double result = (double)best / Samples;
                float bestSeg = float.MaxValue;
                // Only the segments on either side of the nearest sample are refined: best 0
                // checks segment 0 only, and best 200 checks segment 199 only. For example, with
                // best 50 and t 0.4 on segment 50, the result is 50.4/200 = 0.252.
                for (int i = Math.Max(0, best - 1); i < Math.Min(Samples, best + 1); i++)
                {
                    Vector3 a = positions[i];
                    Vector3 ab = positions[i + 1] - a;
                    float len2 = ab.sqrMagnitude;
                    // A zero-length segment has no direction to project onto, so it is skipped and
                    // the result from the sample stands.
                    if (len2 <= 0f)
                        continue;
                    float t = Mathf.Clamp01(Vector3.Dot(pos - a, ab) / len2);
                    Vector3 q = a + ab * t;
                    float d = (pos - q).sqrMagnitude;
                    if (d < bestSeg)
                    {
                        bestSeg = d;
                        result = (i + t) / Samples;
                    }
                }
                // The offset is measured at the sample nearest the refined percent, clamped to the
                // range 0 to 200.
                int k = (int)Math.Round(result * Samples);
                if (k < 0) k = 0;
                if (k > Samples) k = Samples;
                sideways = Vector3.Dot(pos - positions[k], rights[k]);
                return result;
            }
        }
    }
}
