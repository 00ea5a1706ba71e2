/*
 * Keeps the camera locked to the player's car each frame by copying the car's position and
 * rotation, then moving by the camera's starting position as a local displacement, minus the
 * follower's sideways offset, and re-applying the starting rotation. The death effect is shifted
 * against the same sideways offset. The speed effect plays and is stopped by DOTween after a
 * random 2 to 5 second delay, and the death effect stops it at once.
 */
using UnityEngine;
using Dreamteck.Splines;
using DG.Tweening;

public class CameraController : MonoBehaviour
{

    public Player player;
    private Vector3 distance;
    private Vector3 offset;
    private Vector3 origin_angles;


    public ParticleSystem speed_effect; // 速度暴升效果
    public ParticleSystem die_effect; // 撞墙效果
    private Vector3 die_effect_origin_localPosition;
    // Start is called before the first frame update

    void Start()
    {
        // The scene-placed world position is reused in LateUpdate as a local-space displacement
        // from the car.
        distance = this.transform.position; // 摄像机与小车的个X、Z、Y轴上的距离
        offset = new Vector3(player.GetComponent<SplineFollower>().offset.x, 0, 0); // 小车偏移量
        origin_angles = this.transform.eulerAngles;
        this.die_effect_origin_localPosition = this.die_effect.transform.localPosition;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        offset.x = player.GetComponent<SplineFollower>().offset.x;
        this.transform.eulerAngles = player.transform.eulerAngles;
        this.transform.position = player.transform.position; // 摄像机和小车的位置
        // Subtracting the offset cancels the sideways shift; for example offset.x = 2 moves the
        // camera 2 units along its own negative x.
        this.transform.Translate(distance - offset, Space.Self); // 摄像机跟随，仅跟随小车，偏移量offset的变化不会影响摄像机的位置
        this.transform.Rotate(origin_angles, Space.Self);

        // Resetting first keeps the shift below from building up frame after frame.
        this.die_effect.transform.localPosition = this.die_effect_origin_localPosition;
        this.die_effect.transform.Translate(- offset, Space.Self);
    }

    // 速度明显加快时播放效果，持续数秒
    public void showSpeedEffect()
    {
        this.speed_effect.Play();

        var delay = Random.Range(2f, 5f);

        // Each call makes its own sequence, and each one stops the effect after its own delay.
        DOTween.Sequence().SetDelay(delay)
            .AppendCallback(() =>
            {
                this.speed_effect.Stop();
            });
    }

    // 死亡时播放效果
    public void showDieEffect()
    {
        this.speed_effect.Stop();
        this.die_effect.Play();
        Debug.Log("show die effect");
    }
}
