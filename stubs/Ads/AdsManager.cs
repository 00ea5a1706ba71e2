// Stand-in for the ads SDK's AdsManager: there are no ads. playVideoAds acts as a rewarded video watched
// to the end: 0.5 s of unscaled time later it sends method(new SendInfo { isScucc = true }) to target
// (no receiver required), driven by a hidden updater object "[Ads]" (DontDestroyOnLoad).
// clearLogoRequest and requestCPIndex do nothing.
using System.Collections.Generic;
using UnityEngine;

public class AdsManager
{
    public enum VIDEO_TYPE_INDEX
    {
        VIDEO_INDEX0,
        VIDEO_INDEX1,
        VIDEO_INDEX2,
    }

    private const float VideoSeconds = 0.5f;

    private class PendingVideo
    {
        public GameObject target;
        public string method;
        public float left;
    }

    private static readonly AdsManager instance = new AdsManager();
    private readonly List<PendingVideo> pending = new List<PendingVideo>();
    private GameObject updater;

    public static AdsManager Instance
    {
        get { return instance; }
    }

    public void playVideoAds(GameObject target, string method, VIDEO_TYPE_INDEX index)
    {
        if (updater == null)
        {
            pending.Clear();
            updater = new GameObject("[Ads]");
            updater.AddComponent<AdsUpdater>();
            Object.DontDestroyOnLoad(updater);
        }
        pending.Add(new PendingVideo { target = target, method = method, left = VideoSeconds });
    }

    public void clearLogoRequest()
    {
    }

    public void requestCPIndex()
    {
    }

    internal void Tick(float dt)
    {
        foreach (PendingVideo video in pending.ToArray())
        {
            video.left -= dt;
            if (video.left > 0f)
                continue;
            pending.Remove(video);
            if (video.target != null && !string.IsNullOrEmpty(video.method))
                video.target.SendMessage(video.method, new SendInfo { isScucc = true }, SendMessageOptions.DontRequireReceiver);
        }
    }

    internal class AdsUpdater : MonoBehaviour
    {
        void Update()
        {
            Instance.Tick(Time.unscaledDeltaTime);
        }
    }
}
