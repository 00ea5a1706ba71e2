/*
 * Runs a UI panel's enter and exit animations through two UIPlayTween components that initPt adds
 * to this object once. Group 5 plays forward on ComeIn and in reverse on Leave, and group 6 plays
 * forward on Leave2. Each call sets which component is enabled, and AddFinishDelegate relies on
 * that to pick where finish callbacks go. Open, Close and their on-hooks are virtual entry points
 * for subclasses.
 */
using UnityEngine;

public class BaseRoot : MonoBehaviour
{

    UIPlayTween pt;
    UIPlayTween pt_leave;

    /// <summary>
    /// Protected so subclasses can set it; IsSpecialLeave only reads it.
    /// </summary>
    protected bool isSpecial_leave = false;//是否是特例的退出

    void Awake()
    {
        initPt();
    }

    /// <summary>
    /// 需要注意的是  如果在动画播放的时候再次进行调用的话  会出现位置偏移的问题
    /// </summary>
    public void ComeIn()
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(false);

        // SetActive(true) on an inactive object runs Awake first, so both play tweens exist by the
        // next step.
        gameObject.SetActive(true);

        // initPt adds components only while a field is null, so calling it after Awake adds
        // nothing.
        initPt();

        // Keeps the object active once the forward play ends.
        pt.disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
        pt.Play(true);
    }

    public void Leave()
    {
        pt_leave.enabled = false;
        pt.enabled = true;

        // The object is deactivated only after the reverse play ends, so the exit animation stays
        // visible.
        pt.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterReverse;
        pt.Play(false);
    }

    /// <summary>
    /// 给动画添加委托  尤其是反向播放的委托
    /// </summary>
    /// <param name="finishDelegate"></param>
    public void AddFinishDelegate(EventDelegate finishDelegate)
    {
        initPt();

        // Leave2 disables pt and Leave enables it again, so after Leave2 delegates go to the group
        // 6 exit, otherwise to group 5. Choose the exit before adding.
        if (pt.enabled == true)
        {
            EventDelegate.Add(pt. onFinished, finishDelegate, finishDelegate.oneShot);
        }
        else
        {
            EventDelegate.Add(pt_leave.onFinished, finishDelegate, finishDelegate.oneShot);
        }

    }

    /// <summary>
    /// 清理所有的动画委托  防止委托被错误调用
    /// </summary>
    public void ClearFinishDelegate()
    {
        initPt();

        pt. onFinished.Clear();
        pt_leave.onFinished.Clear();
    }

    public void Leave2()
    {

        pt.enabled = false;
        pt_leave.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
        pt_leave.Play(true);
    }

    void initPt()
    {
        if (pt == null)
        {
            pt = gameObject.AddComponent<UIPlayTween>();
            pt.includeChildren = true;
            // Only child tweeners in group 5 respond to pt; exit tweens use group 6 below.
            pt.tweenGroup = 5;
            pt.resetOnPlay = true;//每次播放都要重置UITween动画组件
        }

        if (pt_leave == null)
        {
            pt_leave = gameObject.AddComponent<UIPlayTween>();
            pt_leave.includeChildren = true;
            pt_leave.tweenGroup = 6;
            pt_leave.resetOnPlay = true;//每次播放都要重置UITween动画组件
        }
    }

    public bool IsSpecialLeave()
    {
        return isSpecial_leave;
    }

    public virtual void Open()
    {
        onOpen();
    }

    public virtual void Close()
    {
        onClose();
    }

    public virtual void onOpen()
    {
        // Open only activates the object and does not play the enter tweens; ComeIn does that.
        gameObject.SetActive(true);
    }

    public virtual void onClose()
    {
    }


}
