/*
 * Sends its text to the subtitle manager whenever a collider whose attached rigidbody has a
 * PlayerController enters the trigger.
 */
using UnityEngine;
using Zenject;

public class SubtitleTrigger : MonoBehaviour
{
    [SerializeField]
    [Multiline]
    private string text;

    [Inject]
    private SubtitleManager subtitleManager;

    private void OnTriggerEnter(Collider other)
    {
        if(other.attachedRigidbody && other.attachedRigidbody.GetComponent<PlayerController>())
        {
            subtitleManager.SetSubtitle(text);
        }
    }
}
