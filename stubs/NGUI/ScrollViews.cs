// Stand-in for NGUI's scrolling parts (UIScrollView, UIWrapContent, UIDragScrollView, UIGrid,
// UICenterOnClick): they hold their settings; a click on a UICenterOnClick item centres it at once.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
}

public class UICenterOnClick : MonoBehaviour
{
    // Moves the scroll view above this item so the item sits at its centre: the view's
    // localPosition.x becomes minus the item's, the view's panel clipOffset.x the item's.
    void OnClick()
    {
        if (transform.parent == null)
            return;
        UIScrollView view = NGUITools.FindInParents<UIScrollView>(transform.parent.gameObject);
        if (view == null)
            return;
        float x = transform.localPosition.x;
        Vector3 p = view.transform.localPosition;
        p.x = -x;
        view.transform.localPosition = p;
        UIPanel panel = view.GetComponent<UIPanel>();
        if (panel != null)
            panel.clipOffset = new Vector2(x, panel.clipOffset.y);
    }
}
