/*
 * Moves the main camera onto a given anchor, or back to its original parent, by reparenting it and
 * tweening its local position and rotation to zero. Going to a point blocks player input at once
 * and unlocks the cursor on arrival. Returning locks the cursor at once and restores input on
 * arrival.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CameraMover : MonoBehaviour
{
    [SerializeField]
    private float animatinTime = 0.5f;

    [Inject]
    private InputManager inputManager;

    [Inject]
    private CursorManager cursorManager;

    private Transform cam;
    private Transform defaultParent;

    private Tween moveTween;
    private Tween rotateTween;

    private void Awake()
    {
        cam = Camera.main.transform;
        defaultParent = cam.parent;
    }

    public void MoveToPoint(Transform tr)
    {
        // Both tweens are created together, so one null check covers them. Kill does not run
        // OnComplete, so an interrupted move skips its cursor or input change.
        if (moveTween != null)
        {
            moveTween.Kill();
            rotateTween.Kill();
        }

        cam.parent = tr;
        inputManager.SetPlayerEnabled(false);

        // Independent of timeScale, since the clue panel pauses the game just before this move.
        moveTween = cam.DOLocalMove(Vector3.zero, animatinTime).SetUpdate(true).OnComplete(() =>
        {
            cursorManager.SetLockMode(false);
        });
        rotateTween = cam.DOLocalRotate(Vector3.zero, animatinTime).SetUpdate(true);
    }

    public void MoveToPlayer()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
            rotateTween.Kill();
        }

        cam.parent = defaultParent;
        cursorManager.SetLockMode(true);

        moveTween = cam.DOLocalMove(Vector3.zero, animatinTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            inputManager.SetPlayerEnabled(true);
        });
        rotateTween = cam.DOLocalRotate(Vector3.zero, animatinTime).SetEase(Ease.Linear);
    }
}
