/*
 * Recolors a two-part model per shape through shader colors only. The first child MeshRenderer's
 * shared material gets _MainColor and the second gets _BottomColor, each from its own set of four
 * colors. Blink and Invincible tween _Amount and _Alpha on those cached materials, so ChangeShape
 * must run first.
 */
using UnityEngine;
using DG.Tweening;

public class Skin02 : Skin
{
    /// <summary>
    /// The color1 set feeds _MainColor on the first material and the color2 set feeds _BottomColor
    /// on the second.
    /// </summary>
    public Color color1_red;
    public Color color1_blue;
    public Color color1_yellow;
    public Color color1_purple;

    public Color color2_red;
    public Color color2_blue;
    public Color color2_yellow;
    public Color color2_purple;

    private Material material1;
    private Material material2;

    private Sequence blink_sequence1;
    private Sequence blink_sequence2;

    public override void ChangeShape(Shape shape)
    {
        if (material1 == null)
        {
            // Cached once from the first two child MeshRenderers; fewer than two makes the [1]
            // lookup throw. Edits to the shared materials reach every renderer using them.
            material1 = GetComponentsInChildren<MeshRenderer>()[0].sharedMaterial;
        }

        if (material2 == null)
        {
            material2 = GetComponentsInChildren<MeshRenderer>()[1].sharedMaterial;
        }

        switch (shape)
        {
            case Shape.RECTANGLE:
                material1.SetColor("_MainColor", color1_red);
                material2.SetColor("_BottomColor", color2_red);
                break;
            case Shape.TRIANGLE:
                material1.SetColor("_MainColor", color1_blue);
                material2.SetColor("_BottomColor", color2_blue);
                break;
            case Shape.CIRCLE:
                material1.SetColor("_MainColor", color1_yellow);
                material2.SetColor("_BottomColor", color2_yellow);
                break;
            case Shape.STAR:
                material1.SetColor("_MainColor", color1_purple);
                material2.SetColor("_BottomColor", color2_purple);
                break;
        }

        // Puts both floats back to their rest values, clearing whatever a killed blink or
        // invincible sequence left.
        material1.SetFloat("_Amount", 0);
        material2.SetFloat("_Amount", 0);

        material1.SetFloat("_Alpha", 1);
        material2.SetFloat("_Alpha", 1);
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
        material2.SetFloat("_Amount", 0.8f);

        // With isOut, _Amount stays at 0.8; otherwise it waits interval_time and then tweens to 0
        // over change_time.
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

        // An infinite loop of 0.25 seconds down and 0.25 seconds up; only InvincibleOff, also
        // called from OnDestroy in the base, stops it.
        invincible_sequence1 = DOTween.Sequence()
                .Append(material1.DOFloat(0.0f, "_Alpha", 0.25f))
                .Append(material1.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);

        invincible_sequence2 = DOTween.Sequence()
            .Append(material2.DOFloat(0.0f, "_Alpha", 0.25f))
            .Append(material2.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);
    }
}
