// Launch type: forward - launch forward, drop down - missile stealth
public enum ProjectilLaunchType
{
    FORWARD,
    DROPDOWN
}
