/// <summary>
/// The kinds of test that a dialogue condition can make.
/// </summary>
public enum DialogueConditionType
{
    UsedCostum,
    SeenPhrase,
    NotSeenPhrase,
    HasClue,
    And,
    Or,
    PressureType,
    HasAnger,
    NoAnger
}
