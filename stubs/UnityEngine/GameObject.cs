// Stand-in for Unity's UnityEngine.GameObject: a named node holding a Transform and components; SetActive,
// tags, layers, component lookup in Unity's order and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A node that holds a Transform and a list of components; activation, component adds, lookups
    /// and messages are handed to Engine.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_active = true;
        internal bool assetRoot;     // set on the root of a prefab (Engine.MakePrefab)
        internal bool dontDestroy;   // set on a root given to DontDestroyOnLoad
        string m_tag = "Untagged";

        /// <summary>
        /// Any int is accepted here, unlike Unity, where a layer outside 0 to 31 is rejected with
        /// an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            Engine.Attach(this, m_transform);
            Engine.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is stored here, unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        public bool CompareTag(string tag) { return m_tag == tag; }

        public bool activeSelf { get { return m_active; } }

        // Active when it and all its parents are active and it is in the scene (not a prefab asset).
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                Transform t = m_transform;
                while (true)
                {
                    if (!t.go.m_active) return false;
                    if (t.parentT == null) return !t.go.assetRoot;
                    t = t.parentT;
                }
            }
        }

        // Active along the chain of parents, whether in the scene or in a prefab.
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.parentT)
                    if (!t.go.m_active) return false;
                return true;
            }
        }

        public void SetActive(bool value) { Engine.SetActive(this, value); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(m_transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.go.ActiveChain) return;
            foreach (Component c in t.go.components)
                if (c is T) list.Add((T)(object)c);
            foreach (Transform child in t.children)
                Collect(child, includeInactive, list);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, value, options);
        }
    }
}
