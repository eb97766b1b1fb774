/// <summary>
/// Outfits; the value indexes CostumManager's costumes array.
/// </summary>
public enum CostumeType
{
    Default,
    Base
}
