/*
 * Lock pop-up for a store item that shows either a wheel with its coin price or a trail with its
 * unlock condition and progress. Each Show method switches to its group, fills it in and shows the
 * pop-up through ScreenManager.
 */
using UnityEngine;
using DG.Tweening;

public class LockedRoot : BasePopRoot 
{
	public StoreRoot storeRoot;
	public GameObject WheelGroup;
	public UISprite	WheelSprite;
	public UILabel 	WheelPriceLabel;
	public GameObject TrailGroup;		//特效显示部分
	public UISprite TrailSprite;
	public UILabel UnlockConditionLabel;
	public UILabel UnlockProgressLabel;
	public UIProgressBar UnlockProgressBar;
	private int real_wheel_num = 0;
	private int trail_num;

	public void ShowWheelLock(int wheel_num)
	{
		WheelGroup.SetActive (true);
		TrailGroup.SetActive (false);
		// The wheel_num argument is mapped through WHEEL_ORDER, and the result is used for the
		// sprite, the price and a later Buy.
		real_wheel_num = GameData.WHEEL_ORDER [wheel_num];
        // D2 pads to two digits, so 3 gives "UI_Customize_Ball03".
        WheelSprite.spriteName = "UI_Customize_Ball" + string.Format("{0:D2}", real_wheel_num);
        WheelPriceLabel.text = GameData.WHEEL_PRICE [real_wheel_num] + "";
		MonoSingleton<ScreenManager>.Instance.ShowPop (this);

	}


	public void ShowTrailLock(int trail_num)
	{
		WheelGroup.SetActive (false);
		TrailGroup.SetActive (true);
		this.trail_num = trail_num;
		// The sprite uses trail_num+1, so 0 gives "UI_Customize_Trail01", while the condition text
		// is looked up through TRAIL_ORDER.
		TrailSprite.spriteName = "UI_Customize_Trail" + string.Format("{0:D2}",trail_num+1);
		UnlockConditionLabel.text = GameData.TRAIL_CONDITION[GameData.TRAIL_ORDER[trail_num]];
		UnlockProgressLabel.text = GameData.Instance.getTrailProgressString (trail_num);
		UnlockProgressBar.value = GameData.Instance.getTrailProgressValue (trail_num);
		MonoSingleton<ScreenManager>.Instance.ShowPop (this);

	}


	public void Buy()
	{
		// Buys the wheel set by the last ShowWheelLock. The unlock and the store refresh happen
		// only when costCoin returns true, and the pop-up closes either way.
		if (GameData.Instance.costCoin(GameData.WHEEL_PRICE [real_wheel_num])) {
			GameData.Instance.SetWheelUnlock (real_wheel_num);
			storeRoot.UpdateBuyWheel();
		}
		MonoSingleton<ScreenManager>.Instance.ClosePop ();
	}
	
}
