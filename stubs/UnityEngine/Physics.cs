// Stand-in for Unity's Physics: rays against solid box colliders on the mask's layers, and trigger entry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            return Object.FindObjectsByType<BoxCollider>(FindObjectsInactive.Exclude, FindObjectsSortMode.None)
                .Any(c => c.Solid && (layerMask & (1 << c.gameObject.layer)) != 0 && Hit(c, origin, d, maxDistance));
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask);

        private static bool Hit(Collider c, Vector3 origin, Vector3 d, float maxDistance)
        {
            float near = 0f;
            float far = maxDistance;
            float[] o = { origin.x, origin.y, origin.z };
            float[] dir = { d.x, d.y, d.z };
            float[] min = { c.Min.x, c.Min.y, c.Min.z };
            float[] max = { c.Max.x, c.Max.y, c.Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(dir[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (min[i] - o[i]) / dir[i];
                float t2 = (max[i] - o[i]) / dir[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }

            return near <= far;
        }

        /// <summary>
        /// Sends OnTriggerEnter to a trigger's object when a collider with a body starts to overlap it.
        /// </summary>
        internal static void CheckTriggers()
        {
            Collider[] all = Object.FindObjectsByType<Collider>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in all.Where(c => c.isTrigger))
            {
                foreach (Collider other in all.Where(c => !c.isTrigger && c.attachedRigidbody && c.Overlaps(trigger)))
                {
                    now.Add((trigger, other));
                    if (!touching.Contains((trigger, other)))
                    {
                        foreach (MonoBehaviour mb in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                        {
                            if (mb.isActiveAndEnabled)
                            {
                                Engine.Call(mb, "OnTriggerEnter", other);
                            }
                        }
                    }
                }
            }

            touching = now;
        }
    }
}
