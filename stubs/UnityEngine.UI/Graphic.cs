// Stand-in for Unity's UI Graphic: colour, raycast target, and a mesh rebuilt by OnPopulateMesh when dirty.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private static readonly HashSet<Graphic> dirty = new HashSet<Graphic>();
        private Color colorValue = Color.white;

        public Graphic()
        {
            SetVerticesDirty();
        }

        public virtual Color color
        {
            get => colorValue;
            // Setting the colour does not mark the mesh dirty here, unlike Unity's Graphic, which
            // marks its vertices dirty when the colour changes.
            set => colorValue = value;
        }

        public bool raycastTarget { get; set; } = true;

        /// <summary>
        /// The vertices of the last rebuild.
        /// </summary>
        public List<UIVertex> Mesh { get; } = new List<UIVertex>();

        public void SetVerticesDirty()
        {
            dirty.Add(this);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        internal static void RebuildDirty()
        {
            foreach (Graphic g in dirty.ToList())
            {
                if (!g)
                {
                    dirty.Remove(g);
                }
                else if (g.isActiveAndEnabled)
                {
                    dirty.Remove(g);
                    var vh = new VertexHelper();
                    g.OnPopulateMesh(vh);
                    g.Mesh.Clear();
                    g.Mesh.AddRange(vh.vertices);
                }
            }
        }
    }
}
