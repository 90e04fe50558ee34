/// <summary>
/// Values for TournamentBuildType.Type: a standard build or a tournament build.
/// </summary>
public enum TournamentBuildTypeEnum
{
    STANDART,
    TOURNAMENT
}
