// Stand-in for the Unity player (host): builds scene 1, the game scene (its UI comes from SceneUI).
using System;
using System.Collections.Generic;
using System.IO;
using Dreamteck.Splines;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Scene 1, the game: GameManager first (its Awake loads GameData and the level table before
    /// the others read them), ResourceManager, ObjectManager, AudioManager, RoadManager with every
    /// road array, the Player, the camera with CameraController, GuideLine, and the UI root that
    /// SceneUI builds. The prefabs and clips go under ResourceManager's paths.
    /// </summary>
    public static class Scene1
    {
        /// <summary>The camera's place relative to the ball (CameraController keeps it).</summary>
        public static readonly Vector3 CameraOffset = new Vector3(0f, 4f, -8f);

        public static void Build()
        {
            Material buildingShared = Assets.Material("BuildingShared");
            Material roadShared = Assets.Material("RoadShared");
            Material channelMaterial = Assets.Material("Channel");

            // GameManager first: its Awake runs GameData.Init, InitCsv and ResourceManager.load.
            GameObject gmObject = new GameObject("GameManager");
            GameManager gm = gmObject.AddComponent<GameManager>();
            gm.velocitys = new int[] { 60, 65, 70, 75, 80, 85 };
            gm.buildingSharedMaterial = buildingShared;
            gm.roadSharedMaterial = roadShared;
            gm.channelMaterial = channelMaterial;
            gm.text_level = LevelTable();

            Prefabs.RegisterAll(buildingShared, channelMaterial);

            new GameObject("ResourceManager").AddComponent<ResourceManager>();
            new GameObject("ObjectManager").AddComponent<ObjectManager>();
            new GameObject("AudioManager").AddComponent<AudioManager>();

            RoadManager roadManager = new GameObject("RoadManager").AddComponent<RoadManager>();
            Roads.Set roads = Roads.BuildAll(roadShared);
            roadManager.roads1 = roads.roads1;
            roadManager.roads2 = roads.roads2;
            roadManager.roads3 = roads.roads3;
            roadManager.roads4 = roads.roads4;
            roadManager.roads5 = roads.roads5;
            roadManager.spe_roads = roads.spe_roads;
            roadManager.roads = new SplineComputer[0];
            roadManager.mode_score_roads = roads.mode_score_roads;
            roadManager.mode_random_roads = roads.mode_random_roads;
            roadManager.mode_dodge_roads = roads.mode_dodge_roads;
            roadManager.mode_transform_roads = roads.mode_transform_roads;
            roadManager.mode_speedup_roads = roads.mode_speedup_roads;

            Player player = BuildPlayer();
            CameraController camera = BuildCamera(player);
            player.cameraController = camera;
            gm.guideLine = BuildGuideLine(player);

            gm.uiManager = SceneUI.Build();
        }

        /// <summary>
        /// The level table: Resources/level.csv beside the program (src/Game.csproj copies it to
        /// the output), or, failing that, src/Resources/level.csv found upwards from there.
        /// </summary>
        public static TextAsset LevelTable()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "level.csv");
            if (!File.Exists(path))
            {
                for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "src", "Resources", "level.csv");
                    if (File.Exists(candidate))
                    {
                        path = candidate;
                        break;
                    }
                }
            }
            TextAsset text = new TextAsset(File.ReadAllText(path));
            text.name = "level";
            return text;
        }

        /// <summary>
        /// The ball: tag "Player", Player, SplineFollower, SphereCollider (radius 0.5, solid) and
        /// Rigidbody; child "Ball" for the skin, child "Trail" (the mesh ribbon behind it).
        /// </summary>
        static Player BuildPlayer()
        {
            GameObject go = new GameObject("Player");
            go.tag = "Player";
            Player player = go.AddComponent<Player>();
            SplineFollower follower = go.AddComponent<SplineFollower>();
            follower.follow = false;
            follower.followSpeed = 0f;
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = 0.5f;
            sphere.center = new Vector3(0f, 0.5f, 0f);
            sphere.isTrigger = false;
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;

            GameObject ball = Prefabs.Node("Ball", go.transform, 0f, 0.5f, 0f);
            player.ballParent = ball.transform;

            // A root object: Trail.LateUpdate treats its local position as its world position.
            GameObject trailObject = Prefabs.Node("Trail");
            trailObject.AddComponent<MeshFilter>();
            trailObject.AddComponent<MeshRenderer>().sharedMaterial = Assets.Material("Trail");
            Trail trail = trailObject.AddComponent<Trail>();
            trail.target = go.transform;
            // Trail.CreateMesh's 22 vertex colours fit resolution 10 only.
            trail.resolution = 10;
            trail.spread = 3f;
            trail.width = 0.3f;
            trail.move_speed = 1f;
            trail.texture = Assets.Textures("TrailTexture", 5);
            player.trail = trail;
            return player;
        }

        /// <summary>
        /// The camera at the follow offset from the ball's start, tilted down a little, with the
        /// speed and die effects (die effect at the ball's place).
        /// </summary>
        static CameraController BuildCamera(Player player)
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = CameraOffset;
            go.transform.eulerAngles = new Vector3(15f, 0f, 0f);
            go.AddComponent<Camera>();
            CameraController controller = go.AddComponent<CameraController>();
            controller.speed_effect = Prefabs.Node("SpeedEffect", go.transform, 0f, 0f, 2f).AddComponent<ParticleSystem>();
            controller.die_effect = Prefabs.Node("DieEffect", go.transform, -CameraOffset.x, -CameraOffset.y, -CameraOffset.z).AddComponent<ParticleSystem>();
            controller.player = player;
            return controller;
        }

        /// <summary>
        /// GuideLine: the ribbon's mesh, a follower (not following) that samples the road ahead,
        /// and the target under it that eases across to each gate's lane.
        /// </summary>
        static GuideLine BuildGuideLine(Player player)
        {
            GameObject go = new GameObject("GuideLine");
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>().sharedMaterial = Assets.Material("GuideLine");
            GuideLine guide = go.AddComponent<GuideLine>();
            guide.target = player.transform;
            guide.width = 0.3f;
            guide.spread = 2f;
            guide.move_speed = 1f;
            guide.resolution = 100;
            guide.texture = Assets.Textures("GuideTexture", 5);

            GameObject followerObject = Prefabs.Node("GuideFollower", go.transform);
            SplineFollower follower = followerObject.AddComponent<SplineFollower>();
            follower.follow = false;
            guide.follower = follower;
            guide.target_transform = Prefabs.Node("GuideTarget", followerObject.transform).transform;
            return guide;
        }
    }
}
