// Stand-in for NGUI's tweening (UITweener, TweenScale, UIPlayTween and AnimationOrTween.DisableCondition):
// tweeners play forward or back over duration after delay on unscaled time; a UIPlayTween plays the
// tweeners of its group and, when they are all done, disables its target if asked and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse,
        DoNotDisable,
        DisableAfterForward,
    }
}

// A tweener plays while it is enabled (a new one plays forward at once unless disabled), moving its
// factor from 0 to 1 (forward) or 1 to 0 (reverse); it disables itself at the end.
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    // Kept for callers; the stand-in plays linearly.
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

    private float factor;
    private bool forward = true;
    private bool started;
    private float delayLeft;
    private readonly List<Action> finishListeners = new List<Action>();

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward = true)
    {
        this.forward = forward;
        started = false;
        enabled = true;
    }

    // Back to the start of the current direction (0 forward, 1 reverse), applied at once.
    public void ResetToBeginning()
    {
        started = false;
        factor = forward ? 0f : 1f;
        Sample(factor);
    }

    // Jumps to the end of the given direction and stops (used for tweeners that cannot play).
    internal void Finish(bool forward)
    {
        this.forward = forward;
        factor = forward ? 1f : 0f;
        Sample(factor);
        enabled = false;
        FireFinished();
    }

    // Called once when the tweener next reaches its end.
    internal void AddFinishListener(Action listener)
    {
        finishListeners.Add(listener);
    }

    protected abstract void Sample(float factor);

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (!started)
        {
            started = true;
            delayLeft = delay;
        }
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            if (delayLeft > 0f)
                return;
            dt = -delayLeft;
            delayLeft = 0f;
        }
        float step = duration > 0f ? dt / duration : 1f;
        factor += forward ? step : -step;
        bool done = forward ? factor >= 1f : factor <= 0f;
        if (done)
            factor = forward ? 1f : 0f;
        Sample(factor);
        if (done)
        {
            enabled = false;
            FireFinished();
        }
    }

    private void FireFinished()
    {
        Action[] listeners = finishListeners.ToArray();
        finishListeners.Clear();
        foreach (Action listener in listeners)
            listener();
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public bool includeChildren;
    public bool resetOnPlay;
    public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private int playCount;

    // Plays the target's tweeners of tweenGroup (works whether this component is enabled or not).
    // Tweeners on objects that are not active in the hierarchy jump to their end at once.
    public void Play(bool forward)
    {
        GameObject target = tweenTarget != null ? tweenTarget : gameObject;
        if (forward && !target.activeSelf)
            target.SetActive(true);

        int play = ++playCount;
        UITweener[] all = includeChildren ? target.GetComponentsInChildren<UITweener>(true) : target.GetComponents<UITweener>();
        List<UITweener> running = new List<UITweener>();
        foreach (UITweener tw in all)
        {
            if (tw == null || tw.tweenGroup != tweenGroup)
                continue;
            if (!tw.gameObject.activeInHierarchy)
            {
                tw.Finish(forward);
                continue;
            }
            running.Add(tw);
        }

        if (running.Count == 0)
        {
            Finished(target, forward);
            return;
        }

        int left = running.Count;
        foreach (UITweener tw in running)
        {
            tw.AddFinishListener(() =>
            {
                if (play != playCount)
                    return;
                left--;
                if (left == 0)
                    Finished(target, forward);
            });
            tw.Play(forward);
            if (resetOnPlay)
                tw.ResetToBeginning();
        }
    }

    private void Finished(GameObject target, bool forward)
    {
        if ((forward && disableWhenFinished == AnimationOrTween.DisableCondition.DisableAfterForward)
            || (!forward && disableWhenFinished == AnimationOrTween.DisableCondition.DisableAfterReverse))
        {
            if (target != null)
                target.SetActive(false);
        }
        EventDelegate.Execute(onFinished);
    }
}
