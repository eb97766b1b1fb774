/*
 * An interactable that offers one costume. Looking at it shows a subtitle. Interacting passes its
 * costume type to the injected costume manager and sets Ignore on itself until Indicate clears it.
 */
using UnityEngine;
using Zenject;

[SelectionBase]
public class CostumChanger : Interactable
{
    [SerializeField] private CostumeType costumeType;
    [Inject] private CostumManager costumManager;
    [Inject] private SubtitleManager subtitleManager;
    [SerializeField] private string lookSubtitle;
    
    [SerializeField] private GameObject baseModel;
    [SerializeField] private GameObject costumModel;
    

    /// <summary>
    /// If the player already wears this costume, only the base model shows and Ignore is left as it
    /// is. Otherwise the costume model shows and Ignore is cleared.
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
        costumModel.SetActive(true);
        Ignore = false;
    }

    public override void OnStartLook()
    {
        base.OnStartLook();

        subtitleManager.SetSubtitle(lookSubtitle);
    }

    public override void Interact()
    {
        costumManager.SetCostume(costumeType);
        Ignore = true;
    }

    public override void EndInteract()
    {
        
    }
}
