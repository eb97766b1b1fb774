/*
 * A costume interactable gated by clues. It applies its costume only when ClueManager reports a
 * pressure option. Its look subtitle switches between lookSubtitle and lockedSubtitle using the
 * same test.
 */
using UnityEngine;
using Zenject;

[SelectionBase]
public class RecruterCostumSetter : Interactable
{
    [SerializeField] private CostumeType costumeType;
    [Inject] private CostumManager costumManager;
    [Inject] private ClueManager clueManager;
    [Inject] private SubtitleManager subtitleManager;
    [SerializeField] private string lookSubtitle;
    [SerializeField, Multiline] private string lockedSubtitle;
    
    [SerializeField] private GameObject baseModel;
    [SerializeField] private GameObject costumModel;
    

    /// <summary>
    /// When this costume is already worn, the base model shows and Ignore is left unchanged.
    /// Otherwise the costume model shows and Ignore is cleared.
    /// </summary>
    public void Indicate()
    {
        if (costumManager.UsedCostum == costumeType)
        {
            baseModel.SetActive(true);
            costumModel.SetActive(false);
            return;
        }
        
        baseModel.SetActive(false);
        Ignore = false;
        costumModel.SetActive(true);
    }

    public override void OnStartLook()
    {
        base.OnStartLook();

        if (clueManager.HasAnyPressureOption())
        {
            subtitleManager.SetSubtitle(lookSubtitle);
            return;
        }
        
        subtitleManager.SetSubtitle(lockedSubtitle);
    }

    public override void Interact()
    {
        // Without a pressure option nothing happens and Ignore stays false, so the player can try
        // again later.
        if (!clueManager.HasAnyPressureOption())
        {
            return;
        }
        
        costumManager.SetCostume(costumeType);
        Ignore = true;
    }

    public override void EndInteract()
    {
        
    }
}
