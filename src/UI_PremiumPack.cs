/*
 * Displays one premium shop pack and reports clicks on it. SetPackItem must run first: it stores
 * the pack, which GetPackageReference returns to the list behaviour, and it fills the title,
 * price, description, currency count and image. The pack's Name serves as the localization suffix,
 * the billing product id and the image resource name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UI_PremiumPack : MonoBehaviour
{
    public Text _packNameText;
    public Text _packDescriptionText;
    public Text _priceText;
    public Text _currencyCountText;
    public Image _currencyImage;
    public Image _packImage;
    public Image _loading;
    private PremiumShopItem _packItem;

    /// <summary>
    /// Write-only. The overlay is hidden at 0 and at exactly 1, and the fill counts down; for
    /// example, 0.25 shows the overlay at 0.75 fill.
    /// </summary>
    public float LoadingProgress
    {
        set
        {
            _loading.gameObject.SetActive((value > 0) && (value != 1));
            _loading.fillAmount = 1-value;
        }
    }

    public void SetPackItem(PremiumShopItem pack)
    {
        _packItem = pack;
        _packNameText.text = I2.Loc.ScriptLocalization.Get("PremiumShop/"+pack.Name);
        string priceLabel = string.Empty;
        string pack_description = string.Empty;
        
        

        
        // Free packs and ads-priced packs share the Free label. Any price kind other than these
        // and ByReal leaves the label empty.
        if (_packItem.RewardPrice == PremiumRewardPrice.Free || _packItem.RewardPrice == PremiumRewardPrice.ByAds)
        {
            priceLabel = I2.Loc.ScriptLocalization.Get("Free");
        }
        else if (_packItem.RewardPrice == PremiumRewardPrice.ByReal)
        {
           priceLabel = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(pack.Name).LocalizedPrice.ToString();
           // The description is filled only for real-money packs.
           pack_description = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(pack.Name).Description.ToString();
        }
         

        if(pack.RewardType==PremiumRewardType.Currency)
        {
            if (_currencyCountText != null)
            {
                _currencyCountText.gameObject.SetActive(true);
                // For example, a count of 500 shows "+ 500".
                _currencyCountText.text = "+ " + pack.Count.ToString();
            }

            if (_currencyImage != null)
            {  
                CurrencyBehaviour currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
                Sprite iconCurrency = currencyBehaviour.GetCurency(pack.CurrencyType).Icon;
                _currencyImage.gameObject.SetActive(true);
                _currencyImage.sprite = iconCurrency;
            }
        }
        _priceText.text = priceLabel;
        if(_packDescriptionText!=null)
            _packDescriptionText.text = pack_description;
        // Resources.Load returns null when no sprite exists at that path, which leaves the image
        // blank.
        _packImage.sprite = Resources.Load<Sprite>("PremiumPacks/" + pack.Name);
    }

    public PremiumShopItem GetPackageReference()
    {
        return _packItem;
    }

    public void OnPackageClicked()
    {
        UI_PremiumPacksBehaviour premiumShopBehaviour = FindObjectOfType<UI_PremiumPacksBehaviour>();
        premiumShopBehaviour.OnPackageClicked(this);
    }

}
