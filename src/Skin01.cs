/*
 * Recolors a two-part model per shape and animates two shader floats on it with DOTween.
 * ChangeShape caches the shared materials of the first two child MeshRenderers, sets one texture
 * and one _FresnelColor on both, and resets _Amount to 0 and _Alpha to 1. Blink and Invincible
 * then tween those same floats, so ChangeShape has to run first or the materials are still null.
 * Each effect kills its previous sequence before starting a new one.
 */
using UnityEngine;
using DG.Tweening;

public class Skin01 : Skin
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
    private Material material2;

    private Sequence blink_sequence1;
    private Sequence blink_sequence2;

    public override void ChangeShape(Shape shape)
    {
        if (material1 == null)
        {
            // Because this is sharedMaterial, the edits reach every renderer using that material.
            // At least two child MeshRenderers are required, or the [1] lookup throws.
            material1 = GetComponentsInChildren<MeshRenderer>()[0].sharedMaterial;
        }

        if (material2 == null)
        {
            material2 = GetComponentsInChildren<MeshRenderer>()[1].sharedMaterial;
        }

        // RECTANGLE maps to red, TRIANGLE to blue, CIRCLE to yellow and STAR to purple; any other
        // value keeps the current look but still gets the float reset below.
        switch (shape)
        {
            case Shape.RECTANGLE:
                material1.mainTexture = texture_red;
                material1.SetColor("_FresnelColor", color_red);
                material2.mainTexture = texture_red;
                material2.SetColor("_FresnelColor", color_red);
                break;
            case Shape.TRIANGLE:
                material1.mainTexture = texture_blue;
                material1.SetColor("_FresnelColor", color_blue);
                material2.mainTexture = texture_blue;
                material2.SetColor("_FresnelColor", color_blue);
                break;
            case Shape.CIRCLE:
                material1.mainTexture = texture_yellow;
                material1.SetColor("_FresnelColor", color_yellow);
                material2.mainTexture = texture_yellow;
                material2.SetColor("_FresnelColor", color_yellow);
                break;
            case Shape.STAR:
                material1.mainTexture = texture_purple;
                material1.SetColor("_FresnelColor", color_purple);
                material2.mainTexture = texture_purple;
                material2.SetColor("_FresnelColor", color_purple);
                break;
        }

        // Resetting here also clears any value that a killed blink or invincible sequence left
        // behind.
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

        // With isOut, _Amount stays at 0.8 and no tween runs. Otherwise it holds for interval_time
        // and then fades to 0 over change_time; for example, 0.5 and 0.2 reach 0 at 0.7 seconds.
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

        // Each loop fades _Alpha from 1 to 0 and back at 0.25 seconds per leg, giving one pulse
        // every 0.5 seconds, and repeats until InvincibleOff kills it.
        invincible_sequence1 = DOTween.Sequence()
                .Append(material1.DOFloat(0.0f, "_Alpha", 0.25f))
                .Append(material1.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);

        invincible_sequence2 = DOTween.Sequence()
            .Append(material2.DOFloat(0.0f, "_Alpha", 0.25f))
            .Append(material2.DOFloat(1.0f, "_Alpha", 0.25f)).SetLoops(-1);
    }

}
