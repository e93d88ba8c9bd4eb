// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenRotation) and EventDelegate:
// while enabled, a tween moves its value from `from` to `to` over `duration` seconds of simulated time (after `delay`),
// and a Once tween that reaches its end fires onFinished once and disables itself.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]   // as NGUI's: a button's onClick list is copied with its prefab
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool isValid { get { return mCallback != null || (target != null && !string.IsNullOrEmpty(methodName)); } }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            // Only a method with no parameters is found and called, while NGUI's EventDelegate can
            // also call a method that takes parameters.
            MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) continue;
            try { m.Invoke(target, null); }   // the handler's own exception, as a direct call would throw it
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return;
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
    }

    /// <summary>
    /// Adds a callback even if it is already in the list, and throws on a null list, while NGUI's
    /// Add skips a duplicate and only logs a warning for a null list.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback call)
    {
        EventDelegate d = new EventDelegate(call);
        list.Add(d);
        return d;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback call)
    {
        list.Clear();
        return Add(list, call);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mAmountPerDelta = 1f;
    bool mStarted;
    float mDelayLeft;

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    float amountPerDelta
    {
        get
        {
            float a = duration > 0f ? 1f / duration : 1000f;
            return mAmountPerDelta < 0f ? -a : a;
        }
    }

    protected virtual void Start() { Update(); }

    protected virtual void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
            dt = 0f;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f) return;
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        mFactor += amountPerDelta * dt;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -1f; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = 1f; }
        }

        if (style == Style.Once && (duration <= 0f || (mAmountPerDelta > 0f ? mFactor >= 1f : mFactor <= 0f)))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = before;
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>
    /// Only sets the direction and enables the tween, while NGUI's Play also restarts the delay of
    /// a disabled tween and runs Update at once, so here the first sample waits for the next frame.
    /// </summary>
    public void Play(bool forward = true)
    {
        mAmountPerDelta = forward ? 1f : -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void AddOnFinished(EventDelegate.Callback call) { EventDelegate.Add(onFinished, call); }
    public void SetOnFinished(EventDelegate.Callback call) { EventDelegate.Set(onFinished, call); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIRect mRect;

    public float value
    {
        get { UIRect r = Target(); return r != null ? r.alpha : 1f; }
        set { UIRect r = Target(); if (r != null) r.alpha = value; }
    }

    UIRect Target()
    {
        if (mRect == null) mRect = GetComponent<UIRect>();
        if (mRect == null) mRect = GetComponentInChildren<UIRect>();
        return mRect;
    }

    protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    // A tween added without values starts and ends where the object is (as the NGUI editor fills them in).
    void Awake() { if (from == Vector3.zero && to == Vector3.zero) from = to = transform.localPosition; }

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    void Awake() { if (from == Vector3.zero && to == Vector3.zero) from = to = transform.localEulerAngles; }

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = Quaternion.Euler(from + (to - from) * f); }
}
