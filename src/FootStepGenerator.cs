/*
 * Registers with the PlayerController, then every stepDelay seconds plays a random step clip if
 * the controller reports movement. OnFall plays a random fall clip on a separate source.
 */
using UnityEngine;

public class FootStepGenerator : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioSource fallSource;
    [SerializeField] private float stepDelay;
    [SerializeField] private AudioClip[] sounds;
    [SerializeField] private AudioClip[] fallSounds;
    [SerializeField] private PlayerController controller;

    private System.Collections.IEnumerator Start() 
    {
        YieldInstruction wait = new WaitForSeconds(stepDelay);

        controller.SetFootStep(this);

        while (true)
        {
            // Steps are checked on a fixed interval, not per footfall, so stepDelay sets the
            // cadence.
            yield return wait;
            if (controller.IsMoving) 
            {
                audioSource.PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
            }
        }
    }    

    public void OnFall()
    {
        fallSource.PlayOneShot(fallSounds[Random.Range(0, fallSounds.Length)]);
    }
}
