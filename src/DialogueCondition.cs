/*
 * Asset describing one test that gates dialogue: costume worn, phrase seen or unseen, clue
 * category chosen, pressure category reached, anger level, or And/Or over child conditions. Init
 * must run before Satisfy and passes the shared ConditionSourceData down the whole child tree,
 * because every leaf reads its managers from it.
 */
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/DialogueCondition", fileName = "Condition")]
public class DialogueCondition : ScriptableObject
{
    [SerializeField] private DialogueConditionType type;
    [SerializeField] private CostumeType targetCostum;
    [Expandable]
    [SerializeField] private DialogueCondition[] conditions = new DialogueCondition[0];
    [Expandable]
    [SerializeField] private DialoguePhrase targetPhrase;
    [SerializeField] private string targetClue;
    [SerializeField] private ClueManager.ClueType targetClueValue;

    private ConditionSourceData data;

    public void Init(ConditionSourceData d)
    {
        data = d;
        // Recursing hands the same data to nested And/Or trees at every depth.
        foreach (var item in conditions)
            item.Init(d);
    }

    public bool Satisfy()
    {
        switch (type)
        {
            case DialogueConditionType.UsedCostum:
                return data.costumManager.UsedCostum == targetCostum;
            case DialogueConditionType.SeenPhrase:   
                return data.dialogueManager.SeenPhrase(targetPhrase);
            case DialogueConditionType.NotSeenPhrase:
                return ! data.dialogueManager.SeenPhrase(targetPhrase);
            case DialogueConditionType.HasClue:
                return data.clueManager.SelectedOption(targetClue, targetClueValue);
            case DialogueConditionType.And:
                // And fails at the first failing child; with no children it is true.
                foreach (var item in conditions)
                {
                    if ( ! item.Satisfy())
                        return false;
                }
                
                return true;
            case DialogueConditionType.Or:
                // Or passes at the first passing child; with no children it is false.
                foreach (var item in conditions)
                {
                    if (item.Satisfy())
                        return true;
                }
                
                return false;
            case DialogueConditionType.PressureType:   
                return data.clueManager.HasPressureOption(targetClueValue);
            case DialogueConditionType.HasAnger:   
                // HasAnger and NoAnger split at 1: two or more points count as anger, while 0 or 1
                // do not.
                return data.dialogueManager.AngerPoints > 1;
            case DialogueConditionType.NoAnger:
                return data.dialogueManager.AngerPoints <= 1;
            default:
                // Any type not listed above passes.
                return true;
        }
    }
}
