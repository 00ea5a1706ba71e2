using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 顯示在Pop位置的UI基底
/// </summary>
public class BasePopRoot : BaseRoot {

    /// <summary>
    /// 關閉介面
    /// </summary>
    public virtual void Close()
    {
        // Only this call hands the popup to ScreenManager, so overrides must call base for the
        // popup to close.
        ScreenManager.Instance.ClosePop(this);
    }
}
