// Stand-in for Unity's RectTransform: an anchored position and a size, on a screen-space canvas.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal override void CopyPose(Transform other)
        {
            base.CopyPose(other);
            if (other is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
