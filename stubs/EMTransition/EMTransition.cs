/*
 * Stand-in for the EMTransition screen-transition plug-in. Nothing is drawn: Play starts a
 * transition of `duration` seconds on the component's own Update clock (so DOTween.KillAll does
 * not touch it), and when it has run its course it stops and calls onTransitionComplete once,
 * the hook the scene wires as the Inspector would.
 */
using System;
using UnityEngine;

public class EMTransition : MonoBehaviour
{
    public float duration = 0.5f;
    public Action onTransitionComplete;

    [NonSerialized] bool playing;
    [NonSerialized] float elapsed;

    public void Play()
    {
        playing = true;
        elapsed = 0f;
    }

    void Update()
    {
        if (!playing) return;
        elapsed += Time.deltaTime;
        if (elapsed + 1e-4f < duration) return;
        playing = false;
        if (onTransitionComplete == null) return;
        try { onTransitionComplete(); }
        catch (Exception e) { Debug.LogException(e); }
    }
}
