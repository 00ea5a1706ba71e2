// Stand-in for the Unity player (host): the road prefabs that RoadManager hands out.
using System;
using System.Collections.Generic;
using Dreamteck.Splines;
using UnityEngine;
using GT = PutGate.Gate_Type;
using TT = PutTransform.Gate_Type;

namespace Host
{
    /// <summary>
    /// The road prefabs: straight SplineComputers along local +z with a Road component, their
    /// "Point(Clone)" children at Road.percentList holding "PutGate", "Putransform" or "Door"
    /// markers, speed-pad, diamond and building markers, the end marker (putJumpSet) at the very
    /// end, and Borders three levels below the road along both edges. A few designs, each reused
    /// under several names (a variant may mirror it left to right).
    /// </summary>
    public static class Roads
    {
        public const float Length = 240f;
        public const float Lane = 1.8f;

        /// <summary>The road arrays RoadManager holds, by its field names.</summary>
        public class Set
        {
            public SplineComputer[] roads1, roads2, roads3, roads4, roads5;
            public SplineComputer[] spe_roads;
            public SplineComputer[] mode_score_roads, mode_random_roads, mode_dodge_roads,
                mode_transform_roads, mode_speedup_roads;
        }

        public static Set BuildAll(Material roadMaterial)
        {
            Set s = new Set();
            // The level table (level.csv) names these: groups 1..5, two roads each.
            s.roads1 = new[] { Make("road1_1", Classic(false), roadMaterial), Make("road1_2", Circle(true), roadMaterial) };
            s.roads2 = new[] { Make("road2_1", Circle(false), roadMaterial), Make("road2_2", Doors(true), roadMaterial) };
            s.roads3 = new[] { Make("road3_1", Doors(false), roadMaterial), Make("road3_2", Classic(true), roadMaterial) };
            s.roads4 = new[] { Make("road4_1", Circle(true), roadMaterial), Make("road4_2", Classic(false), roadMaterial) };
            s.roads5 = new[] { Make("road5_1", Doors(true), roadMaterial), Make("road5_2", Circle(false), roadMaterial) };
            s.spe_roads = new[] { Make("spe_1", Classic(false), roadMaterial) };

            // Each mode level k uses prefab k (twice), so five of each; SPEEDUP's road lists use
            // prefabs 0..3.
            s.mode_score_roads = new SplineComputer[5];
            s.mode_random_roads = new SplineComputer[5];
            s.mode_dodge_roads = new SplineComputer[5];
            s.mode_transform_roads = new SplineComputer[5];
            for (int i = 0; i < 5; i++)
            {
                s.mode_score_roads[i] = Make("score_" + (i + 1), Score(i), roadMaterial);
                s.mode_random_roads[i] = Make("random_" + (i + 1), RandomShapes(i), roadMaterial);
                s.mode_dodge_roads[i] = Make("dodge_" + (i + 1), Dodge(i % 2 == 1), roadMaterial);
                s.mode_transform_roads[i] = Make("transform_" + (i + 1), Transforms(i), roadMaterial);
            }
            s.mode_speedup_roads = new SplineComputer[4];
            for (int i = 0; i < 4; i++)
                s.mode_speedup_roads[i] = Make("speedup_" + (i + 1), SpeedUp(i), roadMaterial);
            return s;
        }

        // ---- designs -------------------------------------------------------------------------
        // z in units from the road's start (the ball starts the first road at 10); x in lanes
        // -1.8, 0, 1.8. Every gate row has a lane the ball can take: a gate of the shape it has
        // there, or an empty lane. Each road starts with a shape gate, so the ball's shape is
        // known whatever came before.

        /// <summary>Rectangles, then circles; diamonds, a speed pad and a moving gate.</summary>
        static Spec Classic(bool mirror)
        {
            return new Spec(mirror)
                .Shape(25, TT.RED)
                .Row(55, G(-Lane, GT.YELLOW), G(0, GT.RED), G(Lane, GT.GREEN))
                .Row(85, G(-Lane, GT.RED), G(0, GT.PURPLE), G(Lane, GT.YELLOW))
                .Gems(95, -Lane, 3)
                .Shape(120, TT.GREEN)
                .Row(145, G(0, GT.GREEN, special: true), G(Lane, GT.RED))
                .Row(175, G(-Lane, GT.GREEN), G(0, GT.YELLOW), G(Lane, GT.GREEN))
                .Pad(192, -Lane)
                .Row(212, G(0, GT.GREEN, move: 2f))
                .Building(60).Building(180);
        }

        /// <summary>Circles all along (REDBALL counts them).</summary>
        static Spec Circle(bool mirror)
        {
            return new Spec(mirror)
                .Shape(25, TT.GREEN)
                .Row(50, G(-Lane, GT.GREEN), G(0, GT.RED), G(Lane, GT.GREEN))
                .Row(75, G(0, GT.GREEN), G(Lane, GT.YELLOW))
                .Row(100, G(-Lane, GT.GREEN, special: true), G(0, GT.GREEN, special: true), G(Lane, GT.GREEN, special: true))
                .Gems(110, 0, 3)
                .Row(135, G(-Lane, GT.YELLOW), G(0, GT.GREEN), G(Lane, GT.PURPLE))
                .Pad(150, 0)
                .Row(165, G(-Lane, GT.GREEN), G(Lane, GT.GREEN))
                .Row(190, G(-Lane, GT.RED), G(0, GT.GREEN), G(Lane, GT.RED))
                .Row(215, G(0, GT.GREEN, move: 1.5f))
                .Building(60).Building(180);
        }

        /// <summary>Stars and triangles, with two doors (their sides kill).</summary>
        static Spec Doors(bool mirror)
        {
            return new Spec(mirror)
                .Shape(25, TT.PURPLE)
                .Row(55, G(-Lane, GT.PURPLE), G(0, GT.RED), G(Lane, GT.PURPLE))
                .Door(85, 0)
                .Row(110, G(0, GT.PURPLE, special: true), G(Lane, GT.GREEN))
                .Gems(118, 0, 3)
                .Shape(140, TT.YELLOW)
                .Row(165, G(-Lane, GT.YELLOW), G(0, GT.GREEN), G(Lane, GT.YELLOW))
                .Door(190, 1.2f)
                .Row(215, G(0, GT.RED), G(Lane, GT.YELLOW))
                .Building(60).Building(180);
        }

        /// <summary>
        /// SCORE: a row every 30 units: a plain rectangle in the centre (2 points an eat, short of
        /// the goal in time), a special rectangle on one side (each special in a row raises every
        /// later eat by one), another shape on the other side; the special changes side each row.
        /// </summary>
        static Spec Score(int variant)
        {
            GT[] others = { GT.YELLOW, GT.GREEN, GT.PURPLE };
            Spec s = new Spec(variant % 2 == 1).Shape(15, TT.RED);
            int k = 0;
            for (float z = 30; z <= 210; z += 30, k++)
            {
                float side = k % 2 == 0 ? -Lane : Lane;
                s.Row(z, G(side, GT.RED, special: true), G(0, GT.RED), G(-side, others[(k + variant) % 3]));
            }
            return s.Building(120);
        }

        /// <summary>RANDOM: rows of a rectangle, a triangle and a circle in changing lanes.</summary>
        static Spec RandomShapes(int variant)
        {
            GT[][] orders =
            {
                new[] { GT.RED, GT.YELLOW, GT.GREEN }, new[] { GT.YELLOW, GT.GREEN, GT.RED },
                new[] { GT.GREEN, GT.RED, GT.YELLOW }, new[] { GT.RED, GT.GREEN, GT.YELLOW },
                new[] { GT.GREEN, GT.YELLOW, GT.RED }, new[] { GT.YELLOW, GT.RED, GT.GREEN },
            };
            Spec s = new Spec(false).Shape(15, TT.RED);
            int k = variant;
            for (float z = 40; z <= 220; z += 30, k++)
            {
                GT[] o = orders[k % orders.Length];
                s.Row(z, G(-Lane, o[0]), G(0, o[1]), G(Lane, o[2]));
            }
            return s.Building(120);
        }

        /// <summary>DODGE: as a rectangle, rows of other shapes and doors to weave through.</summary>
        static Spec Dodge(bool mirror)
        {
            return new Spec(mirror)
                .Shape(20, TT.RED)
                .Row(45, G(-Lane, GT.YELLOW), G(0, GT.GREEN))
                .Door(75, 0)
                .Row(100, G(0, GT.YELLOW), G(Lane, GT.PURPLE))
                .Door(130, -1.2f)
                .Row(160, G(-Lane, GT.GREEN), G(Lane, GT.YELLOW))
                .Door(190, 1.2f)
                .Row(220, G(-Lane, GT.PURPLE), G(0, GT.YELLOW))
                .Building(120);
        }

        /// <summary>
        /// TRANSFORM: eight shape gates, each followed by a centre gate of its shape: twice the
        /// three other shapes in an order of the variant's, then the rectangle, so every shape gate
        /// changes the ball's colour (the ball starts, and each road ends, as a rectangle).
        /// </summary>
        static Spec Transforms(int variant)
        {
            int[][] orders = { new[] { 1, 2, 3 }, new[] { 2, 3, 1 }, new[] { 3, 1, 2 }, new[] { 1, 3, 2 }, new[] { 3, 2, 1 } };
            Spec s = new Spec(false);
            for (int k = 0; k < 8; k++)
            {
                float z = 20 + 25 * k;
                int shape = k % 4 == 3 ? 0 : orders[variant % orders.Length][k % 4];
                s.Shape(z, (TT)shape);
                s.Row(z + 12, G(0, (GT)shape));
            }
            return s.Building(120);
        }

        // SPEEDUP's prefabs 0..3 by length: each level's roads (CHALLENGE8_ROAD_LIST) at the
        // mode's speed of 85 take longer than its CHALLENGE8_LIMITED_TIME (32, 36, 47, 50, 63 s).
        static readonly float[] SpeedUpLengths = { 1440f, 1440f, 1200f, 1720f };

        /// <summary>
        /// SPEEDUP: a long road whose time limit is beaten only by taking speed pads (each saves
        /// about 0.3 s), which lie in the side lanes every 120 units, changing side. Halfway
        /// between two pads a row: a rectangle gate in the centre, another shape in the lane of the
        /// next pad. The centre lane is safe all along.
        /// </summary>
        static Spec SpeedUp(int index)
        {
            float length = SpeedUpLengths[index];
            Spec s = new Spec(index % 2 == 1, length).Shape(20, TT.RED);
            int k = 0;
            for (float z = 60; z <= length - 60; z += 120, k++)
            {
                float side = k % 2 == 0 ? -Lane : Lane;
                s.Pad(z, side);
                if (z + 60 < length - 20)
                    s.Row(z + 60, G(0, GT.RED, special: k % 3 == 0), G(-side, k % 2 == 0 ? GT.YELLOW : GT.GREEN));
                if (k % 4 == 1)
                    s.Gems(z + 20, side, 3);
            }
            return s.Building(120).Building(length / 2);
        }

        // ---- the spec ------------------------------------------------------------------------

        public struct GateSpec
        {
            public float x;
            public GT type;
            public bool special;
            public float move;
        }

        static GateSpec G(float x, GT type, bool special = false, float move = 0f)
        {
            return new GateSpec { x = x, type = type, special = special, move = move };
        }

        enum Kind { Row, Shape, Door, Pad, Gem, Building }

        class Item
        {
            public Kind kind;
            public float z;
            public float x;
            public GateSpec[] gates;
            public TT shape;
        }

        class Spec
        {
            public readonly List<Item> items = new List<Item>();
            readonly bool mirror;
            public readonly float length;

            public Spec(bool mirror, float length = Length)
            {
                this.mirror = mirror;
                this.length = length;
            }

            float X(float x)
            {
                return mirror ? -x : x;
            }

            public Spec Row(float z, params GateSpec[] gates)
            {
                GateSpec[] copy = new GateSpec[gates.Length];
                for (int i = 0; i < gates.Length; i++)
                {
                    copy[i] = gates[i];
                    copy[i].x = X(gates[i].x);
                }
                items.Add(new Item { kind = Kind.Row, z = z, gates = copy });
                return this;
            }

            public Spec Shape(float z, TT shape)
            {
                items.Add(new Item { kind = Kind.Shape, z = z, shape = shape });
                return this;
            }

            public Spec Door(float z, float x)
            {
                items.Add(new Item { kind = Kind.Door, z = z, x = X(x) });
                return this;
            }

            public Spec Pad(float z, float x)
            {
                items.Add(new Item { kind = Kind.Pad, z = z, x = X(x) });
                return this;
            }

            public Spec Gems(float z, float x, int count, float step = 5f)
            {
                for (int i = 0; i < count; i++)
                    items.Add(new Item { kind = Kind.Gem, z = z + i * step, x = X(x) });
                return this;
            }

            public Spec Building(float z)
            {
                items.Add(new Item { kind = Kind.Building, z = z });
                return this;
            }
        }

        // ---- building a prefab -----------------------------------------------------------------

        static SplineComputer Make(string name, Spec spec, Material roadMaterial)
        {
            GameObject go = Prefabs.Node(name);
            SplineComputer computer = go.AddComponent<SplineComputer>();
            const int pointCount = 5;
            SplinePoint[] points = new SplinePoint[pointCount];
            for (int i = 0; i < pointCount; i++)
            {
                SplinePoint p = new SplinePoint();
                p.position = new Vector3(0, 0, spec.length * i / (pointCount - 1));
                p.normal = Vector3.up;
                points[i] = p;
            }
            computer.points = points;

            Road road = go.AddComponent<Road>();
            road.lane_num = 3;

            List<Item> items = new List<Item>(spec.items);
            items.Sort((a, b) => a.z.CompareTo(b.z));

            // Points first, in order along the road; percentList matches them one to one.
            foreach (Item item in items)
            {
                if (item.kind != Kind.Row && item.kind != Kind.Shape && item.kind != Kind.Door)
                    continue;
                GameObject point = Prefabs.Node("Point(Clone)", go.transform, 0, 0, item.z);
                road.percentList.Add(item.z / spec.length);
                switch (item.kind)
                {
                    case Kind.Row:
                        foreach (GateSpec g in item.gates)
                        {
                            PutGate put = Prefabs.Node("PutGate", point.transform, g.x, 0, 0).AddComponent<PutGate>();
                            put.gate_type = g.type;
                            put.isSpecial = g.special;
                            put.isMoved = g.move != 0f;
                            put.move_speed = g.move;
                            road.putGateList.Add(put);
                        }
                        break;
                    case Kind.Shape:
                        {
                            PutTransform put = Prefabs.Node("Putransform", point.transform).AddComponent<PutTransform>();
                            put.gate_type = item.shape;
                            put.lane_num = 3;
                            road.putTransformList.Add(put);
                            break;
                        }
                    case Kind.Door:
                        {
                            GameObject door = Prefabs.Node("Door", point.transform, item.x, 0, 0);
                            door.AddComponent<PutDoor>();
                            road.putDoorList.Add(door);
                            break;
                        }
                }
            }

            GameObject pads = Prefabs.Node("SpeedUps", go.transform);
            GameObject gems = Prefabs.Node("Diamonds", go.transform);
            GameObject buildings = Prefabs.Node("Buildings", go.transform);
            int padIndex = 0, gemIndex = 0, buildingIndex = 0;
            foreach (Item item in items)
            {
                switch (item.kind)
                {
                    case Kind.Pad:
                        road.putSpeedUpList.Add(Prefabs.Node("SpeedUp" + padIndex++, pads.transform, item.x, 0, item.z));
                        break;
                    case Kind.Gem:
                        {
                            GameObject gem = Prefabs.Node("Diamond" + gemIndex++, gems.transform, item.x, 0, item.z);
                            gem.AddComponent<Diamond>();
                            SphereCollider sphere = gem.AddComponent<SphereCollider>();
                            sphere.isTrigger = true;
                            sphere.center = new Vector3(0, 0.5f, 0);
                            sphere.radius = 0.8f;
                            road.putDiamondList.Add(gem);
                            break;
                        }
                    case Kind.Building:
                        road.putBuildingList.Add(Prefabs.Node("Building" + buildingIndex++, buildings.transform, 0, 0, item.z));
                        break;
                }
            }

            road.putJumpSet = Prefabs.Node("JumpSetPoint", go.transform, 0, 0, spec.length);

            // Borders: road/Borders/Left|Right/BorderN (Border logs its road as the grandparent of
            // its parent); inner faces at |x| = 3.0, along the whole road.
            GameObject borders = Prefabs.Node("Borders", go.transform);
            const int segments = 4;
            float segment = spec.length / segments;
            foreach (int side in new[] { -1, 1 })
            {
                GameObject group = Prefabs.Node(side < 0 ? "Left" : "Right", borders.transform);
                for (int i = 0; i < segments; i++)
                {
                    GameObject b = Prefabs.Node("Border" + i, group.transform, side * 3.25f, 0, segment * (i + 0.5f));
                    b.AddComponent<Border>();
                    Prefabs.Box(b, new Vector3(0, 0.5f, 0), new Vector3(0.5f, 3f, segment));
                }
            }

            GameObject surface = Prefabs.Node("Surface", go.transform, 0, -0.05f, spec.length / 2);
            surface.transform.localScale = new Vector3(5f, 0.1f, spec.length);
            Prefabs.Mesh(surface, roadMaterial);

            Engine.MakePrefab(go);
            return computer;
        }
    }
}
