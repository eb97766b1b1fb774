/*
 * Moves the player and an NPC between inside and outside a house, passing the handlers to
 * InputManager.InDarkAction. Enter saves the NPC's pose, sends it to the kitchen, blocks the door
 * from closing and disables the blocker. Exit restores that pose, closes the door, re-enables the
 * blocker and places the player outside. Anger moves the NPC to the catch point, stops the phone
 * timer and starts the catch dialogue.
 */
using System.Collections;
using UnityEngine;
using Zenject;

public class HouseOpener : MonoBehaviour
{
    [SerializeField] private EnterDoor door;
    [SerializeField] protected Collider blocker;
    [SerializeField] private PlayerController controller;
    [SerializeField] private Transform outHomePosition;
    [SerializeField] private Transform npc;
    [SerializeField] private Transform npcKitchen;
    [SerializeField] private Transform npcCatch;
    [SerializeField] private DialogueManager dialogueManager;
    [SerializeField] private DialoguePhrase catchP;
    [SerializeField] private PhoneTimer phoneTimer;
    [SerializeField] private AudioSource catchSource;
    [SerializeField] private GameObject outBlocker;
    [Inject] private InputManager inputManager;
    private Vector3 pos;
    private Quaternion rot;

    public void Enter()
    {
        inputManager.InDarkAction(EnterHandler);
    }

    public void Exit()
    {
        inputManager.InDarkAction(ExitHandler);
        outBlocker.SetActive(false);
    }

    private void ExitHandler()
    {
        door.Close();
        controller.SetPosition(outHomePosition.position);
        // pos and rot are set only in EnterHandler, so this expects an earlier Enter.
        npc.SetPositionAndRotation(pos, rot);
        blocker.enabled = true;
    }

    private void EnterHandler()
    {
        pos = npc.position;
        rot = npc.rotation;
        door.BlockClose();
        npc.SetPositionAndRotation(npcKitchen.position, npcKitchen.rotation);
        blocker.enabled = false;
    }

    public void Anger()
    {
        StartCoroutine(AngerCor());
        phoneTimer.Stop();
        catchSource.Play();
    }

    private IEnumerator AngerCor()
    {
        npc.SetPositionAndRotation(npcCatch.position, npcCatch.rotation);
        // Waits 0.5 s after placing the NPC before turning the player toward it, then 1.5 s more
        // before the dialogue.
        yield return new WaitForSeconds(0.5f);
        inputManager.RotatePlayer(npcCatch);
        yield return new WaitForSeconds(1.5f);
        dialogueManager.StartDialogue(catchP);
    }
}
