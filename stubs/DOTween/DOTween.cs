// Stand-in for DOTween (DG.Tweening): tweens run on the engine stand-in's frame loop (after Update), with linear easing.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InBounce,
        InCirc,
        InOutElastic,
        OutBack,
        OutBounce,
        OutCubic,
        OutElastic,
        OutSine
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object target, id;
        internal float duration, delay, elapsed;
        internal int loops = 1, loop = -1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onStart, onComplete;
        internal bool started, completed, killed, nested;

        internal Tween()
        {
            DOTween.active.Add(this);
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        internal abstract void Startup();

        // Renders time t (0 to duration) of one loop.
        internal abstract void Render(float t);

        internal virtual void Rewind()
        {
        }

        // Moves to a time within all loops (starting the tween the first time); true once complete.
        internal bool Goto(float position)
        {
            if (!started)
            {
                started = true;
                Startup();
                onStart?.Invoke();
            }
            bool done = position >= FullDuration - 0.0001f;
            int l = done ? loops - 1 : duration > 0 ? (int)(position / duration) : 0;
            float t = done ? duration : position - l * duration;
            if (l != loop)
            {
                if (loop >= 0)
                {
                    Render(IsBackward(loop) ? 0 : duration);
                    Rewind();
                }
                loop = l;
            }
            Render(IsBackward(l) ? duration - t : t);
            if (done && !completed)
            {
                completed = true;
                onComplete?.Invoke();
            }
            return done;
        }

        private bool IsBackward(int l)
        {
            return loopType == LoopType.Yoyo && l % 2 == 1;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A value tween: reads the start with the getter when it starts, then writes start-to-end through the setter.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> endFromStart;
        private T start, end;

        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> endFromStart = null)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.endFromStart = endFromStart;
        }

        internal override void Startup()
        {
            start = getter();
            if (endFromStart != null)
                end = endFromStart(start, end);
        }

        internal override void Render(float t)
        {
            setter(lerp(start, end, duration > 0 ? t / duration : 1));
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal override void Startup()
        {
        }

        internal override void Render(float t)
        {
            foreach ((float at, Tween tween) in items.ToArray())
            {
                if (tween.killed || tween.completed || t < at)
                    continue;
                if (tween.TargetGone)
                    tween.killed = true;
                else
                    tween.Goto(t - at);
            }
        }

        // A new loop puts the tweens that ran back at their start, last first.
        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Tween tween = items[i].tween;
                if (!tween.started || tween.killed || tween.TargetGone)
                    continue;
                tween.Render(0);
                tween.completed = false;
                tween.loop = -1;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            EngineLoop.AfterUpdate += Update;
            EngineLoop.AfterReset += active.Clear;
        }

        private static void Update()
        {
            foreach (Tween tween in active.ToArray())
            {
                if (tween.killed || tween.nested)
                    continue;
                if (tween.TargetGone)
                {
                    tween.killed = true;
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                if (tween.elapsed < tween.delay)
                    continue;
                try
                {
                    tween.killed = tween.Goto(tween.elapsed - tween.delay);
                }
                catch (Exception e)
                {
                    EngineLoop.LogException(e);
                    tween.killed = true;
                }
            }
            active.RemoveAll(t => t.killed || t.nested);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(null, getter, setter, endValue, duration, Vector3.Lerp);
        }

        // Stops the tweens with that id or target; with complete, they first jump to their end.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in active.ToArray())
            {
                if (tween.killed || tween.nested || !(Equals(tween.id, targetOrId) || ReferenceEquals(tween.target, targetOrId)))
                    continue;
                if (complete && tween.loops >= 0)
                    tween.Goto(tween.FullDuration);
                tween.killed = true;
                count++;
            }
            return count;
        }
    }

    public static class ShortcutExtensions
    {
        private static readonly System.Random shakeRandom = new System.Random();

        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        /// <summary>
        /// snapping is ignored here and in the other move shortcuts; DOTween rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.localPosition.x, v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), endValue, duration, Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<float>(target, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, v, target.localPosition.z), endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // Fast turns the short way on each axis; FastBeyond360 turns the whole way to the given angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3, Vector3> shortWay = (s, e) => new Vector3(s.x + Wrap(e.x - s.x), s.y + Wrap(e.y - s.y), s.z + Wrap(e.z - s.z));
            return new ValueTweener<Vector3>(target, () => target.rotation.EulerAngles, v => target.EulerAngles = v, endValue, duration, Vector3.Lerp,
                mode == RotateMode.Fast ? shortWay : null);
        }

        private static float Wrap(float delta)
        {
            delta %= 360;
            return delta > 180 ? delta - 360 : delta < -180 ? delta + 360 : delta;
        }

        // Shakes x and y around the start, less and less, and ends at the start.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // vibrato and randomness are ignored: each render draws a fresh random offset of up to
            // strength on x and y, while DOTween plans a number of shakes set by vibrato and
            // duration, in directions bounded by randomness.
            Func<float, float> offset = p => (float)(shakeRandom.NextDouble() * 2 - 1) * strength * (fadeOut ? 1 - p : 1);
            return new ValueTweener<Vector3>(target, () => target.position, v => target.position = v, default(Vector3), duration,
                (s, e, p) => p <= 0 || p >= 1 ? s : Vector3.Add(s, new Vector3(offset(p), offset(p), 0)));
        }

        public static Tweener DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, Lerp);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // The ease is stored but never read, so every tween moves linearly, whereas DOTween
            // shapes each tween with its ease and uses OutQuad when none is set.
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return SetLoops(t, loops);
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // The tween then runs only as part of the sequence, after what is already in it (its delay included).
        public static Sequence Append(this Sequence s, Tween t)
        {
            t.nested = true;
            if (t.loops < 0)
                t.loops = 1;
            float at = s.duration + t.delay;
            s.items.Add((at, t));
            s.duration = at + t.FullDuration;
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            for (int i = 0; i < s.items.Count; i++)
                s.items[i] = (s.items[i].at + interval, s.items[i].tween);
            s.duration += interval;
            return s;
        }
    }
}
