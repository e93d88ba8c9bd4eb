// Stand-in for NGUI's touch and controls (UICamera, UIButton, UIToggle, UISlider, UIScrollView, UIGrid). There is no
// screen: the host's `tap PATH` calls the stand-in-only UICamera.Tap(go), which sends OnPress(true), OnPress(false) and
// OnClick to the object's components by name, as NGUI's touch sends them to the collider under the finger.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    public static GameObject selectedObject;

    static UICamera()
    {
        EngineHost.Resetting += delegate { hoveredObject = null; selectedObject = null; };
    }

    // Stand-in only: one touch on `go` (press, release, click). False when the object is inactive or a disabled button.
    public static bool Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        foreach (UIButton b in go.GetComponents<UIButton>()) if (!b.isEnabled) return false;
        hoveredObject = go;
        selectedObject = go;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public Color hover = Color.white;
    public Color pressed = new Color(0.75f, 0.75f, 0.75f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    public List<EventDelegate> onClick = new List<EventDelegate>();

    GameObject mTweenTarget;
    Color mDefaultColor = Color.white;
    string mNormalSprite;
    bool mInitDone;
    bool mIsEnabled = true;

    public GameObject tweenTarget { get { return mTweenTarget; } set { mTweenTarget = value; } }

    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mIsEnabled) SetColor(value); }
    }

    // Setting it shows the sprite on the target's UISprite.
    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            UISprite s = mTweenTarget != null ? mTweenTarget.GetComponent<UISprite>() : null;
            if (s != null) s.spriteName = value;
        }
    }

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            if (!mInitDone) OnInit();
            mIsEnabled = value;
            SetColor(value ? mDefaultColor : disabledColor);
        }
    }

    protected virtual void Awake() { if (!mInitDone) OnInit(); }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (mTweenTarget == null) mTweenTarget = gameObject;
        UIWidget w = mTweenTarget.GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
        UISprite s = mTweenTarget.GetComponent<UISprite>();
        if (s != null && mNormalSprite == null) mNormalSprite = s.spriteName;
    }

    void SetColor(Color c)
    {
        UIWidget w = mTweenTarget != null ? mTweenTarget.GetComponent<UIWidget>() : null;
        if (w != null) w.color = c;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!mInitDone) OnInit();
        if (isEnabled) SetColor(isPressed ? pressed : mDefaultColor);
    }

    protected virtual void OnDragOver() { if (isEnabled) SetColor(pressed); }
    protected virtual void OnDragOut() { if (isEnabled) SetColor(mDefaultColor); }

    protected virtual void OnClick()
    {
        if (!isEnabled) return;
        UIButton before = current;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = before; }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public int group;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;

    public bool value { get { return mValue; } set { Set(value, true); } }

    // Turning one toggle of a group on turns the others off; onChange runs for each change when notify is set.
    public void Set(bool state, bool notify = true)
    {
        if (state == mValue) return;
        if (!state && group != 0 && !optionCanBeNone && !OtherOnInGroup()) return;
        mValue = state;
        if (state && group != 0)
            foreach (UIToggle t in FindObjectsOfType<UIToggle>())
                if (t != this && t.group == group && t.mValue) t.Set(false, notify);
        if (notify)
        {
            UIToggle before = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = before; }
        }
    }

    bool OtherOnInGroup()
    {
        foreach (UIToggle t in FindObjectsOfType<UIToggle>()) if (t != this && t.group == group && t.mValue) return true;
        return false;
    }

    void OnClick() { if (enabled) value = !mValue; }
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPosition;
    Vector2 mStartClip;
    bool mStartKept;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { KeepStart(); }

    void KeepStart()
    {
        if (mStartKept) return;
        mStartKept = true;
        mStartPosition = transform.localPosition;
        UIPanel p = panel;
        if (p != null) mStartClip = p.clipOffset;
    }

    // Back to the start of the content: the panel where it began, its clip offset as it began.
    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = mStartPosition;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartClip;
    }

    // Bounds and spring only serve dragging, and there is no dragging here.
    public void UpdateBounds() { }
    public void DisableSpring() { }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    void Start() { Reposition(); }

    // Lays the children out in cells from the top left, in child order, maxPerLine to a line (0 = one line).
    public void Reposition()
    {
        int x = 0, y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, 0f - cellHeight * y, z)
                : new Vector3(cellWidth * y, 0f - cellHeight * x, z);
            x++;
            if (maxPerLine > 0 && x >= maxPerLine) { x = 0; y++; }
        }
    }
}
