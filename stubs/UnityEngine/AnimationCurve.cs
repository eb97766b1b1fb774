// Stand-in for Unity's AnimationCurve: the two shapes the game makes, between two keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        private float timeStart;
        private float valueStart;
        private float timeEnd = 1f;
        private float valueEnd;
        private bool ease;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd, ease = true };

        public float Evaluate(float time)
        {
            // When the two times are equal this stub gives valueEnd, while Unity's Linear and
            // EaseInOut then build a one-key curve that gives valueStart.
            float t = timeEnd == timeStart ? 1f : Mathf.Clamp01((time - timeStart) / (timeEnd - timeStart));
            return Mathf.Lerp(valueStart, valueEnd, ease ? t * t * (3 - 2 * t) : t);
        }
    }
}
