/// <summary>
/// Where the profile is kept. OFFLINE saves only on this device; the PHP modes talk to the
/// game server (PHP_OFFLINE also keeps the parsed profile in Kostyl).
/// </summary>
public enum DatabaseMode
{
    OFFLINE,
    PHP_OFFLINE,
    PHP_ONLINE
}
