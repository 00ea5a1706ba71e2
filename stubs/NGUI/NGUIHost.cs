// Stand-in for NGUI's input (UICamera's click delivery): the host calls Click for a tap on an object.
using System;
using System.Reflection;
using UnityEngine;

public static class NGUIHost
{
    // True when a click on go would reach something: a UIEventTrigger, UIButton, UIEventListener,
    // UICenterOnClick, or any script with an OnClick method.
    public static bool IsTappable(GameObject go)
    {
        if (go == null)
            return false;
        if (go.GetComponent<UIEventTrigger>() != null || go.GetComponent<UIButton>() != null
            || go.GetComponent<UIEventListener>() != null || go.GetComponent<UICenterOnClick>() != null)
            return true;
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            if (script != null && HasOnClick(script.GetType()))
                return true;
        }
        return false;
    }

    // A click: the OnClick message to go's scripts, then its UIEventListener.onClick(go).
    public static void Click(GameObject go)
    {
        if (go == null)
            return;
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null)
            listener.onClick(go);
    }

    private static bool HasOnClick(Type type)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
            | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name == "OnClick")
                    return true;
            }
        }
        return false;
    }
}
