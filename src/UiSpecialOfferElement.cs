/*
 * Holds UI references for a special offer entry and has no behaviour.
 */
using UnityEngine.UI;
using UnityEngine;

public class UiSpecialOfferElement : MonoBehaviour 
{
    public Text _nameText;
    public Image _icon;
    public Text _currencyCountText;
    public Image _currencyImage;
}
