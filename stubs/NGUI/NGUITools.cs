// Stand-in for NGUI's NGUITools: only FindInParents, the search up the hierarchy.
using UnityEngine;

public static class NGUITools
{
    // The first T on go or on one of its parents, or null.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
            return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }
}
