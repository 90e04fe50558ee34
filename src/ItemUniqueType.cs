/// <summary>
/// Item rarity: common or unique.
/// </summary>
public enum ItemUniqueType
{
    COMMON,
    UNIQUE
}
