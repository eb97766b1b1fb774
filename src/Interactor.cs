/*
 * Chooses, on each physics step, the nearest interactable the camera is aimed at, and plays a
 * success or failure sound when the player tries to interact. Start caches every Interactable in
 * the scene once, inactive ones included, so objects created later are never considered.
 * FixedUpdate calls OnEndLook and OnStartLook only when the target changes. TryInteract, driven by
 * input, acts on the stored target.
 */
using System.Collections.Generic;
using UnityEngine;

public class Interactor : MonoBehaviour
{
    [SerializeField]
    private Transform cameraTransform;

    [SerializeField]
    private float interactDistance;
    [SerializeField]
    private float viewAngle = 60f;
    [SerializeField]
    private LayerMask obstacleLayers;

    [SerializeField]
    private AudioSource interactSource;
    [SerializeField]
    private AudioSource cantInteractSource;

    private Interactable currentInteractable;
    private List<Interactable> allInteractables = new List<Interactable>();

    private bool canInteract;
    /// <summary>
    /// Compared against sqrMagnitude to avoid a square root. For example, an interactDistance of 3
    /// is stored as 9.
    /// </summary>
    private float interactSqrDistance;

    private void Start()
    {
        interactSqrDistance = interactDistance * interactDistance;
        FindAllInteractables();
    }
    
    private void FindAllInteractables()
    {
        allInteractables.Clear();

        Interactable[] foundInteractables = FindObjectsByType<Interactable>(FindObjectsInactive.Include, 
            FindObjectsSortMode.None);
        allInteractables.AddRange(foundInteractables);
    }
    
    public void TryInteract()
    {
        if (canInteract && currentInteractable != null)
        {
            interactSource.Play();
            currentInteractable.Interact();
        }
        else
        {
            cantInteractSource.Play();
        }
    }
    
    private void FixedUpdate()
    {
        // While a look mode is active, the current target and canInteract are frozen at their last
        // values.
        if (LookingHandler.Selected != null) return;
        
        canInteract = false;
        Interactable newTarget = GetClosestValidInteractable();
       
        if (currentInteractable != newTarget)
        {
            if (currentInteractable != null)
            {
                currentInteractable.OnEndLook();
            }
           
            currentInteractable = newTarget;
           
            if (currentInteractable != null)
            {
                currentInteractable.OnStartLook();
            }
        }
       
        if (currentInteractable != null)
        {
            canInteract = true;
        }
    }
    
    /// <summary>
    /// Returns null when nothing passes the checks. Each candidate must be active, not ignored, in
    /// range, inside the view cone and unobstructed, and the one with the smallest squared distance
    /// wins.
    /// </summary>
    private Interactable GetClosestValidInteractable()
    {
        Interactable closestInteractable = null;
        float closestSqrDistance = float.MaxValue;
        
        Vector3 cameraPos = cameraTransform.position;
        Vector3 forward = cameraTransform.forward;
       
        foreach (Interactable interactable in allInteractables)
        {
            if (!interactable.gameObject.activeInHierarchy) continue;
            
            if (interactable.Ignore) continue;

            Vector3 interactPoint = interactable.GetInteractPoint();
            Vector3 directionToInteract = interactPoint - cameraPos;
           
            float sqrDistance = directionToInteract.sqrMagnitude;
           
            if (sqrDistance > interactSqrDistance) continue;
           
            float angle = Vector3.Angle(forward, directionToInteract);
            // viewAngle is the full cone width, so the default of 60 accepts targets up to 30
            // degrees off the camera's forward.
            if (angle > viewAngle * 0.5f) continue;
           
            // Any hit on obstacleLayers between the camera and the interact point rejects the
            // candidate. That includes the object's own collider if it sits on one of those
            // layers.
            bool hasObstacle = Physics.Linecast(cameraPos, interactPoint, obstacleLayers);
            if (hasObstacle) continue;
           
            // The comparison is strict, so on equal distances the earlier object in the list wins.
            if (sqrDistance < closestSqrDistance)
            {
                closestSqrDistance = sqrDistance;
                closestInteractable = interactable;
            }
        }
       
        return closestInteractable;
    }
}
