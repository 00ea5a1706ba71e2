// Stand-in for DOTween's Tween and Tweener (DG.Tweening) and the settings extensions SetDelay, SetLoops
// and SetEase: a tween waits its delay, then plays its length once per loop (loops -1: forever);
// Kill stops it for good, nothing of it runs afterwards.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.Linear;
        internal bool killed;
        internal bool complete;
        internal bool inSequence;
        internal int createdFrame;

        private float delayPassed;
        private float position;
        private int loopsDone;
        private bool begun;

        // One loop's length in seconds.
        internal abstract float Length { get; }

        // Called when a loop starts (a tweener reads its start value here).
        internal abstract void Begin();

        // Shows the state at time pos (0..Length) within the loop.
        internal abstract void Render(float pos);

        public void Kill()
        {
            killed = true;
        }

        // Advances by dt seconds; true once the tween is over (finished or killed).
        internal bool Advance(float dt)
        {
            if (killed || complete)
                return true;
            if (delayPassed < delay)
            {
                delayPassed += dt;
                if (delayPassed < delay)
                    return false;
                dt = delayPassed - delay;
            }
            while (true)
            {
                if (!begun)
                {
                    begun = true;
                    position = 0f;
                    Begin();
                    if (killed)
                        return true;
                }
                position += dt;
                dt = 0f;
                if (position < Length)
                {
                    Render(position);
                    return killed;
                }
                float over = position - Length;
                Render(Length);
                if (killed)
                    return true;
                loopsDone++;
                if ((loops >= 0 && loopsDone >= loops) || Length <= 0f)
                {
                    complete = true;
                    return true;
                }
                begun = false;
                dt = over;
            }
        }
    }

    // A tween of one value of one target, made by the shortcut extensions. It reads its start value
    // when it starts; with duration 0 it sets the end at once.
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action readStart;
        private readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action readStart, Action<float> apply)
        {
            this.target = target;
            this.duration = duration < 0f ? 0f : duration;
            this.readStart = readStart;
            this.apply = apply;
        }

        internal override float Length
        {
            get { return duration; }
        }

        internal override void Begin()
        {
            if (target == null)
                return;
            readStart();
        }

        internal override void Render(float pos)
        {
            // A destroyed target is left alone.
            if (target == null)
                return;
            apply(duration > 0f ? Mathf.Clamp01(pos / duration) : 1f);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
