/*
 * Supplies the player's speed multiplier: runMultiplier while running and not sitting, otherwise
 * 1. Init must set the controller before GetSpeedMultiplier is called.
 */
using UnityEngine;

public class RunModule : MonoBehaviour
{
    [SerializeField]
    private float runMultiplier;

    private bool isRunning;
    private PlayerController controller;

    public float GetSpeedMultiplier()
    {
        if (controller.IsSitting)
            return 1f;
        if (isRunning)
            return runMultiplier;
        return 1f;
    }

    public void Init(PlayerController c)
    {
        controller = c;
    }

    public void SetRunning(bool m)
    {
        isRunning = m;
    }
}
