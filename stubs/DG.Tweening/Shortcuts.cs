// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions, DOTweenModuleUI): Transform, RectTransform, Graphic and CanvasGroup tweens the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static float Lerp(float a, float b, float k) => a + (b - a) * k;

        // RotateMode.Fast: each axis turns the shorter way.
        static float Turn(float a, float b) { float d = (b - a) % 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }
        static Vector3 Turn(Vector3 a, Vector3 b, float k) => a + new Vector3(Turn(a.x, b.x), Turn(a.y, b.y), Turn(a.z, b.z)) * k;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Tweener.Make(target, () => target.position.y, v => { var p = target.position; p.y = v; target.position = p; }, endValue, duration, Lerp);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Tweener.Make(target, () => target.localPosition.x, v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration, Lerp);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Tweener.Make(target, () => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, Lerp);

        /// <summary>
        /// The mode argument is never read, and Fast, the only mode here, is always used.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Tweener.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Turn);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Turn);

        /// <summary>Adds its share of `byValue` on every update, so it blends with other rotations of the same target.</summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration) =>
            Tweener.Custom(target, duration, () =>
            {
                float done = 0;
                return k => { target.localEulerAngles += byValue * (k - done); done = k; };
            });

        /// <summary>A linear path from the current position through the waypoints, at constant speed.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear) =>
            Tweener.Custom(target, duration, () =>
            {
                // pathType is never read, so every path is straight segments; DOTween's DOPath
                // would curve a CatmullRom path.
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                var length = new float[points.Count];
                for (int i = 1; i < points.Count; i++) length[i] = length[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                return k =>
                {
                    if (k >= 1 || points.Count < 2) { target.position = points[points.Count - 1]; return; }
                    float s = k * length[length.Length - 1];
                    int i = 1;
                    while (i < points.Count - 1 && length[i] < s) i++;
                    float segment = length[i] - length[i - 1];
                    target.position = Vector3.Lerp(points[i - 1], points[i], segment > 0 ? (s - length[i - 1]) / segment : 1);
                };
            });

        /// <summary>Shakes around the start position (a fading oscillation, not random) and ends there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false) =>
            Tweener.Custom(target, duration, () =>
            {
                // randomness and snapping are never read, so the shake is the same on every run
                // and never rounded; DOTween uses randomness to vary the direction and rounds to
                // whole values when snapping is set.
                var start = target.position;
                return k =>
                {
                    float amplitude = k >= 1 ? 0 : strength * (1 - k), angle = k * vibrato * 2 * MathF.PI;
                    target.position = start + new Vector3(MathF.Sin(angle), MathF.Cos(angle), 0) * amplitude;
                };
            });

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tweener.Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, ShortcutExtensions.Lerp);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Tweener.Make(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration, ShortcutExtensions.Lerp);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            Tweener.Make(target, () => target.anchoredPosition.x, v => { var p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration, ShortcutExtensions.Lerp);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Tweener.Make(target, () => target.anchoredPosition.y, v => { var p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, duration, ShortcutExtensions.Lerp);
    }
}
