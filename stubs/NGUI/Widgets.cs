// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIProgressBar, UIPanel):
// components that only hold the values the game sets into them; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] private float progress;

    // The bar's fill, kept within 0..1.
    public float value
    {
        get { return progress; }
        set { progress = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}
