// Stand-in for the DOTween tween library (DG.Tweening), which is not served here: a small working
// replacement with the members that the scripts call. Tweens move their transform once a frame of
// the engine stand-in (Engine.Play).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A tween with no ease set runs linearly.</summary>
    public enum Ease { OutBack = 1, InBack }

    /// <summary>Fast turns to the given angles the short way; LocalAxisAdd adds them.</summary>
    public enum RotateMode { Fast, LocalAxisAdd }

    public delegate void TweenCallback();

    public class Tweener
    {
        const float Overshoot = 1.70158f;
        internal Transform target;
        internal bool killed;
        readonly Func<Vector3> read;
        readonly Action<Vector3> write;
        readonly Func<Vector3, Vector3> end;
        readonly float duration;
        readonly double created = Engine.Now;
        float delay;
        Ease ease;
        TweenCallback onComplete;
        bool begun;
        Vector3 from, to;

        internal Tweener(Transform target, Func<Vector3> read, Action<Vector3> write, Func<Vector3, Vector3> end, float duration)
        {
            this.target = target;
            this.read = read;
            this.write = write;
            this.end = end;
            this.duration = duration;
            Tweens.all.Add(this);
        }

        /// <summary>
        /// In this stub a tween whose ease is never set stays linear, unlike DOTween, where new
        /// tweens take the default ease OutQuad.
        /// </summary>
        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Moves the target to this frame's value; false once the tween is over.</summary>
        internal bool Step()
        {
            if (killed || !target)
                return false;
            double elapsed = Engine.Now - created - delay;
            if (elapsed < -1e-6)
                return true;
            if (!begun)
            {
                begun = true;
                from = read();
                to = end(from);
            }
            float t = elapsed >= duration - 1e-6 ? 1 : (float)Math.Max(0, elapsed / duration);
            write(from + (to - from) * Eased(t));
            if (t < 1)
                return true;
            onComplete?.Invoke();
            return false;
        }

        float Eased(float t)
        {
            if (ease == Ease.OutBack)
                return 1 + (Overshoot + 1) * (t - 1) * (t - 1) * (t - 1) + Overshoot * (t - 1) * (t - 1);
            if (ease == Ease.InBack)
                return (Overshoot + 1) * t * t * t - Overshoot * t * t;
            return t;
        }
    }

    internal static class Tweens
    {
        internal static readonly List<Tweener> all = new List<Tweener>();

        internal static void Step()
        {
            foreach (Tweener tween in all.ToArray())
                if (!tween.Step())
                    all.Remove(tween);
        }
    }

    public static class TransformTweens
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.localScale, v => t.localScale = v, from => endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, from => endValue, duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, from => Turned(from, endValue, mode), duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, () => t.localEulerAngles, v => t.localEulerAngles = v, from => Turned(from, endValue, mode), duration);
        }

        public static void DOKill(this Transform t)
        {
            foreach (Tweener tween in Tweens.all.Where(tween => tween.target == t))
                tween.killed = true;
        }

        static Vector3 Turned(Vector3 from, Vector3 angles, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd)
                return from + angles;
            return from + new Vector3(ShortWay(angles.x - from.x), ShortWay(angles.y - from.y), ShortWay(angles.z - from.z));
        }

        static float ShortWay(float degrees)
        {
            return ((degrees % 360) + 540) % 360 - 180;
        }
    }
}
