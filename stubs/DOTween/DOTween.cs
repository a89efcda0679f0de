// Stand-in for DOTween (DG.Tweening; not the real DOTween): transform tweens run on the Host's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only five eases exist here, whereas DOTween defines many more; Evaluate's default branch
    /// gives the OutQuad curve, which is also DOTween's default ease.
    /// </summary>
    public enum Ease { Linear, OutQuad, InCubic, OutBack, OutElastic }

    public class Tween
    {
        private static readonly List<Tween> running = new List<Tween>();

        private readonly Transform target;
        private readonly float duration;
        private readonly Action<float> apply;
        private float elapsed;
        private Ease ease = Ease.OutQuad;
        private TweenCallback onComplete;

        internal Tween(Transform target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
            Host.FrameEnd -= Step;
            Host.FrameEnd += Step;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        private static void Step()
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.target == null)
                {
                    running.Remove(t);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                if (t.elapsed + 1e-4f < t.duration)
                {
                    t.apply(Evaluate(t.ease, t.elapsed / t.duration));
                    continue;
                }
                running.Remove(t);
                t.apply(1f);
                t.onComplete?.Invoke();
            }
        }

        private static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.Linear: return k;
                case Ease.InCubic: return k * k * k;
                case Ease.OutBack: k -= 1; return k * k * (2.70158f * k + 1.70158f) + 1;
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * k) * Math.Sin((k - 0.075) * 2 * Math.PI / 0.3) + 1);
                default: return k * (2 - k);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform t, float endValue, float duration)
        {
            float start = t.position.y;
            return new Tween(t, duration, k => t.position = new Vector3(t.position.x, start + (endValue - start) * k, t.position.z));
        }

        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            float start = t.localPosition.y;
            return new Tween(t, duration, k => t.localPosition = new Vector3(t.localPosition.x, start + (endValue - start) * k, t.localPosition.z));
        }

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = t.localPosition;
            return new Tween(t, duration, k => t.localPosition = start + (endValue - start) * k);
        }

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 start = t.localScale;
            return new Tween(t, duration, k => t.localScale = start + (endValue - start) * k);
        }
    }
}
