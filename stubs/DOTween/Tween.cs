/*
 * Stand-in for DOTween's tween core (DG.Tweening): Tween, Tweener and Sequence, the enums and
 * callback delegates, and the manager that runs every live tween on the frame clock
 * (EngineLoop.Ticked). A Tweener reads its start value when it first plays, then interpolates
 * between that and its end value through getter and setter delegates (an optional shape gives
 * paths, jumps and shakes); the end value is set exactly when it finishes. A Sequence places
 * tweens and callbacks on a timeline; as its time passes, the tweens are moved and the callbacks
 * fired in order, never at creation. Loops (Restart, Yoyo, -1 endless), OnComplete and kill,
 * pause and play flags work on the root tweens; a tween inside a sequence is driven by it.
 * Tweens made during a frame are first advanced by that frame's tick; those made inside a tick
 * (by callbacks) by the next one. A root tween whose Unity target or linked object was destroyed
 * is dropped, and exceptions from callbacks are logged, as DOTween's safe mode does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Linear, InSine, InQuad, OutQuad, InOutQuad, OutCubic }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }
    public enum LogBehaviour { ErrorsOnly }

    public abstract class Tween
    {
        internal object id, target, link;
        internal int loops = 1, loopsDone, seekLoop = -1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, active = true, playing = true, fresh = true;
        internal TweenCallback onComplete;
        internal Sequence owner;
        internal double duration, pos, seekLocal;

        internal Tween() { TweenManager.all.Add(this); }

        /// <summary>Moves this tween inside one loop from local time a to b (a = -1: the loop's start, inclusive).</summary>
        internal abstract void Segment(double a, double b);

        internal bool Alive { get { return owner == null ? active : owner.Alive; } }
        internal double FullDuration { get { return duration * Math.Max(loops, 1); } }

        /// <summary>Advances a root tween by dt through its loops; finishing applies the end, fires OnComplete and kills it.</summary>
        internal void Forward(double dt)
        {
            while (true)
            {
                bool back = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
                double to = Math.Min(pos + dt, duration);
                dt -= to - pos;
                double from = fresh ? (back ? duration : -1) : (back ? duration - pos : pos);
                fresh = false;
                Segment(from, back ? duration - to : to);
                pos = to;
                if (!active || pos < duration) return;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops || duration <= 0) { Finish(); return; }
                pos = 0;
                fresh = true;
                if (dt <= 0) return;
            }
        }

        void Finish()
        {
            active = false;
            TweenManager.Safe(onComplete);
        }

        /// <summary>Jumps to the end (an endless tween ends its current loop), fires OnComplete and kills it.</summary>
        internal void Complete()
        {
            if (loops < 0) loops = loopsDone + 1;
            Forward(double.PositiveInfinity);
            active = false;
        }

        /// <summary>Sets a tween inside a sequence to time t of its whole length (all its loops).</summary>
        internal void Seek(double t)
        {
            int n = Math.Max(loops, 1);
            int li = duration > 0 ? Math.Min((int)(t / duration), n - 1) : n - 1;
            double local = t - li * duration;
            if (loopType == LoopType.Yoyo && li % 2 == 1) local = duration - local;
            Segment(li == seekLoop ? seekLocal : -1, local);
            seekLoop = li;
            seekLocal = local;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 end;
        internal Vector3 start, to;
        internal bool wrapAngles;
        internal Func<float, Vector3> shape;

        internal Tweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
        }

        internal override void Segment(double a, double b)
        {
            if (!started)
            {
                started = true;
                start = get();
                to = relative ? start + end : end;
                if (wrapAngles) to = start + new Vector3(Wrap(to.x - start.x), Wrap(to.y - start.y), Wrap(to.z - start.z));
            }
            double f = duration > 0 ? b / duration : 1;
            if (f >= 1) set(to);
            else if (f <= 0) set(start);
            else
            {
                float e = Eased(ease, (float)f);
                set(shape != null ? shape(e) : start + (to - start) * e);
            }
        }

        static float Wrap(float d) { d %= 360; return d > 180 ? d - 360 : d <= -180 ? d + 360 : d; }

        static float Eased(Ease ease, float f)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(f * Math.PI / 2);
                case Ease.InQuad: return f * f;
                case Ease.OutQuad: return f * (2 - f);
                case Ease.InOutQuad: return f < 0.5f ? 2 * f * f : 1 - 2 * (1 - f) * (1 - f);
                case Ease.OutCubic: return 1 - (1 - f) * (1 - f) * (1 - f);
                default: return f;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item { public double at; public Tween tween; public TweenCallback callback; }

        readonly List<Item> items = new List<Item>();
        internal double lastStart;

        internal Sequence() { }

        /// <summary>Places a tween (which the sequence now owns) or a callback at a time, keeping the timeline sorted.</summary>
        internal Sequence Add(double at, Tween t, TweenCallback callback)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].at > at) i--;
            items.Insert(i, new Item { at = at, tween = t, callback = callback });
            if (t == null) return this;
            t.owner = this;
            lastStart = at;
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Segment(double a, double b)
        {
            started = true;
            bool fwd = b >= a;
            int n = items.Count;
            for (int k = 0; k < n; k++)
            {
                Item it = items[fwd ? k : n - 1 - k];
                if (it.tween == null)
                {
                    if (fwd ? it.at > a && it.at <= b : it.at < a && it.at >= b)
                    {
                        TweenManager.Safe(it.callback);
                        if (!Alive) return;
                    }
                    continue;
                }
                double end = it.at + it.tween.FullDuration;
                if (fwd ? b >= it.at && (a < end || !it.tween.started) : a > it.at && b < end)
                    it.tween.Seek(Math.Min(Math.Max(b - it.at, 0), end - it.at));
            }
        }
    }

    /// <summary>Holds every tween and advances the root ones once a frame.</summary>
    static class TweenManager
    {
        internal static readonly List<Tween> all = new List<Tween>();
        static readonly Predicate<Tween> gone = t => !t.active || t.owner != null;

        static TweenManager()
        {
            EngineLoop.Ticked += Tick;
            EngineLoop.Resetting += all.Clear;
        }

        static void Tick(float dt)
        {
            int n = all.Count;
            for (int i = 0; i < n && i < all.Count; i++)
            {
                Tween t = all[i];
                if (gone(t)) continue;
                if (Destroyed(t.target) || Destroyed(t.link)) { t.active = false; continue; }
                if (!t.playing) continue;
                try { t.Forward(dt); }
                catch (Exception e) { Debug.LogException(e); t.active = false; }
            }
            all.RemoveAll(gone);
        }

        static bool Destroyed(object o)
        {
            UnityEngine.Object u = o as UnityEngine.Object;
            return !ReferenceEquals(u, null) && u == null;
        }

        internal static void Safe(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Stands for "every tween" in Roots.</summary>
        internal static readonly object Every = new object();

        /// <summary>The live root tweens whose id (byId) or target (byTarget) is x; all of them for Every.</summary>
        internal static List<Tween> Roots(object x, bool byId, bool byTarget)
        {
            var found = new List<Tween>();
            foreach (Tween t in all)
                if (t.active && t.owner == null && (x == Every || x != null
                    && (byTarget && ReferenceEquals(t.target, x) || byId && t.id != null && t.id.Equals(x))))
                    found.Add(t);
            return found;
        }
    }
}
