// Replaces DOTween's Tween: a value moved from where it is at start to an end over a duration, in scaled
// time unless set independent; stepped each frame by the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public class Tween
    {
        private static readonly List<Tween> all = new List<Tween>();

        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> apply;
        private TweenCallback onComplete;
        private Ease ease = Ease.OutQuad;
        private float delay;
        private float elapsed;
        private bool independent;
        private bool begun;
        private bool killed;

        /// <param name="begin">Takes the start value.</param>
        /// <param name="apply">Sets the value at a 0..1 progress.</param>
        internal Tween(float duration, Action begin, Action<float> apply)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            all.Add(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            independent = isIndependentUpdate;
            return this;
        }

        /// <summary>
        /// Takes no complete argument, unlike DOTween's Kill(bool complete = false), and onComplete
        /// is not called.
        /// </summary>
        public void Kill()
        {
            killed = true;
            all.Remove(this);
        }

        internal static void StepAll(bool kill = false)
        {
            foreach (Tween tween in all.ToList())
            {
                if (kill)
                {
                    tween.Kill();
                }
                else if (!tween.killed)
                {
                    tween.Step(tween.independent ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime);
                }
            }
        }

        private void Step(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                return;
            }

            if (!begun)
            {
                begun = true;
                begin();
            }

            elapsed += dt;
            float t = duration <= 0 ? 1f : Math.Min(1f, elapsed / duration);
            apply(ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t));
            if (t >= 1f)
            {
                Kill();
                onComplete?.Invoke();
            }
        }
    }
}
