// Stand-in for DOTween's entry point (DG.Tweening.DOTween) and its driver: every tween that plays by
// itself is advanced once a frame on scaled time (Time.deltaTime) by a hidden updater object
// "[DOTween]" (DontDestroyOnLoad), created on demand and again after Engine.Reset destroyed it.
// Tweens start on the frame after the one they were made in.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Kept for callers; every ease plays linearly here.
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InBack,
        OutBack,
        InOutBack,
    }

    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();
        private static GameObject updater;

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Register(s);
            return s;
        }

        // Every new tween plays by itself until it is appended to a sequence.
        internal static void Register(Tween t)
        {
            if (updater == null)
            {
                // A missing updater means a fresh world: the old tweens belonged to destroyed objects.
                active.Clear();
                updater = new GameObject("[DOTween]");
                updater.AddComponent<DOTweenUpdater>();
                Object.DontDestroyOnLoad(updater);
            }
            t.createdFrame = Time.frameCount;
            active.Add(t);
        }

        internal static void Tick(float dt)
        {
            if (dt <= 0f)
                return;
            int frame = Time.frameCount;
            Tween[] snapshot = active.ToArray();
            foreach (Tween t in snapshot)
            {
                if (t.killed || t.inSequence)
                {
                    active.Remove(t);
                    continue;
                }
                if (t.createdFrame == frame)
                    continue;
                if (t.Advance(dt))
                    active.Remove(t);
            }
        }
    }

    internal class DOTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }
    }
}
