// Stand-in for DOTween (DG.Tweening). No renderer here, so each tween sets its end value at once;
// ease and delay change nothing.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutElastic,
    }

    public class Tweener
    {
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            target.localScale = new Vector3(endValue, endValue, endValue);
            return new Tweener();
        }

        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
        {
            target.localScale = target.localScale + byValue;
            return new Tweener();
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            target.localPosition = target.localPosition + byValue;
            return new Tweener();
        }

        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            return t;
        }

        /// <summary>
        /// Since the delay is ignored, AnswerRow's two shake moves land at once, leaving the row
        /// where it started.
        /// </summary>
        public static Tweener SetDelay(this Tweener t, float delay)
        {
            return t;
        }
    }
}
