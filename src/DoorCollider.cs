/*
 * Scores a pass through the door when the player enters, unless the game is over or the player is
 * invincible.
 */
using UnityEngine;

public class DoorCollider : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("Player")) {
			if (!MonoSingleton<GameManager>.Instance.getGameOver ()
			    && !MonoSingleton<GameManager>.Instance.getPlayer ().getInvincible ()) {
				MonoSingleton<GameManager>.Instance.AddScore(false, false);
			}
		}
	}
}
