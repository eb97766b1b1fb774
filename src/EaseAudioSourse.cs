/*
 * Fades a looping AudioSource toward a target volume in unscaled time, so fades continue while
 * timeScale is zero. The inspector volume is kept as the level Play fades up to, and each new
 * request stops any running fade first. Unless setOnlyVolume is set, Play starts the source and a
 * fade to zero stops it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EaseAudioSourse : MonoBehaviour
{
    [SerializeField] private float easeTime = 0.5f;
    [SerializeField] private bool disableOnStart = true;
    [SerializeField] private bool setOnlyVolume;
    public AudioSource Source => a;
    public float MaxVolume => volume;
    private YieldInstruction wait;
    private AudioSource a;
    private float volume;
    private Coroutine cor;
    private void Awake() 
    {
        a = GetComponent<AudioSource>();
        a.loop = true;
        // This is captured before disableOnStart zeroes the volume, so MaxVolume keeps the
        // inspector value.
        volume = a.volume;
        wait = new WaitForEndOfFrame();
        if (disableOnStart)
            a.volume = 0;
    }

    public void Play()
    {
        if ( ! a.isPlaying && ! setOnlyVolume)
            a.Play();
        
        if (cor != null)
            StopCoroutine(cor);

        cor = StartCoroutine(SetAudioVolume(volume));
    }

    public void Stop()
    {
        if (cor != null)
            StopCoroutine(cor);
        
        cor = StartCoroutine(SetAudioVolume(0));
    }

    public void SetVolume(float v)
    {
        if (cor != null)
            StopCoroutine(cor);

        cor = StartCoroutine(SetAudioVolume(v));
    }

    private System.Collections.IEnumerator SetAudioVolume(float v)
    {
        while (a.volume != v)
        {
            yield return wait;
            // Each frame moves by delta/easeTime, so a full 0-to-1 fade takes easeTime seconds; at
            // 60 fps with easeTime 0.5, each step is about 0.033. MoveTowards lands exactly on v,
            // which lets the loop end.
            a.volume = Mathf.MoveTowards(a.volume, v, Time.unscaledDeltaTime / easeTime);
        }

        if (v == 0 && !setOnlyVolume)
            a.Stop();

        cor = null;
    }
}
