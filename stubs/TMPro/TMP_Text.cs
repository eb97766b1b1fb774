// Replaces TextMesh Pro's TMP_Text: a UI graphic with text; its preferred height comes from its line count.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public const float LineHeight = 36f;

        public string text { get; set; } = "";

        public float preferredHeight => string.IsNullOrEmpty(text) ? 0f : text.Split('\n').Length * LineHeight;
    }
}
