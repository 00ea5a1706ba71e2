// Stand-in for Unity's sound types, which sound nothing: UnityEngine.AudioClip (a name and a length) and
// AudioSource (plays from Play until Stop or Pause, or until the clip's length of unscaled time has passed).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (loop) return true;
                float length = clip == null ? 0f : clip.length;
                return Time.unscaledTime - startedAt < length;
            }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }
}
