/*
 * A gate obstacle that the player passes only with a matching shape. Awake caches the cube's four
 * child parts and three renderers, then calls init with RECTANGLE so every gate starts as a plain
 * rectangle. The spawner can call init again with a shape, optional sideways motion and a special
 * flag to restyle and re-arm the gate. SetMove loops the parent back and forth through a DOTween
 * sequence until ClearMoveSeq kills it or the cube is hidden. On a player trigger, a matching
 * shape scores and hides the cube, and a mismatch calls Die.
 */
using DG.Tweening;
using UnityEngine;

public class Gate : MonoBehaviour
{
    Shape shape = Shape.RECTANGLE;
    float move_speed = 0;
    float move_range = 0;
    bool isSpecial = false;

    public GameObject cube;
    public bool isEat = false;   // 是否被吃过
    GameObject cube_part1;
    GameObject cube_part2;
    GameObject cube_part3;
    GameObject cube_part4;
    public Material part1_material_rectangle;
    public Material part1_material_triangle;
    public Material part1_material_circle;
    public Material part1_material_star;
    public Texture part2_texture_rectangle;
    public Texture part2_texture_triangle;
    public Texture part2_texture_circle;
    public Texture part2_texture_star;
    public Texture part4_texture_rectangle;
    public Texture part4_texture_triangle;
    public Texture part4_texture_circle;
    public Texture part4_texture_star;
    private MeshRenderer part1_renderer;
    private MeshRenderer part2_renderer;
    private MeshRenderer part4_renderer;

    public Sequence seq;

    /// <summary>
    /// Children 0 to 3 of cube must exist in that order, and children 0, 1 and 3 need a
    /// MeshRenderer.
    /// </summary>
    void Awake()
    {
        cube_part1 = cube.transform.GetChild(0).gameObject;
        cube_part2 = cube.transform.GetChild(1).gameObject;
        cube_part3 = cube.transform.GetChild(2).gameObject;
        cube_part4 = cube.transform.GetChild(3).gameObject;
        part1_renderer = cube_part1.GetComponent<MeshRenderer>();
        part2_renderer = cube_part2.GetComponent<MeshRenderer>();
        part4_renderer = cube_part4.GetComponent<MeshRenderer>();
        init(Shape.RECTANGLE);
    }

    /// <summary>
    /// Moves the parent, not the gate itself, along local x between -move_range and +move_range at
    /// |move_speed| units per second. With range 2, speed -1 and x 0.5, it runs to -2 in 2.5 s,
    /// then to +2 in 4 s, and so on.
    /// </summary>
    public void SetMove()
    {
        if (move_speed != 0)
        {
            if (cube.activeInHierarchy)
            {
                float endx = move_range;
                Vector3 pos = transform.parent.localPosition;
                // Inside the range, the sign of move_speed picks the first end. At or past an end,
                // it heads to the opposite end.
                if (Mathf.Abs(pos.x) < move_range)
                {
                    if (move_speed < 0)
                    {
                        endx = -endx;
                    }
                }
                else
                {
                    if (pos.x * endx > 0)
                    {
                        endx = -endx;
                    }
                }
                float time = Mathf.Abs(endx - pos.x) / Mathf.Abs(move_speed);

                // Kills any running sequence first so that two tweens never drive the parent at
                // once.
                if (seq != null)
                {
                    seq.Kill();
                    seq = null;
                }
                seq = DOTween.Sequence();
                seq.Append(transform.parent.DOLocalMoveX(endx, time)
                        .SetEase(Ease.Linear));
                seq.AppendCallback(
                    () =>
                    {
                        // Once the gate is passed and the cube hidden, the current leg finishes
                        // and the loop stops.
                        if (cube.activeInHierarchy)
                        {
                            SetMove();
                        }
                    });
            }
        }
    }

    /// <summary>
    /// Nothing happens after game over or while the player is invincible.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!MonoSingleton<GameManager>.Instance.getGameOver())
            {
                if (!MonoSingleton<GameManager>.Instance.getPlayer().getInvincible())
                {
                    Player player = MonoSingleton<GameManager>.Instance.getPlayer();
                    if (player.getShape() != shape)
                    {
                        MonoSingleton<GameManager>.Instance.Die();

                        //打log
                        if (MonoSingleton<GameManager>.Instance.getGameMode() == GameMode.ENDLESS && GameData.Instance.getLevelNum() < 19)
                        {
                            // The death log runs only in ENDLESS mode below level 19. It names the
                            // one-based level and the road number and carries the gate's
                            // grandparent name.
                            Transform road = transform.parent.parent;
                            FlurryManager.Instance.Log(FlurryManager.LEVEL, "level_deathpoint_" + (GameData.Instance.getLevelNum() + 1) + "_" + MonoSingleton<GameManager>.Instance.getRoadNum(), road.name);
                        }
                    }
                    else
                    {
                        player.throughGate();
                        MonoSingleton<GameManager>.Instance.AddScore(true, isSpecial);
                        cube.SetActive(false);
                    }
                    // Set on both outcomes, and cleared only by init.
                    isEat = true;
                }
            }
        }
    }

    /// <summary>
    /// Stores the settings but does not start motion; SetMove must be called afterwards.
    /// </summary>
    public void init(Shape shape, float move_speed = 0, float move_range = 0, bool isSpecial = false)
    {
        this.shape = shape;
        this.move_speed = move_speed;
        this.move_range = move_range;
        this.isSpecial = isSpecial;

        // Shows the cube again in case an earlier pass hid it.
        cube.SetActive(true);
        switch (shape)
        {
            case Shape.RECTANGLE:
                part1_renderer.material = part1_material_rectangle;
                // Reading renderer.material gives this renderer its own material instance, so the
                // texture change does not reach other gates.
                part2_renderer.material.mainTexture = part2_texture_rectangle;
                part4_renderer.material.mainTexture = part4_texture_rectangle;
                break;
            case Shape.TRIANGLE:
                part1_renderer.material = part1_material_triangle;
                part2_renderer.material.mainTexture = part2_texture_triangle;
                part4_renderer.material.mainTexture = part4_texture_triangle;
                break;
            case Shape.CIRCLE:
                part1_renderer.material = part1_material_circle;
                part2_renderer.material.mainTexture = part2_texture_circle;
                part4_renderer.material.mainTexture = part4_texture_circle;
                break;
            case Shape.STAR:
                part1_renderer.material = part1_material_star;
                part2_renderer.material.mainTexture = part2_texture_star;
                part4_renderer.material.mainTexture = part4_texture_star;
                break;
            // An unknown shape keeps the previous visuals.
            default:
                break;
        }

        // A special gate shows parts 3 and 4 instead of part 2.
        if (isSpecial)
        {
            cube_part2.SetActive(false);
            cube_part3.SetActive(true);
            cube_part4.SetActive(true);
        }
        else
        {
            cube_part2.SetActive(true);
            cube_part3.SetActive(false);
            cube_part4.SetActive(false);
        }
        isEat = false;
    }

    public Shape getShape()
    {
        return shape;
    }

    public bool IsSpecial()
    {
        return isSpecial;
    }

    /// <summary>
    /// Stops the motion loop without moving the parent back.
    /// </summary>
    public void ClearMoveSeq()
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
    }
}
