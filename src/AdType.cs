/// <summary>
/// Ad kinds passed to AdsMediationBehaviour.ShowAds; REWARDED is the only kind.
/// </summary>
public enum AdType
{
    REWARDED
}
