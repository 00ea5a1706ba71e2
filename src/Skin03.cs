/*
 * Swaps one texture per shape on the first child MeshRenderer's shared material and treats a
 * second renderer as optional, so every step that touches material2 checks it for null first.
 * Blink and Invincible tween _Amount and _Alpha on the cached materials, so ChangeShape must run
 * first to fill material1.
 */
using UnityEngine;
using DG.Tweening;

public class Skin03 : Skin
{
    public Texture texture_red;
    public Texture texture_blue;
    public Texture texture_yellow;
    public Texture texture_purple;

    private Material material1;
    private Material material2;

    private Sequence blink_sequence1;
    private Sequence blink_sequence2;

    public override void ChangeShape(Shape shape)
    {
        // Fetched once per call so the length can be checked before reading a second entry; an
        // empty array still throws on [0] the first time.
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

        if (material1 == null)
        {
            material1 = renderers[0].sharedMaterial;
        }

        if (renderers.Length > 1 && material2 == null)
        {
            material2 = renderers[1].sharedMaterial;
        }

        // Only material1 changes texture; material2, when present, just gets its floats reset.
        switch (shape)
        {
            case Shape.RECTANGLE:
                material1.mainTexture = texture_red;
                break;
            case Shape.TRIANGLE:
                material1.mainTexture = texture_blue;
                break;
            case Shape.CIRCLE:
                material1.mainTexture = texture_yellow;
                break;
            case Shape.STAR:
                material1.mainTexture = texture_purple;
                break;
        }

        material1.SetFloat("_Amount", 0);
        material1.SetFloat("_Alpha", 1);

        // A model with a single MeshRenderer leaves material2 null, and these null checks skip it.
        if (material2 != null)
        {
            material2.SetFloat("_Amount", 0);
            material2.SetFloat("_Alpha", 1);
        }        
    }

    public override void Blink(bool isOut, float interval_time, float change_time)
    {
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

        material1.SetFloat("_Amount", 0.8f);

        if (material2 != null)
        {
            material2.SetFloat("_Amount", 0.8f);
        }

        // Without isOut, the value holds at 0.8 for interval_time and then tweens to 0 over
        // change_time; with isOut it stays at 0.8.
        if (!isOut)
        {
            blink_sequence1 = DOTween.Sequence()
                .AppendInterval(interval_time)
                .Append(material1.DOFloat(0.0f, "_Amount", change_time));

            if (material2 != null)
            {
                blink_sequence2 = DOTween.Sequence()
                    .AppendInterval(interval_time)
                    .Append(material2.DOFloat(0.0f, "_Amount", change_time));
            }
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

        invincible_sequence1 = DOTween.Sequence()
                .Append(material1.DOFloat(0.0f, "_Alpha", 0.25f))
                .Append(material1.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);

        // With no second material, invincible_sequence2 stays null after the kill above, which
        // InvincibleOff handles.
        if (material2 != null)
        {
            invincible_sequence2 = DOTween.Sequence()
                .Append(material2.DOFloat(0.0f, "_Alpha", 0.25f))
                .Append(material2.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);
        }
    }

}
