/*
 * Drives a single shared material taken from the child SkinnedMeshRenderer. ChangeShape sets its
 * texture and _BottomColor per shape, Blink tweens _Amount and Invincible tweens _Alpha. Only the
 * first sequence slot of each pair is used, so invincible_sequence2 stays null in this skin.
 */
using UnityEngine;
using DG.Tweening;

public class Skin05 : Skin
{
    public Texture texture_red;
    public Texture texture_blue;
    public Texture texture_yellow;
    public Texture texture_purple;

    public Color color_red;
    public Color color_blue;
    public Color color_yellow;
    public Color color_purple;

    private Material material1;

    private Sequence blink_sequence1;

    public override void ChangeShape(Shape shape)
    {
        if (material1 == null)
        {
            // Takes the first SkinnedMeshRenderer found; Blink and Invincible read this field, so
            // ChangeShape has to run before them.
            material1 = GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
        }

        switch (shape)
        {
            case Shape.RECTANGLE:
                material1.mainTexture = texture_red;
                material1.SetColor("_BottomColor", color_red);
                break;
            case Shape.TRIANGLE:
                material1.mainTexture = texture_blue;
                material1.SetColor("_BottomColor", color_blue);
                break;
            case Shape.CIRCLE:
                material1.mainTexture = texture_yellow;
                material1.SetColor("_BottomColor", color_yellow);
                break;
            case Shape.STAR:
                material1.mainTexture = texture_purple;
                material1.SetColor("_BottomColor", color_purple);
                break;
        }

        // Clears values that killed blink or invincible sequences left on the material.
        material1.SetFloat("_Amount", 0);
        material1.SetFloat("_Alpha", 1);
    }

    public override void Blink(bool isOut, float interval_time, float change_time)
    {
        if (blink_sequence1 != null)
        {
            blink_sequence1.Kill();
            blink_sequence1 = null;
        }
        
        material1.SetFloat("_Amount", 0.8f);

        // With isOut, _Amount stays at 0.8; otherwise it waits interval_time and then tweens to 0
        // over change_time.
        if (!isOut)
        {
            blink_sequence1 = DOTween.Sequence()
                .AppendInterval(interval_time)
                .Append(material1.DOFloat(0.0f, "_Amount", change_time));            
        }
    }

    public override void Invincible()
    {
        if (invincible_sequence1 != null)
        {
            invincible_sequence1.Kill();
            invincible_sequence1 = null;
        }

        // Loops forever at 0.25 seconds per fade, so one full pulse takes 0.5 seconds.
        invincible_sequence1 = DOTween.Sequence()
                .Append(material1.DOFloat(0.0f, "_Alpha", 0.25f))
                .Append(material1.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);
    }

}
