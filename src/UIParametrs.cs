/*
 * An asset holding per-clue-type UI data in inspector-editable dictionaries: line colors for
 * connectors, node sprites for clue points, and sprites for their describers.
 */
using AYellowpaper.SerializedCollections;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/UIParametrs", fileName = "UIParametrs")]
public class UIParametrs : ScriptableObject
{
    [field: SerializeField] public SerializedDictionary<ClueManager.ClueType, Color> ClueColors { get; private set; }
    [field: SerializeField]
    public SerializedDictionary<ClueManager.ClueType, Sprite> CluePointSprites { get; private set; }
    [field: SerializeField]
    public SerializedDictionary<ClueManager.ClueType, Sprite> DescriberSprites { get; private set; }
}
