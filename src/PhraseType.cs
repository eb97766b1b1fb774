/// <summary>
/// The kinds a phrase can be; two of them are NPC kinds.
/// </summary>
public enum PhraseType
{
    Player,
    NPC_Base,
    NPC_Angry,
    System
}
