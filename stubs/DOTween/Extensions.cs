/*
 * Stand-in for DOTween's extension methods (DG.Tweening): ShortcutExtensions make tweens on a
 * Transform (move, local move, single-axis moves, scale, rotate, jump, shake, path) or on a
 * SpriteRenderer's alpha, with that component as target, plus DOKill / DOPause / DOPlay by
 * target; TweenSettingsExtensions set id, link, ease, loops, relative and OnComplete, and build
 * sequences (Append, Join, Insert, AppendInterval, AppendCallback); TweenExtensions.Duration.
 * Jump arcs, shakes and path curves are simple shapes; their end values are exact.
 */
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// In this stub the snapping argument is ignored here and in the other move and jump
        /// overloads, so positions stay fractional. In DOTween, snapping set to true rounds the
        /// tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);
        }

        /// <summary>Tweens one axis (0 = x, 1 = y) of a vector, leaving the others as they are at each step.</summary>
        static Tweener Axis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(axis == 0 ? get().x : get().y, 0, 0), v =>
            {
                Vector3 p = get();
                if (axis == 0) p.x = v.x; else p.y = v.x;
                set(p);
            }, new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Turns the Euler angles the short way, or adds endValue to them with LocalAxisAdd.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tweener t = new Tweener(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
            // Only LocalAxisAdd changes anything in this stub; every other mode, including
            // FastBeyond360 and WorldAxisAdd, takes the shortest way with wrapped angles. In
            // DOTween, FastBeyond360 can turn past 360 degrees and WorldAxisAdd adds the rotation
            // in world space.
            if (mode == RotateMode.LocalAxisAdd) t.relative = true; else t.wrapAngles = true;
            return t;
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.color.a, 0, 0), v =>
            {
                Color c = target.color;
                c.a = v.x;
                target.color = c;
            }, new Vector3(endValue, 0, 0), duration);
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, target.DOMove(endValue, duration), jumpPower, numJumps);
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, target.DOLocalMove(endValue, duration), jumpPower, numJumps);
        }

        /// <summary>A sequence (targeting the transform) holding the move, with numJumps arcs of jumpPower added on y.</summary>
        static Sequence Jump(Transform target, Tweener move, float jumpPower, int numJumps)
        {
            move.ease = Ease.Linear;
            move.shape = e => Vector3.Lerp(move.start, move.to, e) + new Vector3(0, jumpPower * Math.Abs((float)Math.Sin(Math.PI * numJumps * e)), 0);
            Sequence s = new Sequence();
            s.target = target;
            return s.Add(0, move, null);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            // In this stub the randomness argument is ignored, and the wobble follows a fixed sine
            // pattern. DOTween shakes in randomized directions.
            return Shake(new Tweener(target, () => target.position, v => target.position = v, Vector3.zero, duration), strength, vibrato);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90)
        {
            return Shake(new Tweener(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration), strength, vibrato);
        }

        /// <summary>A dying wobble in x and y around the start value, ending on it.</summary>
        static Tweener Shake(Tweener t, float strength, int vibrato)
        {
            t.relative = true;
            t.ease = Ease.Linear;
            t.shape = e =>
            {
                double w = 2 * Math.PI * vibrato * e;
                return t.start + new Vector3((float)Math.Sin(w), (float)Math.Sin(1.3 * w), 0) * (strength * (1 - e));
            };
            return t;
        }

        /// <summary>Moves along straight lines from the start through the waypoints, at even speed.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // In this stub pathType, pathMode, resolution and gizmoColor are ignored, so a
            // CatmullRom path is still walked as straight segments. DOTween curves a CatmullRom
            // path through its waypoints.
            Tweener t = target.DOMove(path[path.Length - 1], duration);
            t.shape = e =>
            {
                float total = 0;
                Vector3 prev = t.start;
                foreach (Vector3 p in path) { total += Vector3.Distance(prev, p); prev = p; }
                float left = total * e;
                prev = t.start;
                foreach (Vector3 p in path)
                {
                    float len = Vector3.Distance(prev, p);
                    if (left <= len && len > 0) return Vector3.Lerp(prev, p, left / len);
                    left -= len;
                    prev = p;
                }
                return prev;
            };
            return t;
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillList(TweenManager.Roots(target, false, true), complete);
        }

        public static int DOPause(this Component target) { return DOTween.SetPlaying(TweenManager.Roots(target, false, true), false); }
        public static int DOPlay(this Component target) { return DOTween.SetPlaying(TweenManager.Roots(target, false, true), true); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { t.link = gameObject; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        /// <summary>Adds the tween after everything in the sequence so far.</summary>
        public static Sequence Append(this Sequence s, Tween t) { return s.Add(s.duration, t, null); }

        /// <summary>Adds the tween at the start time of the last one added.</summary>
        public static Sequence Join(this Sequence s, Tween t) { return s.Add(s.lastStart, t, null); }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Add(atPosition, t, null); }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.Add(s.duration, null, callback); }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.lastStart = s.duration;
            s.duration += interval;
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>One loop's length, or all loops' (infinite for endless loops).</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (!includeLoops) return (float)t.duration;
            return t.loops < 0 ? float.PositiveInfinity : (float)(t.duration * t.loops);
        }
    }
}
