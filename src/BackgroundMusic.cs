/*
 * Keeps music playing by checking its AudioSource every two seconds and starting a random clip
 * from musicClips whenever nothing is playing. With isMono set, the first instance is kept across
 * scene loads and later copies destroy their GameObject.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BackgroundMusic : MonoBehaviour
{
    [SerializeField] private AudioClip[] musicClips;
    [SerializeField] private bool isMono;
    public static BackgroundMusic instance {get; private set;}
    private AudioSource audioSource;
    private void Awake() {
        if (isMono)
        {
            if (instance == null) 
                instance = this;
            if (instance != this) 
                Destroy(gameObject);
            DontDestroyOnLoad(gameObject);
        }

        StopAllCoroutines();
        StartCoroutine(CheckMusic());
    }

    private IEnumerator CheckMusic() 
    {
        audioSource = GetComponent<AudioSource>();
        YieldInstruction wait = new WaitForSeconds(2);
        while (true)
        {
            if ( ! audioSource.isPlaying) 
            {
                // The int overload of Random.Range excludes the upper bound, so any index from 0
                // to Length-1 can be picked; musicClips must not be empty.
                audioSource.clip = musicClips[Random.Range(0, musicClips.Length)];
                audioSource.Play();
            }
            yield return wait;
        }
    }
}
