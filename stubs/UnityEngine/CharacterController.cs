// Stand-in for Unity's CharacterController: a box that moves axis by axis, is stopped by solid colliders
// and stands on them.
using System;
using System.Linq;

namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        internal override Vector3 Min => transform.position + center - new Vector3(radius, height / 2, radius);
        internal override Vector3 Max => transform.position + center + new Vector3(radius, height / 2, radius);

        /// <summary>
        /// Move returns nothing in this stub, unlike Unity, which returns CollisionFlags, and slope
        /// limit, step offset and skin width are not applied.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            isGrounded = false;
            MoveAxis(0, motion.x);
            MoveAxis(2, motion.z);
            MoveAxis(1, motion.y);
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
        }

        private void MoveAxis(int axis, float delta)
        {
            if (delta == 0)
            {
                return;
            }

            Vector3 p = transform.position;
            Set(ref p, axis, Get(p, axis) + delta);
            transform.position = p;
            // Only solid BoxColliders stop it here, while Unity's CharacterController is also
            // stopped by other non-trigger colliders.
            foreach (Collider other in FindObjectsByType<BoxCollider>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(c => c.Solid && Overlaps(c)))
            {
                float push = delta > 0 ? Get(other.Min, axis) - Get(Max, axis) : Get(other.Max, axis) - Get(Min, axis);
                p = transform.position;
                Set(ref p, axis, Get(p, axis) + push);
                transform.position = p;
                isGrounded |= axis == 1 && delta < 0;
            }
        }

        private static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        private static void Set(ref Vector3 v, int axis, float value)
        {
            if (axis == 0)
            {
                v.x = value;
            }
            else if (axis == 1)
            {
                v.y = value;
            }
            else
            {
                v.z = value;
            }
        }
    }
}
