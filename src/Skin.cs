/*
 * Base skin component: ChangeShape, Blink and Invincible are empty hooks for subclasses, while the
 * two invincible sequences live here so InvincibleOff can kill them for any subclass.
 */
using UnityEngine;
using DG.Tweening;


public class Skin : MonoBehaviour {

	protected Sequence invincible_sequence1;
	protected Sequence invincible_sequence2;

	public virtual void ChangeShape(Shape shape)
	{
		
	}

	public virtual void Blink(bool isOut, float interval_time, float change_time)
	{

	}

	public virtual void Invincible()
	{

	}

	public virtual void InvincibleOff()
	{
		// Nulling each field after Kill lets repeat calls skip sequences that are already stopped.
		if (invincible_sequence1 != null)
		{
			invincible_sequence1.Kill();
			invincible_sequence1 = null;
		}

		if (invincible_sequence2 != null)
		{
			invincible_sequence2.Kill();
			invincible_sequence2 = null;
		}
	}

	// The blink loops drive shared materials, so they end with the skin.
	void OnDestroy()
	{
		InvincibleOff();
	}
		
}
