/*
 * Decides the result when the player passes a group of gates. Nothing happens if any gate is
 * already eaten. If any gate's shape differs from the player's, a score is added with the special
 * flag. If every gate matches and one is special, GameManager.Miss is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThroughCollider : MonoBehaviour {

	public List<Gate> gateList = new List<Gate>();

	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("Player")) {
			// プレイヤーが通過できている
			if (!MonoSingleton<GameManager>.Instance.getGameOver ()
			    && !MonoSingleton<GameManager>.Instance.getPlayer ().getInvincible ()) {
				// Any eaten gate in the group cancels the whole check.
				for(int i = 0; i < gateList.Count; i++){
					if(gateList[i].isEat){
						return;
					}
				}
				Player player = MonoSingleton<GameManager>.Instance.getPlayer ();
				bool isSpecial = false;
				bool Miss = false;
				bool interrupt = false;
				// Example: a matching special gate with a non-matching gate gives AddScore(false,
				// true) plus the interrupt sound.
				for (int i = 0; i < gateList.Count; i++) {
					if(gateList[i].getShape() != player.getShape()){
						Miss = true;
					}else{
						interrupt = true;
						if(gateList[i].IsSpecial()){
							isSpecial = true;
						}
					}
				}
				if (Miss) {
					MonoSingleton<GameManager>.Instance.AddScore (false, isSpecial);
				} else if (isSpecial) {
					MonoSingleton<GameManager>.Instance.Miss ();
				}
				// The sound plays whenever at least one gate matches, whichever branch ran.
				if(interrupt){
					MonoSingleton<GameManager>.Instance.InterruptSound();
				}
			}
			
		}
	}
}
