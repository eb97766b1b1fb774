/// <summary>
/// None does nothing, so an unset option or exit action is harmless.
/// </summary>
public enum DialogueOptionAction
{
    None,
    CloseDialogue,
    CloseDoor,
    PhoneTimer,
    openHouse,
    GoAway,
    Win,
    Lose,
    AddMoneyClue,
    AddAloneClue,
    LookNPC
}
