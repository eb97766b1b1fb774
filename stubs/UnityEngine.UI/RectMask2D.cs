// Stand-in for Unity's UI RectMask2D: nothing below it shows while its rect has no size.
namespace UnityEngine.UI
{
    public class RectMask2D : MonoBehaviour
    {
    }
}
