/*
 * Owns the generated GameInput asset and routes its actions to the player controller, run module,
 * interactor and mind map. Init must run before any other method, because it creates gameInput and
 * subscribes the handlers. The Player map starts enabled and the UI map disabled, and
 * SetPlayerEnabled swaps the two. Update polls movement and look each frame and forwards them.
 * InDarkAction wraps a callback in a fade to black, with player input off for the whole sequence.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Zenject;

public class InputManager : MonoBehaviour
{
    [SerializeField]
    private PlayerController controller;
    [SerializeField]
    private RunModule runModule;
    [Inject]
    private Interactor interactor;

    [Inject]
    private DialogueManager dialogueManager;
    [Inject]
    private MindMapManager mindMapManager;

    [SerializeField]
    private float teleportTime;
    [SerializeField]
    private float teleportAnimationDuration;
    [SerializeField]
    private Image teleportBlack;

    private GameInput gameInput;

    public Vector2 MoveDirection { get; private set; }


    /// <summary>
    /// Turns off player input and fades teleportBlack to black, then runs the action at full black.
    /// After teleportTime it fades back to clear, and only on that completion is player input
    /// enabled again. With a duration of 0.3 and a teleportTime of 1, input stays off for about 1.6
    /// seconds plus the action's own time.
    /// </summary>
    public void InDarkAction(Action a)
    {
        gameInput.Player.Disable();
        teleportBlack.DOColor(Color.black, teleportAnimationDuration)
            .OnComplete(
                () =>
                {
                    a();
                    teleportBlack.DOColor(Color.clear, teleportAnimationDuration).SetDelay(teleportTime)
                        .OnComplete(() => { gameInput.Player.Enable(); });
                });
    }
    
    /// <summary>
    /// Player input is left disabled after the turn, so a later SetPlayerEnabled(true) or a
    /// finished InDarkAction is needed to restore it.
    /// </summary>
    public void RotatePlayer(Transform target)
    {
        gameInput.Player.Disable();
        controller.RotateToPoint(target);
    }

    /// <summary>
    /// Switches between gameplay and UI input so that this method never leaves both maps on at
    /// once.
    /// </summary>
    public void SetPlayerEnabled(bool enabled)
    {
        if (enabled)
        {
            gameInput.Player.Enable();
            gameInput.UI.Disable();
        }
        else
        {
            gameInput.Player.Disable();
            gameInput.UI.Enable();
        }
    }

    public void Init()
    {
        gameInput = new GameInput();
        gameInput.Enable();
        // Enabling the asset turns on every map, so UI is switched off right away to start in
        // gameplay mode.
        gameInput.UI.Disable();
        gameInput.Player.Jump.performed += JumpPerformed;
        gameInput.Player.SwitchSitting.performed += ChangeSittingPerformed;
        gameInput.Player.Pause.performed += EscapePerformed;
        gameInput.Player.Run.performed += RunPerformed;
        gameInput.Player.Run.canceled += RunCanceled;
        gameInput.Player.Interact.performed += InteractPerformed;
        gameInput.Player.MindMap.performed += MindMapPerformed;
        // MindMap is bound in both maps, so the same key toggles the mind map whether gameplay or
        // UI input is active.
        gameInput.UI.MindMap.performed += MindMapPerformed;
        gameInput.UI.Escape.performed += EscapeUIPerformed;
    }

    private void OnDisable()
    {
        gameInput.Disable();
    }

    private void EscapeUIPerformed(InputAction.CallbackContext obj)
    {
        // In UI mode, Escape first leaves an active look mode. Only when no look mode is active
        // does it close the mind map.
        if (LookingHandler.Selected != null)
        {
            LookingHandler.Selected.ExitLookMode();
        }
        else
        {
            mindMapManager.Close();
        }
    }

    private void MindMapPerformed(InputAction.CallbackContext obj)
    {
        // The mind map toggle is ignored during look mode or an open dialogue.
        if (LookingHandler.Selected != null || dialogueManager.Opened)
        {
            return;
        }
        
        mindMapManager.ChangeShowMode();
    }

    private void EscapePerformed(InputAction.CallbackContext obj)
    {
        
    }

    private void InteractPerformed(InputAction.CallbackContext obj)
    {
        interactor.TryInteract();
    }

    private void RunPerformed(InputAction.CallbackContext obj)
    {
        // Running can only start while grounded, but releasing the key stops it anywhere, mid-air
        // included.
        if (controller.OnGround)
        {
            runModule.SetRunning(true);
        }
    }

    private void RunCanceled(InputAction.CallbackContext obj)
    {
        runModule.SetRunning(false);
    }

    private void JumpPerformed(InputAction.CallbackContext obj)
    {
        controller.Jump();
    }

    private void ChangeSittingPerformed(InputAction.CallbackContext obj)
    {
        controller.ChangeSitting();
    }
    

    private void Update()
    {
        // While control is off, MoveDirection keeps its last value and the controller receives no
        // new input.
        if (!controller.CanControl) return;
        MoveDirection = gameInput.Player.Move.ReadValue<Vector2>();
        Vector2 mouseAxis = gameInput.Player.RotateCamera.ReadValue<Vector2>();
        
        controller.SetInput(MoveDirection, mouseAxis);
        
        // The hold action sets sitting on press and clears it on release, separately from the
        // SwitchSitting toggle.
        if (gameInput.Player.HoldSitting.WasPressedThisFrame())
        {
            controller.SetSittingMode(true);
        }
        else if (gameInput.Player.HoldSitting.WasReleasedThisFrame())
        {
            controller.SetSittingMode(false);
        }
    }
}
