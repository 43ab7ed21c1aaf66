/*
 * Stand-in for NGUI 3.x's event side (global namespace): EventDelegate lists (Set replaces the
 * list's content, Add appends, Execute runs each over a snapshot and logs a failing callback),
 * UIButtonColor/UIButton (isEnabled from the component's and its collider's enabled state; a click,
 * the "OnClick" message, runs onClick with UIButton.current set, unless disabled), UIInput (value,
 * and Submit runs onSubmit with UIInput.current set), UIToggle (a changed value runs onChange with
 * UIToggle.current set; a click flips it) and NGUITools.RandomRange (max included).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public Callback callback;

    public EventDelegate(Callback callback) { this.callback = callback; }

    public void Execute() { if (callback != null) callback(); }

    /// <summary>Replaces whatever the list held with one delegate.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            try { d.Execute(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

public class UIButtonColor : MonoBehaviour
{
    /// <summary>Enabled, and its collider (if it has one) enabled; setting it sets the collider, or else the component.</summary>
    public virtual bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return enabled && (col == null || col.enabled);
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
        }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>The click message, as sent by SendMessage("OnClick").</summary>
    void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    string mValue = "";

    /// <summary>Null clears the field.</summary>
    public string value { get { return mValue; } set { mValue = value ?? ""; } }

    public void Submit()
    {
        current = this;
        EventDelegate.Execute(onSubmit);
        current = null;
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    void OnClick() { if (enabled) value = !value; }
}

public static class NGUITools
{
    /// <summary>A random int from min to max, both included.</summary>
    public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
}
