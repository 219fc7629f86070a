// Stand-in for NGUI (the UI plug-in): its widgets hold what the scripts set on them, for the host
// to show; nothing is drawn. Clicks reach the scripts as NGUI's messages (OnClick, ...), sent by
// the host. Not NGUI's code.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;
    public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;

    public float value
    {
        get { return sliderValue; }
        set { sliderValue = value; }
    }
}

public class UIInput : MonoBehaviour
{
    public string text = "";
}

public class UIFont : MonoBehaviour
{
    public UIFont replacement;
}

public class UIPanel : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
    /// <summary>Where the last touch was; the host sets it with a click's position.</summary>
    public static Vector2 lastTouchPosition;
}
