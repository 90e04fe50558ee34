/*
 * On start, opens the round stats panel only when a RewardTracker exists in the scene and reports
 * that a reward was received. Otherwise the panel is left as it was.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using I2.Loc;

public class MainMenuUiRewardsChecker : MonoBehaviour
{

    public RectTransform _roundStatsRectTransform;

    void Start() 
    {

        RewardTracker rewardTracker = FindObjectOfType<RewardTracker>();

        if (rewardTracker == null)
        {
            return;
        } 

        if (!rewardTracker.AnyRewardsRecived()) 
        {
            return;
        }

        if (_roundStatsRectTransform != null) 
        {
            _roundStatsRectTransform.gameObject.SetActive(true);
        }
    }

}
