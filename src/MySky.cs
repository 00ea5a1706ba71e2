/*
 * Scrolls this object's material texture offset every frame, along X, Y or both, at the set
 * speeds. Each new offset is wrapped by one unit once it passes 1 or -1. Start must run first
 * because it caches the material that Update reads and writes.
 */
using UnityEngine;

public enum UVDirection
{
    X,
    Y,
    XY
}

public class MySky : MonoBehaviour
{

    /// <summary>
    /// Chooses which offset axes Update moves. xSpeed and ySpeed are offset units per second,
    /// because they are multiplied by Time.deltaTime.
    /// </summary>
    public UVDirection uvDirection;
    public float xSpeed;
    public float ySpeed;
    private Material material;
    private float preRealTime;

    // Use this for initialization
    void Start()
    {
        material = renderer.material;
        // The scroll starts from zero, and from then on Update builds each frame's offset from the
        // value it wrote the frame before.
        material.mainTextureOffset = Vector2.zero;
    }

    void OnEnable()
    {
        preRealTime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        float delta = Time.deltaTime;
        preRealTime = Time.realtimeSinceStartup;
        switch (uvDirection)
        {
            case UVDirection.X:
                // For example, offset 0.95 with xSpeed 0.5 and delta 0.2 gives 1.05, which wraps
                // to 0.05. This keeps the offset from growing without limit, though at most one
                // unit is removed per frame.
                float x = material.mainTextureOffset.x + xSpeed * delta;
                if (x > 1)
                {
                    x--;
                }
                else if (x < -1)
                {
                    x++;
                }
                material.mainTextureOffset = new Vector2(x, material.mainTextureOffset.y);
                break;
            case UVDirection.Y:
                float y = material.mainTextureOffset.y + ySpeed * delta;
                if (y > 1)
                {
                    y--;
                }
                else if (y < -1)
                {
                    y++;
                }
                material.mainTextureOffset = new Vector2(material.mainTextureOffset.x, y);
                break;
            case UVDirection.XY:
                // In XY mode each axis is wrapped on its own by the same rule.
                float x1 = material.mainTextureOffset.x + xSpeed * delta;
                if (x1 > 1)
                {
                    x1--;
                }
                else if (x1 < -1)
                {
                    x1++;
                }
                float y1 = material.mainTextureOffset.y + ySpeed * delta;
                if (y1 > 1)
                {
                    y1--;
                }
                else if (y1 < -1)
                {
                    y1++;
                }
                material.mainTextureOffset = new Vector2(x1, y1);
                break;
        }
    }
}
