/// <summary>
/// Outcome of a mission: it either failed or was completed.
/// </summary>
public enum MissionStatus
{
    FAILED,
    COMPLETED
}
