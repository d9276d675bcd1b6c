// Stand-in for DOTween's shortcut extensions on Transform, RectTransform, AudioSource, UI and renderers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Func<Action<float>> setup) { return new Tweener(target, duration, setup); }

        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            return To(target, duration, () => { Vector3 a = get(), b = end(a); return e => set(Vector3.LerpUnclamped(a, b, e)); });
        }
        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return To(target, duration, () => { float a = get(); return e => set(a + (end - a) * e); });
        }
        static Tweener Tint(object target, Func<Color> get, Action<Color> set, Func<Color, Color> end, float duration)
        {
            return To(target, duration, () => { Color a = get(), b = end(a); return e => set(a + (b - a) * e); });
        }
        static Color WithAlpha(Color c, float a) { c.a = a; return c; }

        /// <summary>
        /// snapping is accepted but ignored by every shortcut in this stub, so values are never
        /// rounded to whole numbers as DOTween does when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.position, v => t.position = v, a => end, duration);
        }
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.localPosition, v => t.localPosition = v, a => end, duration);
        }
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.localPosition, v => t.localPosition = v, a => new Vector3(end, a.y, a.z), duration);
        }
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.localPosition, v => t.localPosition = v, a => new Vector3(a.x, end, a.z), duration);
        }
        public static Tweener DOLocalMoveZ(this Transform t, float end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.localPosition, v => t.localPosition = v, a => new Vector3(a.x, a.y, end), duration);
        }
        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return Vector(t, () => t.localScale, v => t.localScale = v, a => end, duration);
        }
        public static Tweener DOScale(this Transform t, float end, float duration) { return t.DOScale(Vector3.one * end, duration); }
        public static Tweener DOScaleX(this Transform t, float end, float duration)
        {
            return Vector(t, () => t.localScale, v => t.localScale = v, a => new Vector3(end, a.y, a.z), duration);
        }
        public static Tweener DOScaleY(this Transform t, float end, float duration)
        {
            return Vector(t, () => t.localScale, v => t.localScale = v, a => new Vector3(a.x, end, a.z), duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(t, duration, () =>
            {
                Quaternion from = t.localRotation;
                Vector3 fromEuler = t.localEulerAngles;
                switch (mode)
                {
                    case RotateMode.FastBeyond360: return e => t.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(fromEuler, end, e));
                    case RotateMode.LocalAxisAdd: return e => t.localRotation = from * Quaternion.Euler(end * e);
                    case RotateMode.WorldAxisAdd: return e => t.rotation = Quaternion.Euler(end * e) * from;
                    default:
                        Quaternion to = Quaternion.Euler(end);
                        return e => t.localRotation = Quaternion.SlerpUnclamped(from, to, e);
                }
            });
        }

        static Sequence Jump(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float power, int jumps, float duration)
        {
            Tweener arc = To(t, duration, () =>
            {
                Vector3 a = get();
                return e =>
                {
                    float phase = e * Math.Max(jumps, 1) % 1f;
                    if (e >= 1f) phase = 0f;
                    set(Vector3.LerpUnclamped(a, end, e) + Vector3.up * power * 4f * phase * (1f - phase));
                };
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(arc).SetTarget(t);
        }
        public static Sequence DOJump(this Transform t, Vector3 end, float power, int jumps, float duration, bool snapping = false)
        {
            return Jump(t, () => t.position, v => t.position = v, end, power, jumps, duration);
        }
        public static Sequence DOLocalJump(this Transform t, Vector3 end, float power, int jumps, float duration, bool snapping = false)
        {
            return Jump(t, () => t.localPosition, v => t.localPosition = v, end, power, jumps, duration);
        }

        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Path(t, () => t.localPosition, v => t.localPosition = v, q => t.localRotation = q, path, duration, pathType, pathMode);
        }
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Path(t, () => t.position, v => t.position = v, q => t.rotation = q, path, duration, pathType, pathMode);
        }
        /// <summary>
        /// resolution and gizmoColor are not passed on: each path segment is sampled at a fixed 20
        /// points, and pathMode matters only when it is Ignore, so TopDown2D and Sidescroller2D
        /// turn the target freely in 3D instead of keeping DOTween's plane constraints.
        /// </summary>
        static Tweener Path(Transform t, Func<Vector3> get, Action<Vector3> set, Action<Quaternion> turn, Vector3[] path, float duration,
            PathType pathType, PathMode pathMode)
        {
            PathTweener tween = null;
            tween = new PathTweener(t, duration, () =>
            {
                var points = new List<Vector3> { get() };
                points.AddRange(path);
                var samples = new List<Vector3>();
                for (int i = 0; i < points.Count - 1; i++)
                    for (int s = 0; s < 20; s++)
                        samples.Add(pathType == PathType.CatmullRom ? CatmullRom(points, i, s / 20f) : Vector3.Lerp(points[i], points[i + 1], s / 20f));
                samples.Add(points[points.Count - 1]);
                var lengths = new float[samples.Count];
                for (int i = 1; i < samples.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
                Func<float, Vector3> at = e =>
                {
                    float d = Mathf.Clamp01(e) * lengths[lengths.Length - 1];
                    int i = Math.Max(Array.FindIndex(lengths, l => l >= d), 1);
                    float seg = lengths[i] - lengths[i - 1];
                    return Vector3.Lerp(samples[i - 1], samples[i], seg <= 0f ? 1f : (d - lengths[i - 1]) / seg);
                };
                return e =>
                {
                    set(at(e));
                    if (tween.lookAhead < 0f || pathMode == PathMode.Ignore) return;
                    Vector3 dir = at(Math.Min(e + tween.lookAhead, 1f)) - at(Math.Min(e, 1f - tween.lookAhead));
                    if (dir.sqrMagnitude > 1e-10f)
                        turn(Quaternion.LookRotation(dir) * Quaternion.Inverse(Quaternion.LookRotation(tween.forward)));
                };
            });
            return tween;
        }
        static Vector3 CatmullRom(List<Vector3> p, int i, float t)
        {
            Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
        }

        public static int DOKill(this Component c, bool complete = false) { return DOTween.Kill(c, complete); }
        public static int DOKill(this Material m, bool complete = false) { return DOTween.Kill(m, complete); }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.anchoredPosition, v => t.anchoredPosition = v, a => end, duration);
        }
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.anchoredPosition, v => t.anchoredPosition = v, a => new Vector3(end, a.y), duration);
        }

        public static Tweener DOFade(this AudioSource s, float end, float duration) { return Float(s, () => s.volume, v => s.volume = v, end, duration); }
        public static Tweener DOFade(this CanvasGroup g, float end, float duration) { return Float(g, () => g.alpha, v => g.alpha = v, end, duration); }
        public static Tweener DOFade(this Graphic g, float end, float duration)
        {
            return Tint(g, () => g.color, c => g.color = c, a => WithAlpha(a, end), duration);
        }
        public static Tweener DOColor(this Graphic g, Color end, float duration) { return Tint(g, () => g.color, c => g.color = c, a => end, duration); }
        public static Tweener DOFillAmount(this Image i, float end, float duration) { return Float(i, () => i.fillAmount, v => i.fillAmount = v, end, duration); }
        public static Tweener DOFade(this SpriteRenderer r, float end, float duration)
        {
            return Tint(r, () => r.color, c => r.color = c, a => WithAlpha(a, end), duration);
        }
        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) { return Tint(r, () => r.color, c => r.color = c, a => end, duration); }
        public static Tweener DOFade(this Material m, float end, float duration)
        {
            return Tint(m, () => m.color, c => m.color = c, a => WithAlpha(a, end), duration);
        }
        public static Tweener DOColor(this Material m, Color end, float duration) { return Tint(m, () => m.color, c => m.color = c, a => end, duration); }
        public static Tweener DOColor(this Material m, Color end, string property, float duration)
        {
            return Tint(m, () => m.GetColor(property), c => m.SetColor(property, c), a => end, duration);
        }
        public static Tweener DOColor(this Light l, Color end, float duration) { return Tint(l, () => l.color, c => l.color = c, a => end, duration); }
    }
}
