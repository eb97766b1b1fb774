/*
 * Keeps its object active only while the clue manager reports a pressure option for targetType.
 */
using UnityEngine;
using Zenject;

public class PressureOptionIndicator : MonoBehaviour
{
    [SerializeField]
    private ClueManager.ClueType targetType;

    [Inject]
    private ClueManager clueManager;

    public void Show()
    {
        gameObject.SetActive(clueManager.HasPressureOption(targetType));
    }
}
