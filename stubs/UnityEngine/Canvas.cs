// Stand-in for Unity's Canvas: rebuilds the meshes of changed graphics.
using UnityEngine.UI;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
            Graphic.RebuildDirty();
        }
    }
}
