// Stand-in for Unity's small value types: UnityEngine.Rect, Bounds, LayerMask, Keyframe and the AnimationCurve class.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public int value;

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        // Names get numbers from 8 up in the order they are first asked for.
        public static int NameToLayer(string name)
        {
            int n;
            // An unknown name is given a new number here; Unity returns -1 for a name that is not
            // in its layer settings, and only Default is known here, not Unity's other built-in
            // layers such as Water.
            if (!layers.TryGetValue(name, out n))
            {
                n = 7 + layers.Count;
                layers[name] = n;
            }
            return n;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Keys joined by straight lines (no tangents); before the first and after the last key the end values hold.
    public class AnimationCurve
    {
        readonly List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            foreach (Keyframe k in keys) AddKey(k);
        }

        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < keyList.Count && keyList[i].time < key.time) i++;
            if (i < keyList.Count && keyList[i].time == key.time) return -1;
            keyList.Insert(i, key);
            return i;
        }

        public float Evaluate(float t)
        {
            if (keyList.Count == 0) return 0f;
            if (t <= keyList[0].time) return keyList[0].value;
            for (int i = 1; i < keyList.Count; i++)
            {
                if (t <= keyList[i].time)
                {
                    Keyframe a = keyList[i - 1], b = keyList[i];
                    return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            }
            return keyList[keyList.Count - 1].value;
        }
    }
}
