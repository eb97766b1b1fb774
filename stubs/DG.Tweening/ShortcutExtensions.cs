// Replaces DOTween's shortcut methods on transforms and images.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tween(duration, () => from = target.localPosition, t => target.localPosition = Vector3.Lerp(from, endValue, t));
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = default;
            Quaternion to = Quaternion.Euler(endValue);
            return new Tween(duration, () => from = target.localRotation, t => target.localRotation = Quaternion.Slerp(from, to, t));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tween(duration, () => from = target.localScale, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        /// <summary>
        /// Swings the scale about where it started, fading out, and ends where it started.
        /// </summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            // The swing is fixed at three sine cycles. DOTween's DOPunchScale also takes vibrato
            // and elasticity arguments, which this stub does not accept.
            Vector3 from = default;
            return new Tween(duration, () => from = target.localScale,
                t => target.localScale = from + punch * (Mathf.Sin(t * Mathf.PI * 6) * (1 - t))).SetEase(Ease.Linear);
        }

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = default;
            return new Tween(duration, () => from = target.sizeDelta, t => target.sizeDelta = from + (endValue - from) * t);
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            Color from = default;
            return new Tween(duration, () => from = target.color, t => target.color = Color.Lerp(from, endValue, t));
        }
    }
}
