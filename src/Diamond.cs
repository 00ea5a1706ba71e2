/*
 * When the player touches the diamond, the diamond hides and the player collects it.
 */
using UnityEngine;

public class Diamond : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Player")) {
			Player _player = MonoSingleton<GameManager>.Instance.getPlayer ();
			gameObject.SetActive (false);
			_player.eatDiamond ();
		}
	}
	
}
