// Stored as an int in the room property "prop"; 2 is the team mode (GameMode.GetCurrentMode).
public enum RoundType
{
    BB_DEATHMATCH = 0,
    BB_MISSION = 1,
    BB_TEAMDEATHMATCH = 2,
    BB_SURVIVAL = 3
}
