/// <summary>
/// Kind of the build; tournament builds show the tournament UI.
/// </summary>
public static class TournamentBuildType
{
    public static TournamentBuildTypeEnum Type = TournamentBuildTypeEnum.STANDART;
}
