// Stand-in for iTween: Hash builds the argument table; ScaleTo scales a GameObject's localScale to
// "scale" over "time" seconds (unscaled time, linear whatever "easeType" says; "islocal" changes
// nothing for a scale), then sends the "oncomplete" message to that object without requiring a
// receiver. A hidden updater object "[iTween]" (DontDestroyOnLoad) drives the tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        spring,
        punch,
    }

    private class ScaleTween
    {
        public GameObject target;
        public Vector3 from;
        public Vector3 to;
        public float time;
        public float elapsed;
        public string onComplete;
    }

    private static readonly List<ScaleTween> tweens = new List<ScaleTween>();
    private static GameObject updater;

    // Pairs of key and value: Hash("scale", v, "time", 0.3f, ...).
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // A new ScaleTo on an object replaces the one still running on it.
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        if (target == null || args == null)
            return;
        if (updater == null)
        {
            tweens.Clear();
            updater = new GameObject("[iTween]");
            updater.AddComponent<ITweenUpdater>();
            UnityEngine.Object.DontDestroyOnLoad(updater);
        }
        tweens.RemoveAll(t => t.target == target);
        ScaleTween tween = new ScaleTween();
        tween.target = target;
        tween.from = target.transform.localScale;
        tween.to = args.ContainsKey("scale") ? (Vector3)args["scale"] : tween.from;
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.onComplete = args.ContainsKey("oncomplete") ? args["oncomplete"] as string : null;
        tweens.Add(tween);
    }

    internal static void Tick(float dt)
    {
        foreach (ScaleTween tween in tweens.ToArray())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += dt;
            float f = tween.time > 0f ? Mathf.Clamp01(tween.elapsed / tween.time) : 1f;
            tween.target.transform.localScale = tween.from + (tween.to - tween.from) * f;
            if (f < 1f)
                continue;
            tweens.Remove(tween);
            if (!string.IsNullOrEmpty(tween.onComplete))
                tween.target.SendMessage(tween.onComplete, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    internal class ITweenUpdater : MonoBehaviour
    {
        void Update()
        {
            Tick(Time.unscaledDeltaTime);
        }
    }
}
