// Stand-in for Unity's AudioSource: plays silently for the clip's length in real time and reports each
// sound started to the host.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float startTime;
        private float endTime = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying => endTime >= 0 && Time.unscaledTime >= startTime && (loop || Time.unscaledTime < endTime);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }

            startTime = Time.unscaledTime + delay;
            endTime = startTime + clip.length;
            Report(clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Report(oneShot);
        }

        public void Stop()
        {
            endTime = -1f;
        }

        private void Report(AudioClip played)
        {
            Engine.Sounds.Add(gameObject.name + ": " + played.name);
        }
    }
}
