/*
 * Fills a purchase panel with the bought item's display name and icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiBuyEffect : MonoBehaviour
{
    public Text _itemNameText;
    public Image _itemIcon;

    public void StartEffect(BB_Item item)
    {
        _itemNameText.text = item.GetDisplayName();
        _itemIcon.sprite = item.GetIcon();
    }
}
