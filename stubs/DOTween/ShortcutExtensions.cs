// Stand-in for DOTween's shortcut extensions (DG.Tweening): DOLocalMoveX, DOLocalMoveY, DOLocalMove,
// DOMove and DOScale on Transform and DOFloat on Material, each a Tweener that plays by itself unless
// appended to a sequence.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// In this stub, snapping is ignored by every move shortcut here and the value always
        /// changes linearly, whatever SetEase says. Real DOTween rounds the value to whole numbers
        /// when snapping is set and applies the ease, which defaults to OutQuad.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return Make(target, duration, () => start = target.localPosition.x, f =>
            {
                Vector3 p = target.localPosition;
                p.x = start + (endValue - start) * f;
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return Make(target, duration, () => start = target.localPosition.y, f =>
            {
                Vector3 p = target.localPosition;
                p.y = start + (endValue - start) * f;
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = target.localPosition,
                f => target.localPosition = start + (endValue - start) * f);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = target.position,
                f => target.position = start + (endValue - start) * f);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = target.localScale,
                f => target.localScale = start + (endValue - start) * f);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            float start = 0f;
            return Make(target, duration, () => start = target.GetFloat(property),
                f => target.SetFloat(property, start + (endValue - start) * f));
        }

        private static Tweener Make(Object target, float duration, System.Action readStart, System.Action<float> apply)
        {
            Tweener t = new Tweener(target, duration, readStart, apply);
            DOTween.Register(t);
            return t;
        }
    }
}
