/*
 * Shows the rewarded placement through Unity Ads and hands the ad's ShowResult to the caller's
 * callback when it finishes.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsMediationBehaviour : MonoBehaviour
{
    public string _rewardedPlacementId = "rewardedVideo";

    public void ShowAds(AdType type, Action<ShowResult> callback)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = callback;
        Advertisement.Show(_rewardedPlacementId, options);
    }
}
