// Stand-in for the Unity player (host): the prefabs, blank art and blank audio clips, registered under ResourceManager's paths.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>Blank art: materials, textures, clips and text built as assets.</summary>
    public static class Assets
    {
        /// <summary>
        /// Each call builds a new material, so callers that need a material of their own (each
        /// ball's two renderers, each trail) simply call again. The name is the only thing that
        /// tells these blank materials apart.
        /// </summary>
        public static Material Material(string name)
        {
            Material m = new Material(Shader.Find("Standard"));
            m.name = name;
            return m;
        }

        public static Texture Texture(string name)
        {
            // The 4x4 pixels are left as created; only the name distinguishes one blank texture
            // from another.
            Texture2D t = new Texture2D(4, 4);
            t.name = name;
            return t;
        }

        /// <summary>
        /// Names run from prefix plus 0 up to prefix plus count minus one, so ("bg", 3) gives bg0,
        /// bg1, bg2. A count of 0 gives an empty array, and a negative count throws when the array
        /// is made.
        /// </summary>
        public static Texture[] Textures(string prefix, int count)
        {
            Texture[] list = new Texture[count];
            for (int i = 0; i < count; i++)
                list[i] = Texture(prefix + i);
            return list;
        }

        /// <summary>A silent clip of the given length.</summary>
        public static AudioClip Clip(string name, float seconds)
        {
            // No sample data is set, so the clip is only a name and a length.
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = seconds;
            return clip;
        }
    }

    /// <summary>
    /// The prefabs ResourceManager loads (level pieces, balls, trails) and the audio clips, built in
    /// code and registered under every ResourceManager path. Art is blank; every field and child the
    /// scripts read is there.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// The four shape colours are shared by the shape-gate effects and the ball skins. They are
        /// always assigned in the order red, blue, yellow, purple, which MakeTransformSet pairs
        /// with rectangle, triangle, circle, star.
        /// </summary>
        static readonly Color Red = new Color(240f / 255f, 0f, 68f / 255f, 1f);
        static readonly Color Blue = new Color(0f, 209f / 255f, 240f / 255f, 1f);
        static readonly Color Yellow = new Color(240f / 255f, 215f / 255f, 0f, 1f);
        static readonly Color Purple = new Color(160f / 255f, 0f, 240f / 255f, 1f);

        /// <summary>
        /// The building and channel prefabs take the two materials the caller passes in rather than
        /// new ones, so they use the very instances the caller holds. Level pieces are registered
        /// first, then balls and trails by their index in the path arrays, then the audio.
        /// </summary>
        public static void RegisterAll(Material buildingShared, Material channelMaterial)
        {
            Register(ResourceManager.Gate_Path, MakeGate());
            Register(ResourceManager.Through_Path, MakeThrough());
            Register(ResourceManager.Transform_Set_Path, MakeTransformSet());
            Register(ResourceManager.Door_Path, MakeDoor());
            Register(ResourceManager.Jump_Set_Path, MakeJumpSet());
            Register(ResourceManager.SpeedUp_Path, MakeSpeedUpSet());
            Register(ResourceManager.Channel_Path, MakeChannel(channelMaterial));
            Register(ResourceManager.Single_Building_Path, MakeSingleBuilding(buildingShared));

            // The position in Balls_Path decides the skin: MakeBall picks the Skin class from the
            // index, so reordering that array changes which skin each ball gets.
            for (int i = 0; i < ResourceManager.Balls_Path.Length; i++)
                Register(ResourceManager.Balls_Path[i], MakeBall(i));
            // A trail and its preview at the same index are built by the same method but as
            // separate objects, each named after the last part of its own path.
            for (int i = 0; i < ResourceManager.Trails_Path.Length; i++)
                Register(ResourceManager.Trails_Path[i], MakeTrailSkin(LastPart(ResourceManager.Trails_Path[i]), i));
            for (int i = 0; i < ResourceManager.Trails_Preview_Path.Length; i++)
                Register(ResourceManager.Trails_Preview_Path[i], MakeTrailSkin(LastPart(ResourceManager.Trails_Preview_Path[i]), i));

            RegisterAudio();
        }

        /// <summary>
        /// The object is made a prefab before it is registered, so it is already marked when it
        /// becomes loadable by path.
        /// </summary>
        static void Register(string path, GameObject go)
        {
            Engine.MakePrefab(go);
            Engine.RegisterResource(path, go);
        }

        /// <summary>
        /// Every sound effect is a 0.5 s silent clip named after its path. The two music tracks are
        /// 60 s long and take fixed names instead.
        /// </summary>
        static void RegisterAudio()
        {
            // Sound_Cleared_Path holds several paths, and each one gets a clip of its own.
            foreach (string path in ResourceManager.Sound_Cleared_Path)
                Engine.RegisterResource(path, Assets.Clip(LastPart(path), 0.5f));
            string[] sounds =
            {
                ResourceManager.Sound_Special_Path, ResourceManager.Sound_Crash_Path, ResourceManager.Sound_Death_Path,
                ResourceManager.Sound_Button1_Path, ResourceManager.Sound_Win_Path, ResourceManager.Sound_HighScore_Path,
                ResourceManager.Sound_Star_Path, ResourceManager.Sound_Button2_Path, ResourceManager.Sound_Inform_Path,
                ResourceManager.Sound_Jump_Path, ResourceManager.Sound_Gem_Path, ResourceManager.Sound_Arrive_Path,
            };
            foreach (string path in sounds)
                Engine.RegisterResource(path, Assets.Clip(LastPart(path), 0.5f));
            Engine.RegisterResource(ResourceManager.Music_Bgm_Path, Assets.Clip("bgm", 60f));
            Engine.RegisterResource(ResourceManager.Music_Menu_Bgm_Path, Assets.Clip("menu_bgm", 60f));
        }

        /// <summary>
        /// For example, "Sounds/jump" gives "jump". A path without a slash comes back whole, and a
        /// path ending in a slash gives "".
        /// </summary>
        static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash >= 0 ? path.Substring(slash + 1) : path;
        }

        // ---- building blocks -------------------------------------------------------------------

        public static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            // The parent is set before the local pose, so x, y and z are relative to the parent.
            // For a root node they are its world position. Rotation and scale are reset so that
            // every built node starts from the same pose.
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, z);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            return go;
        }

        /// <summary>
        /// The MeshFilter gets no mesh; only the renderer and its shared material are used by the
        /// pieces built here.
        /// </summary>
        public static MeshRenderer Mesh(GameObject go, Material material)
        {
            go.AddComponent<MeshFilter>();
            MeshRenderer r = go.AddComponent<MeshRenderer>();
            r.sharedMaterial = material;
            return r;
        }

        /// <summary>
        /// Every box built here is a trigger. Centre and size are in the object's local space, so a
        /// centre of (0, 0.5, 3) sits 3 units ahead of the object along its own z.
        /// </summary>
        public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = center;
            box.size = size;
            return box;
        }

        /// <summary>
        /// Each particle system sits on a child node of its own, so scripts holding it do not share
        /// the object with a renderer or collider.
        /// </summary>
        static ParticleSystem Particles(string name, Transform parent)
        {
            return Node(name, parent).AddComponent<ParticleSystem>();
        }

        // ---- level pieces ----------------------------------------------------------------------

        /// <summary>
        /// Gate: the cube's four parts in order (part 3 shows only on special gates), and a trigger
        /// box 1.6 wide, 2 deep, so a ball in a neighbouring lane passes it.
        /// </summary>
        static GameObject MakeGate()
        {
            GameObject go = Node("Gate");
            Gate gate = go.AddComponent<Gate>();
            GameObject cube = Node("cube", go.transform);
            // The four parts are added in order part1 to part4, each raised 1 unit and each with
            // its own material. Their order among the cube's children is what the gate's part
            // numbering refers to.
            for (int i = 1; i <= 4; i++)
                Mesh(Node("part" + i, cube.transform, 0, 1, 0), Assets.Material("Gate_part" + i));
            // Printer treats an inactive cube as an eaten gate, so this reference must point to
            // the parent of the parts, not to one part.
            gate.cube = cube;
            // Part 1 has one material per shape, and parts 2 and 4 have one texture per shape.
            // Names are their only difference.
            gate.part1_material_rectangle = Assets.Material("Gate_rectangle");
            gate.part1_material_triangle = Assets.Material("Gate_triangle");
            gate.part1_material_circle = Assets.Material("Gate_circle");
            gate.part1_material_star = Assets.Material("Gate_star");
            gate.part2_texture_rectangle = Assets.Texture("Gate2_rectangle");
            gate.part2_texture_triangle = Assets.Texture("Gate2_triangle");
            gate.part2_texture_circle = Assets.Texture("Gate2_circle");
            gate.part2_texture_star = Assets.Texture("Gate2_star");
            gate.part4_texture_rectangle = Assets.Texture("Gate4_rectangle");
            gate.part4_texture_triangle = Assets.Texture("Gate4_triangle");
            gate.part4_texture_circle = Assets.Texture("Gate4_circle");
            gate.part4_texture_star = Assets.Texture("Gate4_star");
            // With centre 0.5 and height 3, the trigger spans y -1 to 2 and z -1 to 1.
            Box(go, new Vector3(0, 0.5f, 0), new Vector3(1.6f, 3f, 2f));
            return go;
        }

        /// <summary>ThroughRange: a trigger across the whole road, 3 units after its gates.</summary>
        static GameObject MakeThrough()
        {
            GameObject go = Node("ThroughRange");
            go.AddComponent<ThroughCollider>();
            // The trigger is 5 wide to span the road and 2 deep, centred 3 ahead, so it covers z 2
            // to 4.
            Box(go, new Vector3(0, 0.5f, 3f), new Vector3(5f, 3f, 2f));
            return go;
        }

        /// <summary>
        /// TransformSet (shape gate): single_part with the shape mesh, its glow, a spare child and
        /// the particle effect, in that order; a trigger across the road (init sets its width).
        /// </summary>
        static GameObject MakeTransformSet()
        {
            GameObject go = Node("TransformSet");
            TransformSet set = go.AddComponent<TransformSet>();
            GameObject single = Node("single_part", go.transform);
            Mesh(Node("part01", single.transform, 0, 1, 0), Assets.Material("TransformSet_part01"));
            Mesh(Node("part02", single.transform, 0, 1, 0), Assets.Material("TransformSet_part02"));
            // part03 stays empty as the spare child and the effect comes last. Scripts reading
            // single_part's children by position depend on this order.
            Node("part03", single.transform);
            Particles("effect", single.transform);
            set.single_part = single;
            set.texture_rectangle = Assets.Texture("TS_rectangle");
            set.texture_triangle = Assets.Texture("TS_triangle");
            set.texture_circle = Assets.Texture("TS_circle");
            set.texture_star = Assets.Texture("TS_star");
            set.texture_light_rectangle = Assets.Texture("TS_light_rectangle");
            set.texture_light_triangle = Assets.Texture("TS_light_triangle");
            set.texture_light_circle = Assets.Texture("TS_light_circle");
            set.texture_light_star = Assets.Texture("TS_light_star");
            // The effect colours use the same shape order as the textures above.
            set.effect_color_rectangle = Red;
            set.effect_color_triangle = Blue;
            set.effect_color_circle = Yellow;
            set.effect_color_star = Purple;
            // The width of 5 is only the starting width.
            Box(go, new Vector3(0, 0.5f, 0), new Vector3(5f, 3f, 2f));
            return go;
        }

        /// <summary>
        /// Door: two sides (Border triggers: touching one kills) and the range (DoorCollider)
        /// across the road just after them. Door.fit sizes and places them.
        /// </summary>
        static GameObject MakeDoor()
        {
            GameObject go = Node("Door");
            Door door = go.AddComponent<Door>();
            Material mat = Assets.Material("Door");
            // The sides mirror each other at x = ±1.89. Each box is 1.2 wide, so the inner edges
            // sit at ±1.29 and leave a gap 2.58 wide. Both sides share the one Door material.
            GameObject left = Node("left_side", go.transform, -1.89f, 0.71f, 0);
            left.AddComponent<Border>();
            Box(left, Vector3.zero, new Vector3(1.2f, 3f, 2f));
            Mesh(left, mat);
            GameObject right = Node("right_side", go.transform, 1.89f, 0.71f, 0);
            right.AddComponent<Border>();
            Box(right, Vector3.zero, new Vector3(1.2f, 3f, 2f));
            Mesh(right, mat);
            GameObject range = Node("range", go.transform);
            range.AddComponent<DoorCollider>();
            // The range is centred 2.5 ahead and 2 deep, so it covers z 1.5 to 3.5. It begins just
            // past the sides' back edge at z 1, since the sides span z -1 to 1.
            Box(range, new Vector3(0, 0.5f, 2.5f), new Vector3(5f, 3f, 2f));
            door.left_side = left;
            door.right_side = right;
            door.range = range;
            return go;
        }

        /// <summary>
        /// JumpSet, the road-end marker: one of its five sets shows by type (endSet3, the level
        /// finish, with the rings and an Animator); a trigger 6 wide and 4 deep.
        /// </summary>
        static GameObject MakeJumpSet()
        {
            GameObject go = Node("JumpSet");
            JumpSet set = go.AddComponent<JumpSet>();
            Material mat = Assets.Material("JumpSet");
            // Only jumpSet and endSet get a mesh; jointSet and endSet2 are empty groups.
            set.jumpSet = Node("jumpSet", go.transform);
            Mesh(Node("ramp", set.jumpSet.transform), mat);
            set.jointSet = Node("jointSet", go.transform);
            set.endSet = Node("endSet", go.transform);
            Mesh(Node("finish", set.endSet.transform), mat);
            set.endSet2 = Node("endSet2", go.transform);
            set.endSet3 = Node("endSet3", go.transform);
            // The Animator and the mesh share the model node inside endSet3.
            GameObject model = Node("model", set.endSet3.transform);
            model.AddComponent<Animator>();
            Mesh(model, mat);
            // Both rings start at the same spot, 3 units up.
            set.ring1 = Node("ring1", set.endSet3.transform, 0, 3, 0);
            set.ring2 = Node("ring2", set.endSet3.transform, 0, 3, 0);
            // endEffect hangs from the root rather than from any set, so it exists whichever set
            // is shown.
            set.endEffect = Particles("endEffect", go.transform);
            // The trigger is 6 wide and 4 deep, covering x -3 to 3 and z -2 to 2.
            Box(go, new Vector3(0, 0.5f, 0), new Vector3(6f, 3f, 4f));
            return go;
        }

        /// <summary>SpeedUpSet: the pad (speedUpObject holding a renderer) and its trigger.</summary>
        static GameObject MakeSpeedUpSet()
        {
            GameObject go = Node("SpeedUpSet");
            SpeedUpSet set = go.AddComponent<SpeedUpSet>();
            // The renderer sits one level down on "pad", so it is a child of speedUpObject rather
            // than on it.
            set.speedUpObject = Node("speedUpObject", go.transform);
            Mesh(Node("pad", set.speedUpObject.transform), Assets.Material("SpeedUp"));
            // The trigger is the same 1.6 wide as a gate's, so it catches only the ball in its own
            // lane.
            Box(go, new Vector3(0, 0.5f, 0), new Vector3(1.6f, 3f, 2f));
            return go;
        }

        /// <summary>
        /// The tunnel uses the caller's channel material. The two effects are separate children
        /// assigned to their own fields.
        /// </summary>
        static GameObject MakeChannel(Material channelMaterial)
        {
            GameObject go = Node("Channel");
            Channel channel = go.AddComponent<Channel>();
            Mesh(Node("tunnel", go.transform), channelMaterial);
            channel.effect1 = Particles("effect1", go.transform);
            channel.effect2 = Particles("effect2", go.transform);
            return go;
        }

        /// <summary>
        /// The renderer sits directly on the root with the shared building material, and no
        /// collider is added.
        /// </summary>
        static GameObject MakeSingleBuilding(Material buildingShared)
        {
            GameObject go = Node("SingleBuilding");
            Mesh(go, buildingShared);
            return go;
        }

        // ---- balls and trails ------------------------------------------------------------------

        /// <summary>
        /// Ball qiu_NN: a Skin class (01..06 in turn) and an Animator on the root, and the
        /// renderers its Skin reads, each with its own material (the skins edit sharedMaterial).
        /// </summary>
        static GameObject MakeBall(int index)
        {
            // The node name comes from the path's last part, and the texture and material names
            // below are built from it.
            string name = LastPart(ResourceManager.Balls_Path[index]);
            GameObject go = Node(name);
            // kind cycles from 1 to 6 with the index: index 0 gives 1, index 5 gives 6, index 6
            // gives 1 again, and index 13 gives 2.
            int kind = index % 6 + 1;
            // Both materials are new for every ball, so a skin editing its sharedMaterial changes
            // only its own ball.
            Material m1 = Assets.Material(name + "_m1");
            Material m2 = Assets.Material(name + "_m2");
            switch (kind)
            {
                case 1:
                    {
                        Skin01 s = go.AddComponent<Skin01>();
                        s.texture_red = Assets.Texture(name + "_red");
                        s.texture_blue = Assets.Texture(name + "_blue");
                        s.texture_yellow = Assets.Texture(name + "_yellow");
                        s.texture_purple = Assets.Texture(name + "_purple");
                        s.color_red = Red; s.color_blue = Blue; s.color_yellow = Yellow; s.color_purple = Purple;
                        break;
                    }
                case 2:
                    {
                        Skin02 s = go.AddComponent<Skin02>();
                        // Skin02's two colour sets are given the same four colours.
                        s.color1_red = Red; s.color1_blue = Blue; s.color1_yellow = Yellow; s.color1_purple = Purple;
                        s.color2_red = Red; s.color2_blue = Blue; s.color2_yellow = Yellow; s.color2_purple = Purple;
                        break;
                    }
                case 3:
                    {
                        Skin03 s = go.AddComponent<Skin03>();
                        s.texture_red = Assets.Texture(name + "_red");
                        s.texture_blue = Assets.Texture(name + "_blue");
                        s.texture_yellow = Assets.Texture(name + "_yellow");
                        s.texture_purple = Assets.Texture(name + "_purple");
                        break;
                    }
                case 4:
                    {
                        Skin04 s = go.AddComponent<Skin04>();
                        s.texture1_red = Assets.Texture(name + "_1red");
                        s.texture1_blue = Assets.Texture(name + "_1blue");
                        s.texture1_yellow = Assets.Texture(name + "_1yellow");
                        s.texture1_purple = Assets.Texture(name + "_1purple");
                        s.texture2_red = Assets.Texture(name + "_2red");
                        s.texture2_blue = Assets.Texture(name + "_2blue");
                        s.texture2_yellow = Assets.Texture(name + "_2yellow");
                        s.texture2_purple = Assets.Texture(name + "_2purple");
                        break;
                    }
                case 5:
                    {
                        Skin05 s = go.AddComponent<Skin05>();
                        s.texture_red = Assets.Texture(name + "_red");
                        s.texture_blue = Assets.Texture(name + "_blue");
                        s.texture_yellow = Assets.Texture(name + "_yellow");
                        s.texture_purple = Assets.Texture(name + "_purple");
                        s.color_red = Red; s.color_blue = Blue; s.color_yellow = Yellow; s.color_purple = Purple;
                        break;
                    }
                // kind is always 1 to 6 here, so this branch is kind 6.
                default:
                    {
                        Skin06 s = go.AddComponent<Skin06>();
                        s.texture_red = Assets.Texture(name + "_red");
                        s.texture_blue = Assets.Texture(name + "_blue");
                        s.texture_yellow = Assets.Texture(name + "_yellow");
                        s.texture_purple = Assets.Texture(name + "_purple");
                        s.color_red = Red; s.color_blue = Blue; s.color_yellow = Yellow; s.color_purple = Purple;
                        break;
                    }
            }
            // The Animator goes on the root for every kind, after the skin component.
            go.AddComponent<Animator>();
            // Kind 5 gets a single skinned "body" renderer with m1, and m2 is not attached to
            // anything. The other kinds get a mesh body with m1 and a mesh shell with m2.
            if (kind == 5)
            {
                SkinnedMeshRenderer skinned = Node("body", go.transform).AddComponent<SkinnedMeshRenderer>();
                skinned.sharedMaterial = m1;
            }
            else
            {
                Mesh(Node("body", go.transform), m1);
                Mesh(Node("shell", go.transform), m2);
            }
            return go;
        }

        /// <summary>TuoWei_N (and its _SD preview): TrailSkin01, two TrailRenderers, a ParticleSystem.</summary>
        static GameObject MakeTrailSkin(string name, int index)
        {
            GameObject go = Node(name);
            go.AddComponent<TrailSkin01>();
            // Each trail renderer gets its own material named after the skin, and the particle
            // child is added after both trails.
            TrailRenderer t1 = Node("trail1", go.transform).AddComponent<TrailRenderer>();
            t1.sharedMaterial = Assets.Material(name + "_trail1");
            TrailRenderer t2 = Node("trail2", go.transform).AddComponent<TrailRenderer>();
            t2.sharedMaterial = Assets.Material(name + "_trail2");
            Particles("particle", go.transform);
            return go;
        }
    }
}
