// Stand-in for Unity's BoxCollider: its box is scaled but not turned.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 Min => transform.TransformPoint(center) - Vector3.Scale(size, transform.lossyScale) / 2;
        internal override Vector3 Max => transform.TransformPoint(center) + Vector3.Scale(size, transform.lossyScale) / 2;
    }
}
