// Stand-in for the DOTween package (DG.Tweening): linear tweens advanced by the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A value moving over a duration; OnComplete runs once at the end.</summary>
    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            // Progress is applied linearly here; DOTween's default ease is OutQuad.
            return Add(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }

        /// <summary>The scale shakes around its start by punch, fading out, and ends where it began.</summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10)
        {
            Vector3 start = target.localScale;
            // DOTween's DOPunchScale also takes an elasticity argument, which this stub lacks.
            return Add(target, duration, t => target.localScale = start + punch * ((1f - t) * (float)Math.Sin(t * vibrato * Math.PI)));
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return Add(target, duration, t =>
            {
                Color color = target.color;
                color.a = start + (endValue - start) * t;
                target.color = color;
            });
        }

        private static Tween Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.target)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                float t = tween.duration <= 0f ? 1f : Mathf.Clamp01(tween.elapsed / tween.duration);
                tween.apply(t);
                if (t >= 1f)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }

        internal static void Clear() => tweens.Clear();
    }
}
