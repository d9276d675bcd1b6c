// Stand-in for DOTween (DG.Tweening): tweens and sequences that really run on the stand-in engine's frame loop,
// with delays, eases, loops, callbacks, kill and the shortcut extensions the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = 1.70158f;
        internal TweenCallback onStart, onComplete, onStepComplete, onKill;
        internal bool killed, started, completed, sequenced, playing = true;
        internal float elapsed;
        int completedLoops;

        public void Kill() { Kill(false); }
        public void Kill(bool complete)
        {
            if (killed) return;
            if (complete && !completed && loops > 0) Goto(TotalDuration(), true);
            killed = true;
            Fire(onKill);
        }

        internal float TotalDuration() { return loops < 0 ? float.PositiveInfinity : duration * loops; }

        internal static void Fire(TweenCallback c) { if (c != null) DOTween.Send(c); }

        /// <summary>Root tweens advance by frame time: the delay first, then their own time.</summary>
        internal void Update(float dt)
        {
            if (killed || completed || !playing) return;
            if (target is UnityEngine.Object o && !o) { Kill(); return; }
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            Goto(elapsed + dt, true);
            if (completed) killed = true;
        }

        /// <summary>Moves to a time within the whole tween (all loops), firing callbacks on the way.</summary>
        internal void Goto(float time, bool fire)
        {
            if (!started)
            {
                started = true;
                Startup();
                if (fire) Fire(onStart);
                if (killed) return;
            }
            elapsed = time;
            float total = TotalDuration();
            if (duration <= 0f || time >= total)
            {
                if (duration > 0f && loops > 0)
                    while (completedLoops < loops - 1) { ApplyLoop(completedLoops, duration, fire); completedLoops++; if (fire) Fire(onStepComplete); }
                ApplyLoop(Math.Max(loops - 1, 0), duration, fire);
                completed = true;
                if (fire) { Fire(onStepComplete); Fire(onComplete); }
                return;
            }
            int loop = (int)(time / duration);
            while (completedLoops < loop)
            {
                ApplyLoop(completedLoops, duration, fire);
                completedLoops++;
                if (fire) Fire(onStepComplete);
                if (killed) return;
            }
            ApplyLoop(loop, time - loop * duration, fire);
        }

        void ApplyLoop(int loop, float local, bool fire)
        {
            // LoopType.Incremental plays each loop like Restart in this stub, from the same start
            // to the same end, whereas DOTween adds the whole change again on each new loop.
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(local / duration);
            ApplyAt(backwards ? 1f - t : t, backwards ? duration - local : local, fire);
        }

        internal virtual void Startup() { }
        internal abstract void ApplyAt(float t, float localTime, bool fire);
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;
        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            DOTween.Add(this);
        }
        internal override void Startup() { apply = setup(); }
        internal override void ApplyAt(float t, float localTime, bool fire) { apply(Eases.Evaluate(ease, t, overshoot)); }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> items = new List<Item>();
        float lastTime = -1f;

        internal Sequence() { ease = Ease.Linear; DOTween.Add(this); }

        Sequence Add(float at, Tween tween)
        {
            tween.sequenced = true;
            DOTween.tweens.Remove(tween);
            at += tween.delay;
            tween.delay = 0f;
            items.Add(new Item { at = at, tween = tween });
            duration = Math.Max(duration, at + tween.TotalDuration());
            return this;
        }
        public Sequence Append(Tween t) { return Add(duration, t); }
        public Sequence Insert(float atPosition, Tween t) { return Add(atPosition, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { items.Add(new Item { at = duration, callback = callback }); return this; }

        internal override void ApplyAt(float t, float localTime, bool fire)
        {
            float time = t * duration;
            if (localTime < lastTime) { foreach (Item i in items) { i.fired = false; if (i.tween != null) i.tween.completed = false; } lastTime = -1f; }
            foreach (Item i in items.ToArray())
            {
                if (killed) return;
                if (i.callback != null)
                {
                    if (fire && !i.fired && i.at <= time + 1e-6f) { i.fired = true; Fire(i.callback); }
                }
                else if (time >= i.at && !i.tween.killed && (!i.tween.completed || lastTime < i.at))
                {
                    i.tween.completed = false;
                    i.tween.Goto(Math.Min(time - i.at, i.tween.TotalDuration()), fire);
                }
            }
            lastTime = time;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.frameUpdate += dt =>
            {
                foreach (Tween t in tweens.ToArray()) t.Update(dt);
                tweens.RemoveAll(t => t.killed);
            };
            Engine.reset += tweens.Clear;
        }

        internal static void Add(Tween t) { tweens.Add(t); }
        internal static void Send(TweenCallback c) { Engine.Guard(() => c()); }

        public static Sequence Sequence() { return new Sequence(); }

        public static int Kill(object target) { return Kill(target, false); }
        public static int Kill(object target, bool complete)
        {
            Tween[] found = tweens.Where(t => !t.killed && Equals(t.target, target)).ToArray();
            foreach (Tween t in found) t.Kill(complete);
            return found.Length;
        }

        public static bool IsTweening(object target)
        {
            // Paused tweens are not counted here, unlike DOTween's IsTweening, which by default
            // counts any active tween of the target, whether playing or paused.
            return tweens.Any(t => !t.killed && !t.completed && t.playing && Equals(t.target, target));
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () => { float from = getter(); return e => setter(from + (endValue - from) * e); });
        }
    }

    internal static class Eases
    {
        const float PI = (float)Math.PI;

        public static float Evaluate(Ease ease, float t, float overshoot)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * PI / 2f);
                case Ease.OutSine: return (float)Math.Sin(t * PI / 2f);
                case Ease.InOutSine: return -((float)Math.Cos(PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (float)Math.Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * (float)Math.Pow(t, 4) : 1f - (float)Math.Pow(-2f * t + 2f, 4) / 2f;
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16f * (float)Math.Pow(t, 5) : 1f - (float)Math.Pow(-2f * t + 2f, 5) / 2f;
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10f * t - 10f);
                case Ease.OutExpo: return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10f * t);
                case Ease.InOutExpo:
                    if (t == 0f || t == 1f) return t;
                    return t < 0.5f ? (float)Math.Pow(2, 20f * t - 10f) / 2f : (2f - (float)Math.Pow(2, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f : ((float)Math.Sqrt(1f - (float)Math.Pow(-2f * t + 2f, 2)) + 1f) / 2f;
                // The elastic eases here use fixed constants and ignore the amplitude and period
                // that SetEase can pass, which DOTween's elastic eases take into account.
                case Ease.InElastic:
                    if (t == 0f || t == 1f) return t;
                    return -(float)Math.Pow(2, 10f * t - 10f) * (float)Math.Sin((t * 10f - 10.75f) * (2f * PI / 3f));
                case Ease.OutElastic:
                    if (t == 0f || t == 1f) return t;
                    return (float)Math.Pow(2, -10f * t) * (float)Math.Sin((t * 10f - 0.75f) * (2f * PI / 3f)) + 1f;
                case Ease.InOutElastic:
                    if (t == 0f || t == 1f) return t;
                    float k = 2f * PI / 4.5f;
                    return t < 0.5f ? -((float)Math.Pow(2, 20f * t - 10f) * (float)Math.Sin((20f * t - 11.125f) * k)) / 2f
                                    : (float)Math.Pow(2, -20f * t + 10f) * (float)Math.Sin((20f * t - 11.125f) * k) / 2f + 1f;
                // The Back eases here use a fixed overshoot of 1.70158 and ignore the overshoot
                // set with SetEase, which DOTween's Back eases use.
                case Ease.InBack: return 2.70158f * t * t * t - 1.70158f * t * t;
                case Ease.OutBack: return 1f + 2.70158f * (float)Math.Pow(t - 1f, 3) + 1.70158f * (float)Math.Pow(t - 1f, 2);
                case Ease.InOutBack:
                    float c2 = 1.70158f * 1.525f;
                    return t < 0.5f ? (float)Math.Pow(2f * t, 2) * ((c2 + 1f) * 2f * t - c2) / 2f
                                    : ((float)Math.Pow(2f * t - 2f, 2) * ((c2 + 1f) * (t * 2f - 2f) + c2) + 2f) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                // All four Flash eases give the same triangle wave in this stub, rising and
                // falling linearly over Math.Round(overshoot) segments, while DOTween gives
                // InFlash, OutFlash and InOutFlash their own curves and also applies the period.
                case Ease.Flash: case Ease.InFlash: case Ease.OutFlash: case Ease.InOutFlash:
                    float flashes = Math.Max(1f, (float)Math.Round(overshoot)), step = (float)Math.Floor(Math.Min(t * flashes, flashes - 0.0001f)), u = t * flashes - step;
                    return step % 2 == 0 ? u : 1f - u;
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
        /// <summary>
        /// The period argument is discarded and amplitude is stored as the overshoot, which in this
        /// stub only the Flash eases read; DOTween uses the period as well.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween { t.ease = ease; t.overshoot = amplitude; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return t.SetLoops(loops, LoopType.Restart); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }

        /// <summary>Orients the path's target toward the point lookAhead (0-1) further along the path.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection = null, Vector3? up = null)
        {
            // The up argument is ignored, so the path shortcuts turn the target with
            // LookRotation's default world up, while DOTween orients it with the given up vector.
            if (t is PathTweener p) { p.lookAhead = lookAhead; p.forward = forwardDirection ?? Vector3.forward; }
            return t;
        }
    }

    internal sealed class PathTweener : Tweener
    {
        internal float lookAhead = -1f;
        internal Vector3 forward = Vector3.forward;
        internal PathTweener(Transform target, float duration, Func<Action<float>> setup) : base(target, duration, setup) { }
    }
}
