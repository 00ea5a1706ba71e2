// Stand-in for Unity's UnityEngine.ParticleSystem and Animator, which only hold their state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Play and Stop only set isPlaying; unlike Unity's, no particles are emitted.
    /// </summary>
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state;

        public void Play(string stateName) { state = stateName; }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }
}
