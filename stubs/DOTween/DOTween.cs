/*
 * Stand-in for DOTween's static entry points (DG.Tweening): DOTween (Init, Sequence, To, and
 * Kill / KillAll / Pause / Play / IsTweening / TweensById on the live root tweens, matched by
 * id, compared by value, or by target object) and DOVirtual.Float, which calls back with the
 * interpolated value every frame and with the final value at the end.
 */
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public interface IDOTweenInit { }

    public static class DOTween
    {
        class Settings : IDOTweenInit { }

        /// <summary>Nothing to set up: the tweens run on EngineLoop's clock.</summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return new Settings();
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(null, () => getter(), v => setter(v), endValue, duration);
        }

        /// <summary>Kills (after completing them, if asked) the root tweens with this id or target.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return KillList(TweenManager.Roots(targetOrId, true, true), complete);
        }

        public static int KillAll(bool complete = false)
        {
            return KillList(TweenManager.Roots(TweenManager.Every, true, true), complete);
        }

        internal static int KillList(List<Tween> tweens, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens)
            {
                if (!t.active) continue;
                if (complete) t.Complete();
                t.active = false;
                n++;
            }
            return n;
        }

        public static int Pause(object targetOrId) { return SetPlaying(TweenManager.Roots(targetOrId, true, true), false); }
        public static int Play(object targetOrId) { return SetPlaying(TweenManager.Roots(targetOrId, true, true), true); }

        internal static int SetPlaying(List<Tween> tweens, bool playing)
        {
            int n = 0;
            foreach (Tween t in tweens)
                if (t.playing != playing) { t.playing = playing; n++; }
            return n;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in TweenManager.Roots(targetOrId, true, true))
                if (t.playing || !alsoCheckIfIsPlaying) return true;
            return false;
        }

        /// <summary>The live root tweens with this id (only the unpaused ones if playingOnly), or null when there are none.</summary>
        public static List<Tween> TweensById(object id, bool playingOnly = false)
        {
            List<Tween> found = TweenManager.Roots(id, true, false);
            if (playingOnly) found.RemoveAll(t => !t.playing);
            return found.Count == 0 ? null : found;
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(null, () => new Vector3(from, 0, 0), v =>
            {
                try { onVirtualUpdate(v.x); }
                catch (Exception e) { Debug.LogException(e); }
            }, new Vector3(to, 0, 0), duration);
        }
    }
}
