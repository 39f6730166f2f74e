// Stand-in for DOTween (DG.Tweening): the two shortcuts the game uses, animated frame by frame on the engine stand-in.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only the two eases the game uses exist here, while DOTween's Ease enum has many more.
    /// </summary>
    public enum Ease { OutQuad, InOutCubic }

    public class Tweener
    {
        readonly Func<float> get;
        readonly Action<float> set;
        readonly float to, duration;
        float from, elapsed = -1;
        Ease ease;

        internal Tweener(Func<float> get, Action<float> set, float to, float duration)
        {
            this.get = get;
            this.set = set;
            this.to = to;
            this.duration = duration;
            Engine.Tick(Step);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        bool Step(float dt)
        {
            if (elapsed < 0)
            {
                from = get();
                elapsed = 0;
            }
            elapsed += dt;
            float t = Math.Min(elapsed / duration, 1);
            float k = ease == Ease.InOutCubic
                ? (t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2)
                : 1 - (1 - t) * (1 - t);
            set(from + (to - from) * k);
            return t < 1;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tweener(() => target.alpha, v => target.alpha = v, endValue, duration);

        public static Tweener DOPivotX(this RectTransform target, float endValue, float duration) =>
            new Tweener(() => target.pivot.x, v => target.pivot = new Vector2(v, target.pivot.y), endValue, duration);
    }
}
