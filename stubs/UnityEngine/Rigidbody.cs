// Stand-in for Unity's Rigidbody: marks the body that trigger contacts report.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
