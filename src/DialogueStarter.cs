/*
 * Interacting opens the dialogue with the default opening phrase and sets Ignore on itself.
 */
using UnityEngine;

public class DialogueStarter : Interactable
{
     [SerializeField] private DialogueManager manager;

     public override void EndInteract()
     {
     }

     public override void Interact()
     {
          manager.StartDialogue();
          Ignore = true;
     }
}
