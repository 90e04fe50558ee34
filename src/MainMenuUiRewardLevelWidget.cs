/*
 * Shows a rank's icon, its number and the experience value that the player info reports for that
 * rank.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MainMenuUiRewardLevelWidget : MonoBehaviour {
    public Image _levelImage;
    public Text _levelText;
    public Text _levelExpiriencesCap;

    public void SetLevel(int level) {
        _levelImage.sprite = Utilities.GetRankIcon(level);
        _levelText.text = level.ToString();
        _levelExpiriencesCap.text = BB_PlayerInfo.instance.GetRankExpiriences(level).ToString();
    }
	
}
