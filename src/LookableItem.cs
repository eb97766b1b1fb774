/*
 * An item the player can inspect. Interact passes the item to ClueManager.Show and moves the
 * camera to lookPoint. The item name and two comment variants, each tagged with a clue type, are
 * public so the clue manager can read them. OnWindowLook and OnWindowUnLook are empty virtual
 * hooks for subclasses.
 */
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class LookableItem : Interactable
{
    public UnityEvent onSelect;

    [SerializeField] private Transform lookPoint;
    [SerializeField] public string itemName;
    [SerializeField] public string commentVariant1;
    [SerializeField] public ClueManager.ClueType type1;
    [SerializeField] public string commentVariant2;
    [SerializeField] public ClueManager.ClueType type2;

    [Inject] private ClueManager clueManager;
    [Inject] private CameraMover cameraMover;

    public override void EndInteract()
    {
    }

    public override void Interact()
    {
        Debug.Log("Open " + itemName);
        clueManager.Show(this);
        cameraMover.MoveToPoint(lookPoint);
    }

    public virtual void OnWindowLook()
    {
        
    }

    public virtual void OnWindowUnLook()
    {
        
    }
}
