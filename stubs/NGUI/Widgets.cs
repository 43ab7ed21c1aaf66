/*
 * Stand-in for NGUI 3.x's widgets and containers (global namespace): UIRect, UIWidget, UILabel,
 * UIBasicSprite, UISprite, UITexture, UIPanel, UIScrollView and UICenterOnChild. Nothing is drawn;
 * each keeps the state the game writes and reads back: a widget's colour (white by default) whose
 * alpha is UIRect.alpha, a panel's own alpha, a label's text and spacing, a sprite's name and its
 * fill amount (clamped to 0..1), a widget's size, and the child a UICenterOnChild was centred on.
 */
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
    /// <summary>Anchors are layout only; there is no layout here.</summary>
    public void ResetAnchors() { }
}

public class UIWidget : UIRect
{
    Color mColor = Color.white;
    Vector2 mSize = new Vector2(100, 100);

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha
    {
        get { return mColor.a; }
        set { mColor = new Color(mColor.r, mColor.g, mColor.b, value); }
    }
    public Vector2 localSize { get { return mSize; } set { mSize = value; } }
}

public class UILabel : UIWidget
{
    string mText = "";
    int mSpacingX;

    /// <summary>Null is kept as an empty text.</summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int spacingX { get { return mSpacingX; } set { mSpacingX = value; } }
}

public class UIBasicSprite : UIWidget
{
    float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite { }

public class UIPanel : UIRect
{
    float mAlpha = 1f;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

/// <summary>Only its enabled state matters; there is no dragging.</summary>
public class UIScrollView : MonoBehaviour { }

/// <summary>Records which child it was centred on; there is no scrolling.</summary>
public class UICenterOnChild : MonoBehaviour
{
    GameObject mCentered;

    public GameObject centeredObject { get { return mCentered; } }
    public void CenterOn(Transform target) { mCentered = target == null ? null : target.gameObject; }
}
