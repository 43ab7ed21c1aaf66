/*
 * Stand-in for NGUI 3.x's tweeners and typewriter (global namespace). UITweener runs on its own
 * Update (so it stops while hidden or disabled): it moves from `from` to `to` over `duration`, and at
 * the end applies the final value, disables itself and runs onFinished - always on a later frame,
 * never inside Begin. TweenAlpha fades the UIRect on its object (or else the SpriteRenderer's
 * colour); TweenScale scales the transform. TypewriterEffect reveals its label's text at
 * charsPerSecond on its own Update, leaving the text itself untouched, and runs onFinished once all
 * of it is shown (at the first Update after a restart for an empty text).
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float mFactor;

    /// <summary>Replaces the finish callbacks with this one.</summary>
    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    protected abstract void Apply(float factor);

    /// <summary>Gets or adds the tweener on go and restarts it; the caller sets from and to.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tw = go.GetComponent<T>();
        if (tw == null) tw = go.AddComponent<T>();
        tw.duration = duration;
        tw.mFactor = 0f;
        tw.enabled = true;
        return tw;
    }

    void Update()
    {
        mFactor = duration <= 0f ? 1f : mFactor + Time.deltaTime / duration;
        if (mFactor < 1f) { Apply(mFactor); return; }
        Apply(1f);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    /// <summary>The alpha of the UIRect on this object, or else of its SpriteRenderer.</summary>
    float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) return rect.alpha;
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            return sr != null ? sr.color.a : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (rect != null) rect.alpha = value;
            else if (sr != null) sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, value);
        }
    }

    protected override void Apply(float factor) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tw = Begin<TweenAlpha>(go, duration);
        tw.from = tw.value;
        tw.to = alpha;
        return tw;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Apply(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tw = Begin<TweenScale>(go, duration);
        tw.from = go.transform.localScale;
        tw.to = scale;
        return tw;
    }
}

[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool mActive, mRestart;
    float mShown;

    /// <summary>True while characters are still being revealed.</summary>
    public bool isActive { get { return mActive; } }

    /// <summary>How many characters of the label's text are shown now (all of it once finished).</summary>
    public int shownCount
    {
        get
        {
            int length = GetComponent<UILabel>().text.Length;
            return mActive ? System.Math.Min((int)mShown, length) : length;
        }
    }

    /// <summary>Starts revealing again from nothing, at the next Update.</summary>
    public void ResetToBeginning()
    {
        mActive = true;
        mRestart = true;
        mShown = 0f;
    }

    void OnEnable() { ResetToBeginning(); }

    void Update()
    {
        if (!mActive) return;
        if (mRestart) mRestart = false;
        else mShown += charsPerSecond * Time.deltaTime;
        if (mShown < GetComponent<UILabel>().text.Length) return;
        mActive = false;
        EventDelegate.Execute(onFinished);
    }
}
