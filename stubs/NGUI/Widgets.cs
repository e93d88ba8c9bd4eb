// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UI2DSprite, UITexture, UILabel, UIPanel):
// they keep what the game sets and reads (text, sprite names, colour and alpha, size, depth, fill); nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    Color mColor = Color.white;
    int mWidth = 100, mHeight = 100, mDepth;

    public bool autoResizeBoxCollider;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    // Size to the art's own pixel size; a widget without known art keeps its size.
    public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

    float mFillAmount = 1f;
    public FillDirection fillDirection = FillDirection.Radial360;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    string mSpriteName = "";
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UI2DSprite : UIBasicSprite
{
    Sprite mSprite;
    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }

    public override void MakePixelPerfect()
    {
        if (mSprite == null || mSprite.texture == null) return;
        width = mSprite.texture.width;
        height = mSprite.texture.height;
    }
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
    string mText = "";
    Font mFont;

    // NGUI keeps "" for null.
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public Font trueTypeFont { get { return mFont; } set { mFont = value; } }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    int mDepth;

    public int startingRenderQueue = 3000;
    public int sortingOrder;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 clipOffset { get; set; }
    public Vector4 baseClipRegion { get; set; }
}
