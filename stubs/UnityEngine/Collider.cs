// Stand-in for Unity's Collider: an axis-aligned box in world space.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool Solid => enabled && !isTrigger && gameObject.activeInHierarchy;

        internal abstract Vector3 Min { get; }
        internal abstract Vector3 Max { get; }

        /// <summary>
        /// Boxes that only touch do not overlap.
        /// </summary>
        internal bool Overlaps(Collider other)
        {
            const float e = 1e-4f;
            return Min.x < other.Max.x - e && Max.x > other.Min.x + e && Min.y < other.Max.y - e && Max.y > other.Min.y + e
                && Min.z < other.Max.z - e && Max.z > other.Min.z + e;
        }
    }
}
