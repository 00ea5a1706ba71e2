/*
 * Gives pop-up windows a scale animation on the child "BackgoundSprite", using iTween. Open runs
 * onOpen and then OpenAnimation, and Close runs onClose and then CloseAnimation. Both hooks look
 * up the background widget and collider again and switch the collider off. Only the end of the
 * open tween switches it back on. Closing calls publicClose 0.3 seconds later.
 */
using UnityEngine;
using DG.Tweening;

//作为弹出类的基类
public partial class BasePopRoot : BaseRoot {
	public UIWidget bkImage;
	public BoxCollider bkCollider;
	public override void Close()
	{
		onClose ();
		CloseAnimation();
	}
	public override void onClose()
	{
		base.onClose();
		bkImage   = transform.Find("BackgoundSprite").gameObject.GetComponent<UIWidget>();
		bkCollider = transform.Find("BackgoundSprite").gameObject.GetComponent<BoxCollider>();
		bkCollider.enabled=false;
	}

	private void CloseAnimation()
	{
		iTween.ScaleTo(bkImage.gameObject, iTween.Hash ("scale" , new Vector3 (0.2f, 0.2f, 1), "oncomplete", "Callback", "time", 0.3f));
		// The delay equals the 0.3-second shrink, so publicClose runs after the background has
		// shrunk.
		Invoke ("QuotePopRoot", 0.3f);
	}
	public override void Open()
	{
		onOpen ();
		OpenAnimation();
	}
	/// <summary>
	/// Declared with new, so a call through a BaseRoot reference reaches the base onOpen instead of
	/// this one.
	/// </summary>
	public new void onOpen()
	{
		base.onOpen();
		bkImage   = transform.Find("BackgoundSprite").gameObject.GetComponent<UIWidget>();
		bkCollider = transform.Find("BackgoundSprite").gameObject.GetComponent<BoxCollider>();
		bkCollider.enabled=false;
	}

	private void OpenAnimation()
	{
		// The sprite starts at 0.1 scale so that easeOutBack grows it to full size with a small
		// overshoot.
		bkImage.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		iTween.ScaleTo(bkImage.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3f, "islocal", true, "easeType", iTween.EaseType.easeOutBack, "oncomplete", "AnimationComplete"));
	}
	void QuotePopRoot()
	{
		publicClose ();
	}
	void AnimationComplete()
	{
		bkCollider.enabled=true;
	}
}
