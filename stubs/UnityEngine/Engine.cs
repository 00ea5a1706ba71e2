// Stand-in for the Unity player loop itself (no such class exists in Unity): keeps the live objects, builds
// scenes with callbacks held back, runs frames (time, triggers, Start/Update, Invoke and coroutines,
// LateUpdate, pending destroys, scene loading), clones objects for Instantiate and finds callbacks by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Frame adds this fixed step to the time on every call, unlike Unity, where deltaTime
        /// follows the real time each frame took.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int building;
        internal static AsyncOperation pendingLoad;

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string name;
            public float time;
        }

        public static bool Building { get { return building > 0; } }

        // ---- set-up hooks for the host and tests ----

        public static void Reset()
        {
            Debug.LastException = null;
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            foreach (Object o in resources.Values) o.destroyed = true;
            objects.Clear();
            colliders.Clear();
            resources.Clear();
            builders.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            building = 0;
            pendingLoad = null;
            Triggers.Clear();
            Time.Reset();
            Input.Reset();
        }

        public static void SetSceneBuilder(int index, Action builder) { builders[index] = builder; }

        public static void LoadScene(int index)
        {
            foreach (GameObject root in SceneRoots())
                if (!root.dontDestroy) DestroyGameObject(root);
            Compact();
            Action builder;
            if (!builders.TryGetValue(index, out builder))
                throw new InvalidOperationException("no builder for scene " + index);
            building++;
            try { builder(); }
            finally { building--; }
            List<GameObject> all = new List<GameObject>(objects);
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in Scripts(go))
                    if (!mb.destroyed && go.activeInHierarchy) DoAwake(mb);
            }
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in Scripts(go)) DoEnable(mb);
            }
        }

        public static GameObject MakePrefab(GameObject go)
        {
            Transform t = go.transform;
            if (t.parentT != null)
            {
                Vector3 p = t.position, s = t.lossyScale;
                Quaternion r = t.rotation;
                t.parentT.children.Remove(t);
                t.parentT = null;
                t.localPosition = p;
                t.localRotation = r;
                t.localScale = s;
            }
            go.assetRoot = true;
            return go;
        }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        internal static Object LoadResource(string path)
        {
            Object o;
            if (path != null && resources.TryGetValue(path, out o) && !o.destroyed) return o;
            return null;
        }

        public static void SetPointer(bool down, Vector3 screenPosition) { Input.Set(down, screenPosition); }

        public static IList<GameObject> SceneRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.destroyed && go.transform.parentT == null && !go.assetRoot) roots.Add(go);
            return roots;
        }

        // ---- the frame ----

        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.NextFrame();

            // Start runs before a script's first trigger message and first Update.
            List<MonoBehaviour> list = RunningScripts();
            foreach (MonoBehaviour mb in list) StartOnce(mb);
            Triggers.Check();
            foreach (MonoBehaviour mb in list)
            {
                StartOnce(mb);
                if (mb.started && mb.enableCalled && !mb.destroyed) Call(mb, "Update");
            }

            RunInvokes();
            RunCoroutines();

            foreach (MonoBehaviour mb in RunningScripts())
                if (mb.started && mb.enableCalled && !mb.destroyed) Call(mb, "LateUpdate");

            if (pendingDestroy.Count > 0)
            {
                List<Object> doomed = new List<Object>(pendingDestroy);
                pendingDestroy.Clear();
                foreach (Object o in doomed) DestroyNow(o);
            }
            Compact();

            AsyncOperation op = pendingLoad;
            if (op != null)
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    pendingLoad = null;
                    LoadScene(op.sceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        static void StartOnce(MonoBehaviour mb)
        {
            if (mb.started || !mb.enableCalled || mb.destroyed) return;
            mb.started = true;
            object r = CallMethod(mb, "Start", null, false);
            if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r);
        }

        static List<MonoBehaviour> RunningScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.enableCalled) list.Add(mb);
                }
            }
            return list;
        }

        static List<MonoBehaviour> Scripts(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in go.components)
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            colliders.RemoveAll(c => c.destroyed);
        }

        // ---- objects and components ----

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is Collider) colliders.Add((Collider)c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && !Building && go.activeInHierarchy)
            {
                DoAwake(mb);
                DoEnable(mb);
            }
            return c;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_active == value) return;
            bool was = go.activeInHierarchy;
            go.m_active = value;
            ActiveMaybeChanged(go, was);
        }

        // Runs OnEnable (and a first Awake) or OnDisable down the hierarchy when its activeInHierarchy changed.
        internal static void ActiveMaybeChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || Building) return;
            if (now) Activate(go.transform);
            else Deactivate(go.transform, true);
        }

        static void Activate(Transform t)
        {
            if (!t.go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in Scripts(t.go))
            {
                if (mb.destroyed || !t.go.activeInHierarchy) continue;
                DoAwake(mb);
                DoEnable(mb);
            }
            foreach (Transform c in t.children.ToArray()) Activate(c);
        }

        static void Deactivate(Transform t, bool top)
        {
            if (!top && !t.go.m_active) return; // was inactive already, and so was everything under it
            foreach (MonoBehaviour mb in Scripts(t.go))
            {
                StopCoroutines(mb);
                DoDisable(mb);
            }
            foreach (Transform c in t.children.ToArray()) Deactivate(c, false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if ((object)mb == null || Building || IsNullGo(b) || !b.go.activeInHierarchy) return;
            if (b.m_enabled) DoEnable(mb);
            else DoDisable(mb);
        }

        static bool IsNullGo(Component c) { return (object)c.go == null || c.go.destroyed; }

        static void DoAwake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        static void DoEnable(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.awoken || mb.enableCalled || !mb.m_enabled || !mb.go.activeInHierarchy) return;
            mb.enableCalled = true;
            Call(mb, "OnEnable");
        }

        static void DoDisable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void Destroy(Object o, bool immediate)
        {
            if (Object.IsNull(o)) return;
            // Nothing is logged here, unlike Unity, which logs an error when a Transform is passed
            // to Destroy.
            if (o is Transform) return; // a Transform goes only with its GameObject
            if (immediate) DestroyNow(o);
            else if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject) DestroyGameObject((GameObject)o);
            else if (o is Component) DestroyComponent((Component)o);
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            List<Transform> all = new List<Transform>();
            Gather(go.transform, all);
            if (go.activeInHierarchy) Deactivate(go.transform, true);
            foreach (Transform t in all)
                foreach (MonoBehaviour mb in Scripts(t.go))
                    if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            foreach (Transform t in all)
            {
                t.go.destroyed = true;
                foreach (Component c in t.go.components) c.destroyed = true;
            }
            if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
        }

        static void Gather(Transform t, List<Transform> all)
        {
            all.Add(t);
            foreach (Transform c in t.children) Gather(c, all);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                StopCoroutines(mb);
                DoDisable(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.go.components.Remove(c);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if ((object)srcGo == null && original is Component) srcGo = ((Component)original).go;
            if ((object)srcGo == null)
            {
                Material m = original as Material;
                if ((object)m != null) return new Material(m) { name = m.name + "(Clone)" };
                return original.CloneAsset();
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            clone.name = srcGo.name + "(Clone)";
            Transform ct = clone.transform;
            ct.position = srcGo.transform.position;
            ct.rotation = srcGo.transform.rotation;
            if (!Building && clone.activeInHierarchy) Activate(ct);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.m_active = src.m_active;
            go.layer = src.layer;
            go.tag = src.tag;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, n);
                if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
                map[c] = n;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.go, map);
                cc.transform.parentT = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        // Copies public and [SerializeField] fields; references into the original hierarchy go to the copy.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                     && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Copied(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        // Like Unity's serializer: values, strings, engine objects, arrays and lists; other classes (tweens,
        // delegates, dictionaries) are not copied, so the copy keeps its own initial value.
        static bool Copied(Type t)
        {
            // Each struct passes this test, while a class marked [Serializable] does not. A clone
            // therefore keeps that class field's initial value, unlike Unity, which copies the
            // serialized fields of such classes and skips a custom struct without [Serializable].
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Array a = v as Array;
            if (a != null)
            {
                // A multidimensional array is shallow-cloned here. Unity does not serialize such
                // arrays, so there the copy would keep its initial value.
                if (a.Rank != 1) return a.Clone();
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) n.Add(CopyValue(e, map));
                return n;
            }
            return v;
        }

        // ---- messages and callbacks ----

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methodCache[type] = byName;
            }
            string key = withArg ? name + "/1" : name;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1) continue;
                    if (found == null || n == (withArg ? 1 : 0)) found = m;
                }
            }
            byName[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string name) { CallMethod(mb, name, null, false); }

        // Calls the named method (0 or 1 parameter) on the script; exceptions are logged, as Unity does.
        internal static object CallMethod(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, withArg);
            if (m == null) return null;
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                object a = arg;
                if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
                args = new object[] { a };
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string name, object arg, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (MonoBehaviour mb in Scripts(go))
                {
                    if (mb.destroyed || FindMethod(mb.GetType(), name, arg != null) == null) continue;
                    received = true;
                    CallMethod(mb, name, arg, arg != null);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Sends a callback with one argument to the enabled scripts of an active object.
        internal static void Notify(GameObject go, string name, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in Scripts(go))
                if (mb.enableCalled && !mb.destroyed) CallMethod(mb, name, arg, true);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            invokes.Add(new InvokeEntry { target = mb, name = name, time = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(e => ReferenceEquals(e.target, mb) && (name == null || e.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Exists(e => ReferenceEquals(e.target, mb) && (name == null || e.name == name));
        }

        static void RunInvokes()
        {
            List<InvokeEntry> due = invokes.FindAll(e => e.time <= Time.time);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (InvokeEntry e in due)
            {
                if (!invokes.Contains(e)) continue;
                invokes.Remove(e);
                if (!e.target.destroyed) Call(e.target, e.name);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine co = new Coroutine(mb, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, mb)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (co.Ready()) co.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
