/*
 * An interactable that switches the game into a mouse-driven inspection mode. Interact moves the
 * camera to a fixed point, frees the cursor, switches input to the UI map and publishes this
 * handler as the static Selected. While that mode is on, Update keeps a spinning indicator under
 * the mouse, and a left click interacts with the first listed item near the cursor. ExitLookMode
 * reverses those steps. InputManager and Interactor read Selected to change their own handling
 * while a look mode is on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class LookingHandler : Interactable
{
    /// <summary>
    /// Only one handler is recorded at a time. Other code treats a non-null value as meaning a look
    /// mode is active.
    /// </summary>
    public static LookingHandler Selected { get; private set; }
    public bool LookMode => useMode;

    [SerializeField]
    private UnityEvent OnExit;
    
    [Inject]
    private CursorManager cursorManager;
    [SerializeField]
    private AnimatedCanvasGroup indicatorGroup;
    [SerializeField]
    private Transform targetCameraPosition;
    [Inject]
    private InputManager inputManager;
    [SerializeField]
    private float imageRotateSpeed;
    [SerializeField]
    private LookableItem[] targets;
    [SerializeField]
    private float findRadius;
    [Inject]
    private CameraMover cameraMover;
    [Inject]
    private ClueManager clueManager;

    private LookableItem selected;
    /// <summary>
    /// Cursor visibility captured on entry. On exit it decides both the lock mode and which input
    /// map comes back.
    /// </summary>
    private bool oldMode;
    
    private bool useMode = false;
    
    public override void Interact()
    {
        EnterLookMode();
        // Ignore stays true until ExitLookMode clears it, which keeps Interactor from picking this
        // object again during the mode.
        Ignore = true;
    }

    public override void EndInteract()
    {
        
    }

    /// <summary>
    /// Clears Ignore on every target, including ones already clicked, so they can be chosen again.
    /// </summary>
    public void Activate()
    {
        foreach (LookableItem item in targets)
        {
            item.Ignore = false;
        }
    }

    public void EnterLookMode()
    {
        useMode = true;
        oldMode = Cursor.visible;

        foreach (LookableItem item in targets)
        {
            item.OnWindowLook();
        }
        
        cursorManager.SetLockMode(false);
        inputManager.SetPlayerEnabled(false);
        cameraMover.MoveToPoint(targetCameraPosition);
        Selected = this;
    }

    public void ReturnToPoint()
    {
        cameraMover.MoveToPoint(targetCameraPosition);
    }

    public void ExitLookMode()
    {
        // Exit is refused while the clue manager is open, so Escape does nothing in that state.
        if (clueManager.IsOpened)
        {
            return;
        }
        
        foreach (LookableItem item in targets)
        {
            item.OnWindowUnLook();
        }
        
        Ignore = false;
        useMode = false;
        cursorManager.SetLockMode(!oldMode);
        inputManager.SetPlayerEnabled(oldMode);
        cameraMover.MoveToPlayer();
        Selected = null;
        indicatorGroup.Hide();
        // OnExit is raised 0.55 seconds after these steps by a coroutine on this component.
        StartCoroutine(Ex());
    }

    IEnumerator Ex()
    {
        yield return new WaitForSeconds(0.55f);
        OnExit.Invoke();
    }

    private void Update()
    {
        if (!useMode) return;
        
        indicatorGroup.GetComponent<RectTransform>().position = Input.mousePosition;
        indicatorGroup.transform.RotateAroundLocal(Vector3.forward, imageRotateSpeed * Time.deltaTime);

        // Cleared each frame, so the indicator hides as soon as the mouse leaves every target.
        selected = null;
        // The first match in array order is chosen, not the closest one to the mouse.
        foreach (LookableItem target in targets)
        {
            if (!target.Ignore && IsMouseNearToObject(target.transform))
            {
                selected = target;
                break;
            }
        }

        if (selected != null)
        {
            indicatorGroup.Show();
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                selected.Interact();
                // A clicked item is marked Ignore so it cannot be clicked again until Activate
                // runs.
                selected.Ignore = true;
            }
        }
        else
        {
            indicatorGroup.Hide();
        }
    }
    
    private bool IsMouseNearToObject(Transform target)
    {
        if (target == null) return false;
        
        Vector2 objectScreenPos = Camera.main.WorldToScreenPoint(target.position);
        Vector2 mousePosition = Input.mousePosition;

        float distance = Vector2.Distance(mousePosition, objectScreenPos);

        // Both positions are in screen pixels, so findRadius is a pixel radius around the object's
        // projected centre.
        return distance <= findRadius;
    }
}
