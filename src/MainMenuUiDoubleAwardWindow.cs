/*
 * Lets the player watch a rewarded ad to get a coin award shown as doubled in the main menu.
 * OnCallDoubleAward asks the ads manager for a rewarded ad, with DoubleAward as the callback, and
 * disables its own button at once. Unless the ad failed, DoubleAward reads the total award from
 * the reward calculator, shows the "x2" breakdown and adds that total once to soft currency.
 * OnClickClose hides the panel and closes the calculator. The calculator is looked up on first use
 * and cached.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MainMenuUiDoubleAwardWindow : MonoBehaviour
{
    private MainMenuUiRewardCalculatorBehaviour _menuUiRewardCalculatorBehaviour;

    public Button _doubleButton;

    public Image _doubleHighlight;

    public Text _doubleRewardCalculationText;

    public RectTransform _doubleRewardRectTransform;

    public void OnCallDoubleAward()
    {
        var adsManager = FindObjectOfType<AdsMediationBehaviour>();
        if (adsManager != null)
        {
            adsManager.ShowAds(AdType.REWARDED, DoubleAward);
        }
        
        // This runs whether or not an ads manager was found, and nothing in this class turns the
        // button back on.
        _doubleButton.interactable = false;
        _doubleHighlight.gameObject.SetActive(false);
    }

    public void DoubleAward(ShowResult result)
    {
        // Only Failed stops here, so Skipped and Finished results both grant the coins.
        if (result == ShowResult.Failed) return;
        if (_menuUiRewardCalculatorBehaviour == null)
        {
            _menuUiRewardCalculatorBehaviour = FindObjectOfType<MainMenuUiRewardCalculatorBehaviour>();
        }
        var previousResult = _menuUiRewardCalculatorBehaviour.GetTotalCoinsAward();

        _doubleRewardRectTransform.gameObject.SetActive(true);
        // For a total of 150 this reads "You got 150 x2 = 300 coins", with size and color tags;
        // only "You got" and "coins" are localized.
        _doubleRewardCalculationText.text = I2.Loc.ScriptLocalization.Get("You got") + " <size=104>" + previousResult + "</size> x2 = <size=104><color=yellow>" + (previousResult*2) + "</color></size> " + I2.Loc.ScriptLocalization.Get("coins");

        var currenyBehaviour = FindObjectOfType<CurrencyBehaviour>();

        if (currenyBehaviour != null)
        {
            var coins = currenyBehaviour.GetCurency(CurrencyType.SOFT);
            if (coins != null)
            {
                // The amount added is previousResult, not the doubled figure shown in the text.
                coins.AddValue(previousResult);
            }
        }
    }

    public void OnClickClose()
    {
        _doubleRewardRectTransform.gameObject.SetActive(false);
        if (_menuUiRewardCalculatorBehaviour == null)
        {
            _menuUiRewardCalculatorBehaviour = FindObjectOfType<MainMenuUiRewardCalculatorBehaviour>();
        }
        _menuUiRewardCalculatorBehaviour.Close();
    }
}
