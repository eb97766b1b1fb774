/*
 * Base class for objects the player can use. Subclasses implement Interact and EndInteract. This
 * class scales an indicator in when the object is looked at and out when the look ends, and turns
 * the indicator each frame to face the main camera while it is visible. Ignore is a public
 * serialized flag that subclasses set and clear.
 */
using DG.Tweening;
using UnityEngine;

public abstract class Interactable : MonoBehaviour
{
    [SerializeField] private Transform interactIndicator;
    [field: SerializeField] public bool Ignore { get; set; }
    [SerializeField] private bool useIndicatorRotation = true;
    private Transform tr;

    private const float IndicatorAnimationTime = 0.5f;
    private Tween indicatorTween;
    private Camera mainCamera;

    public abstract void Interact();

    public abstract void EndInteract();

    /// <summary>
    /// The indicator must be assigned and starts hidden at zero scale. Subclasses that override
    /// this need to call base.
    /// </summary>
    protected virtual void Awake()
    {
        tr = transform;

        interactIndicator.localScale = Vector3.zero;
    }

    protected virtual void Start()
    {
        mainCamera = Camera.main;
    }

    /// <summary>
    /// By default the point is the object's own position, cached in Awake.
    /// </summary>
    public virtual Vector3 GetInteractPoint()
    {
        return tr.position;
    }

    protected virtual void Update()
    {
        if(!useIndicatorRotation) return;
        
        // The indicator only turns while it is at least partly scaled in. It looks along the
        // direction from the indicator to the camera.
        if (interactIndicator != null && interactIndicator.localScale != Vector3.zero && mainCamera != null)
        {
            var relativeX = -interactIndicator.position + mainCamera.transform.position;
            interactIndicator.rotation = Quaternion.LookRotation(relativeX);
        }
    }

    /// <summary>
    /// Killing the old tween first stops a half-finished show or hide from fighting the new one.
    /// </summary>
    public virtual void OnStartLook()
    {
        if(indicatorTween != null) indicatorTween.Kill();
        indicatorTween = interactIndicator.DOScale(Vector3.one, IndicatorAnimationTime);
    }

    public virtual void OnEndLook()
    {
        if(indicatorTween != null) indicatorTween.Kill();
        indicatorTween = interactIndicator.DOScale(Vector3.zero, IndicatorAnimationTime);
    }
}
