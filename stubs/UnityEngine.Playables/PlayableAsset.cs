// Stand-in for Unity's PlayableAsset: something a director plays for a duration.
namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0;
    }
}
