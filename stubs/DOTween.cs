// Stand-in for the DOTween library (DG.Tweening): DOTween.To drives a value from start to end over
// the duration, after an optional delay, linearly or along a curve, ticked each frame by a hidden
// object, then calls OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear
    }

    public class Tweener
    {
        internal Action<float> setter;
        internal float start;
        internal float end;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal AnimationCurve curve;
        internal Action onComplete;

        public Tweener SetEase(Ease ease)
        {
            // Clears the curve, so every Ease gives linear motion here; DOTween applies the chosen
            // ease.
            curve = null;
            return this;
        }

        public Tweener SetEase(AnimationCurve curve)
        {
            this.curve = curve;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Advances the tween; true once it has finished.</summary>
        internal bool Tick(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
            {
                return false;
            }
            float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
            float eased = curve == null ? t : curve.Evaluate(t);
            setter(start + (end - start) * eased);
            if (t < 1f)
            {
                return false;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return true;
        }
    }

    public class DOTween : MonoBehaviour
    {
        private static DOTween ticker;
        private readonly List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            if (ticker == null)
            {
                ticker = new GameObject("[DOTween]").AddComponent<DOTween>();
            }
            // Without SetEase the value moves linearly in this stub, while DOTween's default ease
            // is OutQuad.
            var tween = new Tweener { setter = setter, start = startValue, end = endValue, duration = duration };
            ticker.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.Tick(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
