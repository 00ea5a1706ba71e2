/*
 * Scrolls a speed-up pad's texture every frame and boosts the player, with a medium vibration, on
 * trigger entry.
 */
using UnityEngine;

public class SpeedUpSet : MonoBehaviour {
    public GameObject speedUpObject;
    Material part1_material;

    // Update is called once per frame
    void Update() {
        // Fetched once, on the first frame, from the first MeshRenderer under speedUpObject.
        if (part1_material == null) {
            part1_material = speedUpObject.GetComponentInChildren<MeshRenderer>().material;
        }

        var offset = part1_material.mainTextureOffset;
        // Moves 3 texture units per second vertically, independent of frame rate.
        offset -= new Vector2(0, 3 * Time.deltaTime);
        part1_material.mainTextureOffset = offset;
    }

    void OnTriggerEnter(Collider other) {
        // No boost after game over or while the player is invincible.
        if(other.CompareTag("Player") && !MonoSingleton<GameManager>.Instance.getGameOver() && !MonoSingleton<GameManager>.Instance.getPlayer().getInvincible()) {
            MonoSingleton<GameManager>.Instance.getPlayer().SpeedUp();
            MonoSingleton<AudioManager>.Instance.Vibrate(AudioManager.Vibrate_Level.Vibrate_Medium);
        }
    }
}
