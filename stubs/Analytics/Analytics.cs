/*
 * Stand-in for the analytics plug-in the game keeps on its SuperManager (googlAnalysObj). Its real
 * name can't be told from the scripts, so the types are named plainly. Nothing is sent: each
 * tracking call prints one line to standard output.
 */
using System;
using UnityEngine;

/// <summary>The component that holds the tracker; analytics is never null.</summary>
public class AnalyticsHolder : MonoBehaviour
{
    public AnalyticsTracker analytics = new AnalyticsTracker();
}

public class AnalyticsTracker
{
    public void TrackEvent(string category, string action, string label, int value)
    {
        Console.WriteLine("[Analytics] event " + category + " / " + action + " / " + label + " / " + value);
    }
    public void TrackAppview(string screen) { Console.WriteLine("[Analytics] appview " + screen); }
    public void TrackSession(bool start) { Console.WriteLine("[Analytics] session " + (start ? "start" : "end")); }
}
