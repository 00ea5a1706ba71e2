/*
 * Every frame, scales this item between 0.8 and 1.0 by how near its grid-scaled x plus the scroll
 * view's x offset is to zero. The parent scroll view and grid are found once and cached, and
 * nothing changes while either is missing.
 */
using UnityEngine;
using DG;
using DG.Tweening;

public class TestscrollViewScale : MonoBehaviour {

  UIScrollView scrollView;
  UIGrid uiGrid;

    // Use this for initialization
  void Start() {

    }

  public void UpdateScale()
  {
    if (scrollView == null)
    {
      scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }
    if (scrollView == null)
    {
      return;
    }

    if (uiGrid == null)
    {
      uiGrid = NGUITools.FindInParents<UIGrid>(gameObject);
    }
    if (uiGrid == null)
    {
      return;
    }

    Vector3 temp = Vector3.zero;

    float realPos = this.transform.localPosition.x * uiGrid.transform.localScale.x + scrollView.transform.localPosition.x;
    float realDis = Mathf.Abs(Mathf.RoundToInt(realPos));
    if (realDis <= uiGrid.cellWidth)
    {
      // With cellWidth 200 and realDis 50, dis is 0.75, so scale becomes 0.95.
      float dis = (uiGrid.cellWidth - realDis) / uiGrid.cellWidth;
      float scale = 0.8f + 0.2f * dis;
      // Skips setting the scale when the change is negligible.
      if (Mathf.Abs(scale - this.transform.localScale.x) >= 0.0001f)
      {
        temp.Set(scale, scale, 1);
        this.transform.localScale = temp;
      }
    }
    else
    {
      temp.Set(0.8f, 0.8f, 1);
      this.transform.localScale = temp;
    }
  }

  // Update is called once per frame
  void Update () {
      UpdateScale();
    }
}
