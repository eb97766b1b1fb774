// Stand-in for Unity's UIVertex (UnityEngine): a position and a colour.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;

        public static UIVertex simpleVert => new UIVertex { color = Color.white };
    }
}
