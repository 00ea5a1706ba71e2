// Stand-in for NGUI's UISpriteAnimation: no frames are drawn; it counts its frames on unscaled time.
// It plays when enabled (and again on Play) and isPlaying is true until frameCount / framesPerSecond
// seconds have passed.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int frameCount = 30;
    public int framesPerSecond = 30;

    private bool playing = true;
    private float elapsed;

    public bool isPlaying
    {
        get { return playing; }
    }

    public void Play()
    {
        playing = true;
        elapsed = 0f;
    }

    void Update()
    {
        if (!playing)
            return;
        elapsed += Time.unscaledDeltaTime;
        float length = framesPerSecond > 0 ? (float)frameCount / framesPerSecond : 0f;
        if (elapsed >= length)
            playing = false;
    }
}
