// Stand-in for NGUI's click receivers (UIButtonColor, UIButton, UIEventTrigger, UIEventListener):
// they record state and colours and run their delegates when a click reaches them (see NGUIHost).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;

    [SerializeField] private State currentState = State.Normal;

    public State state
    {
        get { return currentState; }
        set { SetState(value, false); }
    }

    // Records the state; nothing is drawn, so immediate makes no difference.
    public void SetState(State state, bool immediate)
    {
        currentState = state;
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    // Called by NGUIHost.Click with the clicked object.
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
