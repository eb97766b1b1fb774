// Stand-in for Unity's Component (UnityEngine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Descendants(transform, includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();

        /// <summary>
        /// Inactive parents are searched too in this stub, while Unity by default skips components
        /// on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private static IEnumerable<GameObject> Descendants(Transform t, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                yield break;
            }

            yield return t.gameObject;
            foreach (Transform child in t.children.ToList())
            {
                foreach (GameObject go in Descendants(child, includeInactive))
                {
                    yield return go;
                }
            }
        }
    }
}
