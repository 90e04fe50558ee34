/// <summary>
/// Enum form of BB_Item.GetClass().
/// </summary>
public enum ItemClass
{
    SHIP,
    PRIMARYWEAPON,
    SECONDARYWEAPON,
    ABILITY,
    COLOR
}
