/*
 * A door the player opens while wearing a costume that is available. Interact shows a subtitle
 * instead when the costume is Base or blocked. Open swings the door, makes the dialogue starter
 * interactable once the swing ends, and starts an auto-close countdown. DialogueManager pauses
 * that countdown with OnDialogueOpen, resets it with OnDialogueClose and may call Close directly.
 * Close swings the door back and clears Ignore when that swing finishes.
 */
using System.Collections.Generic;
using AYellowpaper.SerializedCollections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

public class EnterDoor : Interactable
{
    [SerializeField] private AudioSource interactSource;
    [SerializeField] private AudioSource moveSource;

    /// <summary>
    /// Subtitle for each costume, looked up when that costume is worn but unavailable.
    /// </summary>
    [SerializeField] private SerializedDictionary<CostumeType, string> phrases = new();
    [SerializeField] private float openDelay;
    [SerializeField] private float openTime;
    [SerializeField] private Vector3 openAngle;
    [SerializeField] private Transform rotatable;
    [SerializeField] private DialogueStarter dialogueStarter;
    [SerializeField] private float closeDelay;
    [SerializeField] private string disabledText;

    [Inject] private CostumManager CostumManager;
    [Inject] private SubtitleManager subtitleManager;
    
    private float currentCloseTime;
    private bool blockClose;
    private bool opened;

    private Coroutine closeCor;

    /// <summary>
    /// Stops the running auto-close countdown, so the door stays open.
    /// </summary>
    public void BlockClose()
    {
        StopCoroutine(closeCor);
    }

    public override void EndInteract()
    {
    }

    public override void Interact()
    {
        // Base is checked first, so it never reaches the availability check.
        if (CostumManager.UsedCostum == CostumeType.Base)
        {
            subtitleManager.SetSubtitle(disabledText);
            return;
        }

        if (!CostumManager.IsCostumAvailable(CostumManager.UsedCostum))
        {
            subtitleManager.SetSubtitle(phrases[CostumManager.UsedCostum]);
            return;
        }
        
        Open();
    }

    private void Open()
    {
        opened = true;

        interactSource.Play();
        moveSource.PlayDelayed(openDelay);
        
        // Set at once so the door can't be used again mid-swing. The dialogue starter becomes
        // usable only after openDelay plus openTime.
        Ignore = true;
        rotatable.DOLocalRotate(openAngle, openTime)
            .SetDelay(openDelay)
            .OnComplete(() => dialogueStarter.Ignore = false);

        closeCor = StartCoroutine(TryClose());
    }

    public void Close()
    {
        if (closeCor != null)
        {
            StopCoroutine(closeCor);
        }

        opened = false;
        // The dialogue starter is switched off right away, and the door stays ignored until the
        // closing swing completes.
        dialogueStarter.Ignore = true;
        moveSource.Play();
        rotatable.DOLocalRotate(Vector3.zero, openTime).OnComplete(() => Ignore = false);
    }

    public void OnDialogueOpen()
    {
        blockClose = true;
    }

    public void OnDialogueClose()
    {
        blockClose = false;
        currentCloseTime = 0;
    }

    /// <summary>
    /// Time is added only while no dialogue is open, and OnDialogueClose resets it to 0. With a
    /// closeDelay of 5, a dialogue that ends at second 3 means the door closes 5 seconds after
    /// that.
    /// </summary>
    private System.Collections.IEnumerator TryClose()
    {
        currentCloseTime = 0;
        while (currentCloseTime < closeDelay)
        {
            yield return new WaitForEndOfFrame();
            if (!blockClose)
            {
                currentCloseTime += Time.deltaTime;
            }
        }

        Close();
    }
}
