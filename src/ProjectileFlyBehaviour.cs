/// <summary>
/// The two flight patterns a projectile can take: straight or vertical.
/// </summary>
public enum ProjectileFlyBehaviour
{
    STRAIGHT,
    VERTICALLY
}
