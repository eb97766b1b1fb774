/*
 * Trigger volume: when a collider whose attached rigidbody has a PlayerController enters, it opens
 * the dialogue at the set phrase, activates an optional object and deactivates its own GameObject.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    [SerializeField] private DialogueManager dialogueManager;
    [SerializeField] private DialoguePhrase phrase;
    [SerializeField] private GameObject activatable;
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.attachedRigidbody && other.attachedRigidbody.GetComponent<PlayerController>())
        {
            dialogueManager.StartDialogue(phrase);
            if (activatable != null)
            {
                activatable.SetActive(true);
            }
            gameObject.SetActive(false);
        }
    }
}
