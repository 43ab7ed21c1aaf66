/*
 * Stand-in for DOTween Pro's DOTweenPath component (DG.Tweening): the waypoints, duration and
 * loops set in the Inspector, and DOPlay, which moves its transform through the waypoints (the
 * tween's target is the transform) or resumes that tween if it is paused. With no waypoints
 * DOPlay only marks the path as playing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;
        public int loops = 1;
        public LoopType loopType;
        [NonSerialized] public bool isPlaying;
        [NonSerialized] Tween tween;

        public void DOPlay()
        {
            isPlaying = true;
            if (wps.Count == 0) return;
            if (tween != null && tween.active) tween.playing = true;
            else tween = transform.DOPath(wps.ToArray(), duration).SetLoops(loops, loopType);
        }
    }
}
