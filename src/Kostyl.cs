/*
 * Static holders for the last parsed profile, fleet and leaderboard answers. Each holder starts as
 * an empty object, so it can be read before any answer arrives.
 */
using System;

/// <summary>
/// Last answers of the game server, as parsed from their JSON.
/// </summary>
public static class Kostyl
{
    public static ProfileJson profile_from_json = new ProfileJson();
    public static FleetJson fleets_from_json = new FleetJson();
    public static LeadersJson leaders_from_json = new LeadersJson();
}

[Serializable]
public class ProfileJson
{
    public string name = string.Empty;
    public int money;
    public int gold;
    public bool vip;
    public bool moderator;
    public string smx = string.Empty;
    public string fleet = string.Empty;
    /// <summary>
    /// Defaults to an empty array, so a profile without items gives an empty inventory.
    /// </summary>
    public PlayerInventoryItem[] items = new PlayerInventoryItem[0];
}

[Serializable]
public class FleetJson
{
    public string name = string.Empty;
}

[Serializable]
public class LeadersJson
{
    public ProfileJson[] players = new ProfileJson[0];
}
