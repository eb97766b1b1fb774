/*
 * A ScriptableObject asset for one dialogue step: the line, its speaker type, the options on
 * offer, and flags that DialogueManager.SetPhrase reads to block clues or the worn costume, start
 * a timer, add the exit option and set the exit action.
 */
using NaughtyAttributes;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/DialoguePhrase", fileName = "Phrase")]
public class DialoguePhrase : ScriptableObject
{
    [field: SerializeField,  Multiline]public string Text { get; private set; }
    [field: SerializeField] public DialogueOption[] Options { get; private set; }
    [field: SerializeField] public bool CanPlayerExit { get; private set; }
    [field: SerializeField] public PhraseType PhraseType { get; private set; }
    [field: SerializeField] public bool UseTimer { get; private set; }
    [field: SerializeField] public DialogueOption TimeOutOption { get; private set; }
    [field: SerializeField] public DialogueOptionAction OnExitAction { get; private set; }
    [field: SerializeField] public bool BlockOneClue { get; private set; }
    [field: SerializeField] public bool BlockSecondClue { get; private set; }
    [field: SerializeField] public bool BlockCostum { get; private set; }

    /// <summary>
    /// After a choice, Text is logged as the player's line, or as a system line when isSystem is
    /// set. ButtonText labels the button. A null ResultPhrase keeps the current phrase, and a null
    /// ShowCondition always shows the option.
    /// </summary>
    [System.Serializable]
    public struct DialogueOption
    {
        [Multiline]public string Text;
        public string ButtonText;
        [Expandable] public DialoguePhrase ResultPhrase;
        [Expandable] public DialogueCondition ShowCondition;
        public DialogueOptionAction OnSelect;
        public bool isSystem;
    }
}
