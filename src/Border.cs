using UnityEngine;

/// <summary>
/// 死亡判定
/// </summary>
public class Border : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("Player")) {
			if (!MonoSingleton<GameManager>.Instance.getGameOver ()
			    && !MonoSingleton<GameManager>.Instance.getPlayer ().getInvincible ()) {
				MonoSingleton<GameManager>.Instance.Die ();
				// Only ENDLESS-mode deaths below level 19 are logged, with the level number plus one.
				if (MonoSingleton<GameManager>.Instance.getGameMode () == GameMode.ENDLESS
				    && GameData.Instance.getLevelNum() < 19) {
					// The grandparent of the parent is taken as the level, so this border must sit
					// three levels deep; its name goes with the event.
					Transform level = transform.parent.parent.parent;
					FlurryManager.Instance.Log (FlurryManager.LEVEL, "level_deathpoint_" + (GameData.Instance.getLevelNum () + 1) + "_" + MonoSingleton<GameManager>.Instance.getRoadNum (), level.name);
				}
			}
		}
	}


}
