/*
 * Sets up a lane-wide pickup that switches the player to a given shape when the player passes
 * through its trigger. init must run first: it caches children 0, 1 and 3 of single_part, sizes
 * the visuals and the box collider to the lane count, and picks the textures and particle colour
 * for the shape. When the player enters, the trigger hides those parts, changes the player's
 * shape, records the pickup, plays a sound and vibration, and slows global time. When the player
 * leaves, normal speed is restored.
 */
using UnityEngine;
using DG.Tweening;

public class TransformSet : MonoBehaviour {

    private Shape shape = Shape.RECTANGLE;
    public GameObject single_part;
    private GameObject part01;
    private GameObject part02;
    private GameObject effect_part;
    public Texture texture_rectangle;
    public Texture texture_triangle;
    public Texture texture_circle;
    public Texture texture_star;
    public Texture texture_light_rectangle;
    public Texture texture_light_triangle;
    public Texture texture_light_circle;
    public Texture texture_light_star;
    public Color effect_color_rectangle;
    public Color effect_color_triangle;
    public Color effect_color_circle;
    public Color effect_color_star;

    private MeshRenderer part01_renderer;
    private MeshRenderer part02_renderer;
    private ParticleSystem effect;
    // Use this for initialization
    public void init(int lane_num, Shape shape)
    {
        // Expects single_part to have at least four children; child 2 is not touched.
        part01 = single_part.transform.GetChild(0).gameObject;
        part01.SetActive(true);
        part02 = single_part.transform.GetChild(1).gameObject;
        part02.SetActive(true);
        effect_part = single_part.transform.GetChild(3).gameObject;
        // On low-end phones the particle child is hidden instead of played, but it is still cached
        // below, so setting its colour later still works.
        if (!GameManager.Instance.getPhoneLow())
        {
            effect_part.SetActive(true);
            effect_part.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            effect_part.SetActive(false);
        }
        // Scale and collider width both grow with lane_num: 3 lanes give scale 1 and width 5, and
        // 6 lanes give scale 2 and width 10.
        single_part.transform.localScale = new Vector3(lane_num / 3f, 1, 1);
        part01_renderer = part01.GetComponent<MeshRenderer>();
        part02_renderer = part02.GetComponent<MeshRenderer>();
        effect = effect_part.GetComponent<ParticleSystem>();
        BoxCollider boxColl = GetComponent<BoxCollider>();
        Vector3 size = boxColl.size;
        size.x = lane_num * 5 / 3f;
        boxColl.size = size;

        this.shape = shape;
        // Shapes outside the four cases leave the textures and particle colour unchanged.
        switch (shape)
        {
            case Shape.RECTANGLE:
                part01_renderer.material.mainTexture = texture_rectangle;
                part02_renderer.material.mainTexture = texture_light_rectangle;
                effect.startColor = effect_color_rectangle;
                break;
            case Shape.TRIANGLE:
                part01_renderer.material.mainTexture = texture_triangle;
                part02_renderer.material.mainTexture = texture_light_triangle;
                effect.startColor = effect_color_triangle;
                break;
            case Shape.CIRCLE:
                part01_renderer.material.mainTexture = texture_circle;
                part02_renderer.material.mainTexture = texture_light_circle;
                effect.startColor = effect_color_circle;
                break;
            case Shape.STAR:
                part01_renderer.material.mainTexture = texture_star;
                part02_renderer.material.mainTexture = texture_light_star;
                effect.startColor = effect_color_star;
                break;
        }
    }

    /// <summary>
    /// Only colliders tagged Player react; the visuals are hidden, but this object's collider stays
    /// enabled.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Time.timeScale is global, so the whole game runs at 0.65 speed until the player
            // leaves this trigger.
            Time.timeScale = 0.65f;
            Player player = GameManager.Instance.getPlayer();
            part01.SetActive(false);
            part02.SetActive(false);
            effect_part.SetActive(false);
            player.changeShape(shape, true);
            GameManager.Instance.AddTransform();
            AudioManager.Instance.PlaySound(ResourceManager.Instance.sound_crash);
            AudioManager.Instance.Vibrate(AudioManager.Vibrate_Level.Vibrate_Medium);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Sets time back to full speed; Trail treats only a timeScale at or below 0 as paused,
            // so the 0.65 slowdown does not pause it.
            Time.timeScale = 1.0f;
        }
    }
}
