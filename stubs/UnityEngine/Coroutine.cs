// Stand-in for Unity's coroutine types: UnityEngine.YieldInstruction, Coroutine, WaitForSeconds (scaled
// time), WaitForEndOfFrame (here: the next frame) and AsyncOperation (scene loading progress).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A Coroutine steps its enumerator stack until something is yielded. Null, WaitForEndOfFrame
    /// and any other object not handled in Step hold it back only until a later frame, whereas
    /// Unity resumes after WaitForEndOfFrame at the end of the same frame.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int waitFrame = -1;
        float waitUntil;
        object waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (Time.frameCount <= waitFrame) return false;
            if (Time.time < waitUntil) return false;
            if (waitFor is Coroutine && !((Coroutine)waitFor).done) return false;
            if (waitFor is AsyncOperation && !((AsyncOperation)waitFor).isDone) return false;
            return true;
        }

        internal void Step()
        {
            waitFrame = -1;
            waitUntil = 0f;
            waitFor = null;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                waitFrame = Time.frameCount;
                if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is Coroutine || y is AsyncOperation) waitFor = y;
                return;
            }
            done = true;
        }
    }
}
