/*
 * Recolours a trail effect to match a shape. It caches the first two TrailRenderer materials and
 * the first ParticleSystem found among its children. Each shape then takes one index into the
 * three colour arrays, which are used together. A shape outside the four cases leaves all colours
 * unchanged.
 */
using UnityEngine;

public class TrailSkin01 : TrailSkin
{

    Material trailMaterial1;

    Material trailMaterial2;

    //粒子需要变色  2018-11-30
    ParticleSystem particle1;

    // 基础形状: 方形 三角形 圆形 星形
    public Color[] trailColor1 = new Color[] {new Color(1f, 0, 0, 1f),new Color(0, 0.95686275f, 1, 1), new Color(1, 0.80784315f, 0, 1),    new Color(1, 0, 132/255f, 1)};

    /// <summary>
    /// All alphas here are 213/255, about 0.835, so this second trail is slightly transparent.
    /// </summary>
    public Color[] trailColor2 = new Color[] {new Color(41/255f, 23/255f, 2/255f, 213/255f),new Color(60/255f, 0, 92/255f, 213/255f), new Color(92 / 255f, 36 / 255f, 0, 213 / 255f),new Color(35/255f, 14/255f, 81/255f, 213/255f) };

    /// <summary>
    /// Each array needs at least four entries, because ChangeShape reads indices 0 to 3.
    /// </summary>
    public Color[] particleColor1 = new Color[] { new Color(1f, 0, 0, 1f), new Color(0, 0.67058825f, 1, 1), new Color(1, 0.7647059f, 0, 1), new Color(220/255f, 0, 1f, 1) };
    public override void ChangeShape(Shape shape)
    {

        if (trailMaterial1 == null)
        {
            // Renderer.material returns a per-renderer copy, so it is cached to avoid a new copy
            // on every call; at least two TrailRenderers must exist among the children.
            trailMaterial1 = GetComponentsInChildren<TrailRenderer>()[0].material;
        }
        if (trailMaterial2 == null)
        {
            trailMaterial2 = GetComponentsInChildren<TrailRenderer>()[1].material;
        }
        if (particle1 == null)
        {
            // This throws if no ParticleSystem exists among the children.
            particle1 = GetComponentsInChildren<ParticleSystem>()[0];
        }

        // Order is RECTANGLE 0, TRIANGLE 1, CIRCLE 2, STAR 3; for example, TRIANGLE sets trail 1
        // to (0, 0.957, 1, 1).
        switch (shape)
        {
            case Shape.RECTANGLE:
                        {
                    trailMaterial1.SetColor("_TintColor", trailColor1[0]);
                    trailMaterial2.SetColor("_TintColor", trailColor2[0]);

                    // Start colour applies only to particles emitted after this; particles already
                    // alive keep their colour.
                    particle1.startColor = particleColor1[0];
                        }
                
                break;
            case Shape.TRIANGLE:
                        {
                    trailMaterial1.SetColor("_TintColor", trailColor1[1]);
                    trailMaterial2.SetColor("_TintColor", trailColor2[1]);

                    particle1.startColor = particleColor1[1];
                        }
                
                break;
            case Shape.CIRCLE:
                        {
                    trailMaterial1.SetColor("_TintColor", trailColor1[2]);
                    trailMaterial2.SetColor("_TintColor", trailColor2[2]);

                    particle1.startColor = particleColor1[2];
                }

                break;
            case Shape.STAR:
                        {
                    trailMaterial1.SetColor("_TintColor", trailColor1[3]);
                    trailMaterial2.SetColor("_TintColor", trailColor2[3]);

                    particle1.startColor = particleColor1[3];
                }
                break;
        }
    }

 

}
