// Replaces Visual Scripting's Color.ToHexString(): the colour's channels as RRGGBBAA hex.
using UnityEngine;

namespace Unity.VisualScripting
{
    public static class ColorExtensions
    {
        public static string ToHexString(this Color color) =>
            Byte(color.r) + Byte(color.g) + Byte(color.b) + Byte(color.a);

        private static string Byte(float channel) => ((int)System.MathF.Round(Mathf.Clamp01(channel) * 255)).ToString("X2");
    }
}
