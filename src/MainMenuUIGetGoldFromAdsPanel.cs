/*
 * Shows a rewarded ad and starts a cooldown only when the ad is watched to the end. IsTimer blocks
 * new ads until _delayTime seconds have passed.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class MainMenuUIGetGoldFromAdsPanel : MonoBehaviour
{
    public string _placementId = "rewardedVideo";

    // Seconds to wait after a watched ad before the next one.
    public float _delayTime = 300.0f;

    private bool _isTimer;
    private float _timerStart;

    public void GetGoldWithCallback(Action<ShowResult> callback)
    {
        if (IsTimer())
            return;

        ShowOptions options = new ShowOptions();
        options.resultCallback = (ShowResult result) =>
        {
            if (result == ShowResult.Finished)
            {
                _isTimer = true;
                _timerStart = Time.time;
            }
            // The caller gets every result, but only a finished ad starts the cooldown.
            callback(result);
        };
        Advertisement.Show(_placementId, options);
    }

    public bool IsTimer()
    {
        // The cooldown ends lazily, when this is next called after the delay runs out.
        if (_isTimer && Time.time - _timerStart >= _delayTime)
            _isTimer = false;
        return _isTimer;
    }

    // Part of the delay already passed, 0..1.
    public float GetDelayTimeProcent()
    {
        return Mathf.Clamp((Time.time - _timerStart) / _delayTime, 0.0f, 1.0f);
    }
}
