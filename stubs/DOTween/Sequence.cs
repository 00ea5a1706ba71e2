// Stand-in for DOTween's Sequence (DG.Tweening): a timeline of tweens, intervals and callbacks, each
// placed after what was appended before it.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private class Entry
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool begun;
            public bool done;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float length;

        internal Sequence()
        {
        }

        internal override float Length
        {
            get { return length; }
        }

        // Adds t after everything before it; t no longer plays by itself.
        public Sequence Append(Tween t)
        {
            if (t == null)
                return this;
            t.inSequence = true;
            length += t.delay;
            entries.Add(new Entry { at = length, tween = t });
            // Only one loop's length is counted, and Render plays the tween once, so SetLoops on
            // an appended tween is ignored in this stub; real DOTween plays a finite loop count
            // inside a sequence and turns infinite loops into one.
            length += t.Length;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            if (interval > 0f)
                length += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            entries.Add(new Entry { at = length, callback = callback });
            return this;
        }

        internal override void Begin()
        {
            foreach (Entry e in entries)
            {
                e.begun = false;
                e.done = false;
            }
        }

        internal override void Render(float pos)
        {
            foreach (Entry e in entries)
            {
                if (killed)
                    return;
                if (e.at > pos)
                    break;
                if (e.done)
                    continue;
                if (e.callback != null)
                {
                    e.done = true;
                    e.callback();
                    continue;
                }
                if (e.tween == null || e.tween.killed)
                {
                    e.done = true;
                    continue;
                }
                if (!e.begun)
                {
                    e.begun = true;
                    e.tween.Begin();
                }
                float local = pos - e.at;
                if (local >= e.tween.Length)
                {
                    e.tween.Render(e.tween.Length);
                    e.done = true;
                }
                else
                {
                    e.tween.Render(local);
                }
            }
        }
    }
}
