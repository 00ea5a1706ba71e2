using UnityEngine;
/// <summary>
/// 顯示在Pop位置的UI基底
/// </summary>
public partial class BasePopRoot : BaseRoot {

    /// <summary>
    /// 關閉介面
    /// </summary>
    public void publicClose()
    {
        // Only this call hands the popup to ScreenManager, so overrides must call base for the
        // popup to close.
        ScreenManager.Instance.ClosePop(this);
    }
}
