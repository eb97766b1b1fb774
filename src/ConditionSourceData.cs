/// <summary>
/// The game state that dialogue conditions read.
/// </summary>
public class ConditionSourceData
{
    public CostumManager costumManager;
    public ClueManager clueManager;
    public DialogueManager dialogueManager;
}
