// Stands in for DOTween (DG.Tweening): a small working tween engine run by the stand-in player loop (Player.Tick).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Linear is exact; every other ease runs DOTween's default curve, OutQuad.
    public enum Ease { Linear, OutQuad }

    /// <summary>
    /// DOTween also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween also has Fast, FastBeyond360 and WorldAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { LocalAxisAdd }

    /// <summary>
    /// One tween: reads its start values when it first runs (the frame after it is made), then gives the eased
    /// progress 0..1 of each loop to its apply function. A tween with a target stops once the target is destroyed.
    /// </summary>
    public class Tween
    {
        internal readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> startup;
        internal readonly int createdFrame;
        Action<float> apply;
        TweenCallback onComplete, onUpdate, onStepComplete;
        int loops = 1, completedLoops;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        float position;
        internal bool killed;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            createdFrame = Time.frameCount;
            DOTween.Add(this);
        }

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tween OnStepComplete(TweenCallback action) { onStepComplete = action; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }

        // loops is the number of runs in all; -1 runs for ever.
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            this.loopType = loopType;
            return this;
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            killed = true;
            if (!complete) return;
            if (apply == null) apply = startup();
            bool backAtStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            Apply(backAtStart ? 0 : 1);
            onComplete?.Invoke();
        }

        // One frame; false once the tween is over.
        internal bool Step(float deltaTime)
        {
            if (killed || (!ReferenceEquals(target, null) && !target)) return false;
            if (createdFrame == Time.frameCount) return true;
            if (apply == null) apply = startup();
            position += deltaTime;
            int stepsDone = 0;
            bool finished = false;
            while (position >= duration)
            {
                completedLoops++;
                stepsDone++;
                if (loops > 0 && completedLoops >= loops) { finished = true; break; }
                position -= duration;
                if (duration <= 0) break;
            }
            float t = finished || duration <= 0 ? 1 : position / duration;
            int loop = finished ? completedLoops - 1 : completedLoops;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(t);
            onUpdate?.Invoke();
            for (int i = 0; i < stepsDone && !killed; i++) onStepComplete?.Invoke();
            if (!finished) return !killed;
            killed = true;
            onComplete?.Invoke();
            return false;
        }

        void Apply(float t)
        {
            apply(ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t));
        }
    }

    public static class TweenExtensions
    {
        // As in DOTween, killing a null or finished tween does nothing.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.Kill(complete);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static int lastFrame;

        internal static void Add(Tween t)
        {
            CheckReset();
            Player.Tick -= Update;
            Player.Tick += Update;
            tweens.Add(t);
        }

        // Player.Reset starts the frames again: the tweens of the earlier run end with it.
        static void CheckReset()
        {
            if (Time.frameCount < lastFrame) tweens.Clear();
            lastFrame = Time.frameCount;
        }

        static void Update()
        {
            CheckReset();
            foreach (Tween t in tweens.ToArray())
            {
                bool alive;
                try { alive = t.Step(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); alive = !t.killed; }
                if (!alive) tweens.Remove(t);
            }
        }

        // Kills the tweens of a target; complete first puts each at its end.
        internal static void Kill(UnityEngine.Object target, bool complete)
        {
            foreach (Tween t in tweens.ToArray())
                if (ReferenceEquals(t.target, target)) t.Kill(complete);
        }

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tween(null, duration, () => { float from = getter(); return p => setter(from + (endValue - from) * p); });
        }

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new Tween(null, duration, () => { int from = getter(); return p => setter((int)Math.Round(from + (endValue - from) * (double)p)); });
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 from, Vector3 to, float p) { return from + (to - from) * p; }

        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () => { Vector3 from = target.localScale; return p => target.localScale = Lerp(from, endValue, p); });
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () => { Vector3 from = target.localPosition; return p => target.localPosition = Lerp(from, endValue, p); });
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () => { Vector3 from = target.position; return p => target.position = Lerp(from, endValue, p); });
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.localPosition.x;
                return p => { Vector3 v = target.localPosition; v.x = from + (endValue - from) * p; target.localPosition = v; };
            });
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.position.y;
                return p => { Vector3 v = target.position; v.y = from + (endValue - from) * p; target.position = v; };
            });
        }

        // LocalAxisAdd turns by endValue (Euler degrees, may exceed 360) on top of the rotation at the start.
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new Tween(target, duration, () => { Quaternion from = target.localRotation; return p => target.localRotation = from * Quaternion.Euler(endValue * p); });
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.color.a;
                return p => { Color c = target.color; c.a = from + (endValue - from) * p; target.color = c; };
            });
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tween(target, duration, () => { float from = target.alpha; return p => target.alpha = from + (endValue - from) * p; });
        }
    }
}
