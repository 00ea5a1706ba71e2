/*
 * Gives each of two model parts its own texture per shape: the first child MeshRenderer's shared
 * material takes the texture1 set and the second takes the texture2 set. After the swap, both
 * _Amount and _Alpha return to their rest values. Blink and Invincible then tween those floats on
 * the same cached materials, which exist only once ChangeShape has run.
 */
using UnityEngine;
using DG.Tweening;

public class Skin04 : Skin
{
    public Texture texture1_red;
    public Texture texture1_blue;
    public Texture texture1_yellow;
    public Texture texture1_purple;

    public Texture texture2_red;
    public Texture texture2_blue;
    public Texture texture2_yellow;
    public Texture texture2_purple;

    private Material material1;
    private Material material2;

    private Sequence blink_sequence1;
    private Sequence blink_sequence2;

    public override void ChangeShape(Shape shape)
    {
        if (material1 == null)
        {
            // Requires at least two child MeshRenderers. Because these are shared materials, the
            // change shows on every renderer using them.
            material1 = GetComponentsInChildren<MeshRenderer>()[0].sharedMaterial;
        }

        if (material2 == null)
        {
            material2 = GetComponentsInChildren<MeshRenderer>()[1].sharedMaterial;
        }

        // RECTANGLE picks the red pair, TRIANGLE blue, CIRCLE yellow and STAR purple; any other
        // value keeps the current textures.
        switch (shape)
        {
            case Shape.RECTANGLE:
                material1.mainTexture = texture1_red;
                material2.mainTexture = texture2_red;
                break;
            case Shape.TRIANGLE:
                material1.mainTexture = texture1_blue;
                material2.mainTexture = texture2_blue;
                break;
            case Shape.CIRCLE:
                material1.mainTexture = texture1_yellow;
                material2.mainTexture = texture2_yellow;
                break;
            case Shape.STAR:
                material1.mainTexture = texture1_purple;
                material2.mainTexture = texture2_purple;
                break;
        }

        material1.SetFloat("_Amount", 0);
        material2.SetFloat("_Amount", 0);

        material1.SetFloat("_Alpha", 1);
        material2.SetFloat("_Alpha", 1);
    }

    public override void Blink(bool isOut, float interval_time, float change_time)
    {
        // Killing the old sequences first stops two tweens from writing _Amount at the same time.
        if (blink_sequence1 != null)
        {
            blink_sequence1.Kill();
            blink_sequence1 = null;
        }

        if (blink_sequence2 != null)
        {
            blink_sequence2.Kill();
            blink_sequence2 = null;
        }

        // Jumps to 0.8 at once; unless isOut is set, it returns to 0 after interval_time plus
        // change_time, so 1.0 plus 0.3 gives 1.3 seconds.
        material1.SetFloat("_Amount", 0.8f);
        material2.SetFloat("_Amount", 0.8f);

        if (!isOut)
        {
            blink_sequence1 = DOTween.Sequence()
                .AppendInterval(interval_time)
                .Append(material1.DOFloat(0.0f, "_Amount", change_time));

            blink_sequence2 = DOTween.Sequence()
                .AppendInterval(interval_time)
                .Append(material2.DOFloat(0.0f, "_Amount", change_time));
        }
    }

    public override void Invincible()
    {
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

        // Each material pulses from 1 to 0 and back to 1 every 0.5 seconds with no end, until
        // InvincibleOff kills both.
        invincible_sequence1 = DOTween.Sequence()
                .Append(material1.DOFloat(0.0f, "_Alpha", 0.25f))
                .Append(material1.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);

        invincible_sequence2 = DOTween.Sequence()
            .Append(material2.DOFloat(0.0f, "_Alpha", 0.25f))
            .Append(material2.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);
    }
}
