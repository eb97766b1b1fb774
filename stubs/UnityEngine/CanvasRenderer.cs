// Stand-in for Unity's CanvasRenderer (UnityEngine): holds nothing here.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
    }
}
