/// <summary>
/// Three weapon kinds: primary, secondary and a ship's special weapon.
/// </summary>
public enum WeaponClassification
{
    PRIMARY,
    SECONDARY,
    SHIPSPECIALWEAPON
}
