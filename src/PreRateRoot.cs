/*
 * A rating prompt: accepting opens rating, while closing reports declining instead.
 */
using UnityEngine;

public class PreRateRoot : BasePopRoot
{
    public void LoveIt()
    {
        // This calls the base Close, bypassing the override that reports a decline.
        base.Close();
        GameManager.Instance.uiManager.Rate();
    }

	public override void Close () 
	{
		base.Close ();
        GameManager.Instance.uiManager.RateNotReally();
	}
}
