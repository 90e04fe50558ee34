/// <summary>
/// Kind of target; Vehicle is its only value.
/// </summary>
public enum TargetibleType
{
    Vehicle
}
