// Stand-in for Unity's TimelineAsset: a timeline of a fixed duration; its tracks are not played.
namespace UnityEngine.Timeline
{
    public class TimelineAsset : UnityEngine.Playables.PlayableAsset
    {
        public double fixedDuration { get; set; }

        public override double duration => fixedDuration;
    }
}
