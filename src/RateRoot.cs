/*
 * Saves that rating happened, opens platform rating, then closes the popup.
 */
using UnityEngine;

public class RateRoot : BasePopRoot
{
    public void Rate()
    {
        GameData.Instance.setRate();
        Platform.Rating();
        ScreenManager.Instance.ClosePop();
    }

}
