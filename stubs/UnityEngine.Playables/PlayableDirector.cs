// Stand-in for Unity's PlayableDirector: plays its asset in game time and raises stopped at its end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        private static readonly List<PlayableDirector> playing = new List<PlayableDirector>();

        public PlayableAsset playableAsset { get; set; }
        public double time { get; private set; }

        public event Action<PlayableDirector> stopped;

        /// <summary>
        /// No Stop method here; Unity's Stop ends playback and raises stopped.
        /// </summary>
        public void Play()
        {
            time = 0;
            playing.Remove(this);
            playing.Add(this);
        }

        internal static void StepAll(bool kill = false)
        {
            foreach (PlayableDirector director in playing.ToList())
            {
                director.time += Time.deltaTime;
                if (kill || !director || director.time >= director.playableAsset.duration)
                {
                    playing.Remove(director);
                    if (!kill)
                    {
                        director.stopped?.Invoke(director);
                    }
                }
            }
        }
    }
}
