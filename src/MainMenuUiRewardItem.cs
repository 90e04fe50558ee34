/*
 * Displays one reward slot. Assigning RewarItem fills the icon, name and count from the item.
 * Setting IsSelected drives the animator's "Selected" bool. Highlight selects or deselects the
 * slot and plays the receive sound only when selecting.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiRewardItem : MonoBehaviour
{
    #region UI elements
    public Image _icon;

    public Text _name;

    public Text _count;

    public Animator _animation;

    public CanvasGroup _canvasGroup;

    public AudioClip _rewardReciveSound;
    #endregion

    private IRewardItem _rewardItem;

    public IRewardItem RewarItem
    {
        get { return _rewardItem; }
        set
        {
            _rewardItem = value;
            // The labels are refreshed on every assignment, even when the same item is set again.
            OnRewardItemLoaded(_rewardItem);
        }
    }

    private void OnRewardItemLoaded(IRewardItem item)
    {
        _icon.sprite = item.GetIcon();
        // An item named "Shield" with multiplier 3 and DisplayMultiplayer true shows "Shield(3
        // lvl)"; otherwise only the name is shown.
        _name.text = item.GetName() + (item.DisplayMultiplayer() ? "(" + item.GetRewardMultiplayer() + " lvl)" : string.Empty);
        _count.text = "<color=white><size=16>x</size></color> " + item.GetRewardCount();
    }

    private bool _isSelected;

    public bool IsSelected
    {
        get { return _isSelected; }
        set { _isSelected = value; OnSelectionChanged(_isSelected); }
    }

    void OnSelectionChanged(bool newState)
    {
        if (_animation != null)
        {
            _animation.SetBool("Selected", newState);
        }
    }

    public void Highlight(bool isOn = true)
    {
        IsSelected = isOn;

        // Deselecting ends here, so the sound plays only on selection.
        if (!IsSelected) return;

        if (_rewardReciveSound != null)
        {
            BB_AudioSys.instance.Play(_rewardReciveSound, Camera.main.transform, 1.0f, 1.0f, true, false);
        }
    }
}
