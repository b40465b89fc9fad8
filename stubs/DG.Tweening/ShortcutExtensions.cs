// Stand-in for DOTween's shortcut extensions (no engine here): the DO… calls the game makes, each a linear Tween from the current value.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tween(target, duration, p => target.localScale = from + (endValue - from) * p);
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return new Tween(target, duration, p => target.position = from + (endValue - from) * p);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return new Tween(target, duration, p => target.localPosition = from + (endValue - from) * p);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            return new Tween(target, duration, p =>
            {
                Vector3 lp = target.localPosition;
                target.localPosition = new Vector3(from + (endValue - from) * p, lp.y, lp.z);
            });
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.y;
            return new Tween(target, duration, p =>
            {
                Vector3 lp = target.localPosition;
                target.localPosition = new Vector3(lp.x, from + (endValue - from) * p, lp.z);
            });
        }

        // RotateMode.Fast: each angle takes the shortest way round.
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = target.localEulerAngles;
            Vector3 delta = new Vector3(DeltaAngle(from.x, endValue.x), DeltaAngle(from.y, endValue.y), DeltaAngle(from.z, endValue.z));
            return new Tween(target, duration, p => target.localEulerAngles = from + delta * p);
        }

        public static int DOKill(this Component target)
        {
            return TweenRunner.Kill(target);
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tween DOFade(this Text target, float endValue, float duration)
        {
            float from = target.color.a;
            return new Tween(target, duration, p =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * p);
            });
        }

        public static Tween DOValue(this Slider target, float endValue, float duration)
        {
            float from = target.value;
            return new Tween(target, duration, p => target.value = from + (endValue - from) * p);
        }
    }
}
