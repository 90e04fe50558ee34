/*
 * Builds the premium shop list for one category and carries out purchases. Start clones a template
 * item for every shop item of that category and keeps the clones in _premiumPacks. Each frame, the
 * bonus text and the ad cooldown overlays are refreshed. A click stores the item and then grants
 * it at once, asks the ads panel for an ad with OnAdsCompleted as the callback, or passes the
 * product id to BillingManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Advertisements;


public class UI_PremiumPacksBehaviour : MonoBehaviour
{
  
    public Text _paymentBonus;
    public RectTransform _ContentTransform;
    public GameObject _scrollViewItem;
    public PremiumRewardCategory _category;

    public List<UI_PremiumPack> _premiumPacks = new List<UI_PremiumPack>();
    /// <summary>
    /// Found in Awake and read by UpdatePackages every frame, so the scene must contain a
    /// MainMenuUIGetGoldFromAdsPanel.
    /// </summary>
    MainMenuUIGetGoldFromAdsPanel _adsControler;

    /// <summary>
    /// Remembers the last clicked item, so OnAdsCompleted, which gets only the ad result, knows
    /// what to grant.
    /// </summary>
    PremiumShopItem _selectedItem;

    private void Awake()
    {
        _adsControler = FindObjectOfType<MainMenuUIGetGoldFromAdsPanel>();
    }
    void Start()
    {
        GeneratePacks();
    }

    void UpdateBonus()
    {
        if(UOW_PremiumShop.HastPaymentBonus)
        {
            // The bonus figure is a fixed 300, rendered in bold as "300%" before the localized
            // label.
            _paymentBonus.text = string.Format("<b>{0}%</b> {1}", (int)300.0f, I2.Loc.ScriptLocalization.Get("PaymentBonus"));
        }
        else
        {
            _paymentBonus.text = I2.Loc.ScriptLocalization.Get("ThanksForSupport");
        }
    }

    void UpdatePackages()
    {
        // Stays 0 while the ad timer is not running, which hides every ads overlay.
        float _loadingProgress = 0;
        bool _isActiv = _adsControler.IsTimer();
        if (_isActiv)
        {
            _loadingProgress = _adsControler.GetDelayTimeProcent();
        }

        for (int i = 0; i < _premiumPacks.Count; i++)
        {
            var _pack = _premiumPacks[i];
            var _packItem = _pack.GetPackageReference();
            // Only ads-priced packs get the overlay; other packs are not touched.
            if(_packItem.RewardPrice == PremiumRewardPrice.ByAds)
            {
                _pack.LoadingProgress = _loadingProgress;
            }
            
        }
    }

    void Update()
    {
        UpdateBonus();
        UpdatePackages();
    }

    void GeneratePacks()
    {
        // The template is hidden so that only its clones appear; each clone is activated below.
        _scrollViewItem.gameObject.SetActive(false);
        UOW_PremiumShop _iapManager = FindObjectOfType<UOW_PremiumShop>();
        foreach (PremiumShopItem _itemShopItem in _iapManager._allItemList)
        {
            if (_itemShopItem.RewardCategory != _category)
                continue;

            GameObject _listItemObject = Instantiate(_scrollViewItem.gameObject, transform.position, transform.rotation) as GameObject;
            UI_PremiumPack _shopItem = _listItemObject.GetComponent<UI_PremiumPack>();
            _shopItem.SetPackItem(_itemShopItem);
            //set the parent of your previously created GameObject
            _listItemObject.transform.SetParent(_ContentTransform, false);
            // SetParent with false keeps local values, and the position and scale are then reset
            // so each clone starts at the content origin at unit scale.
            _listItemObject.transform.localPosition = Vector3.zero;
            _listItemObject.transform.localScale = Vector3.one;
            _listItemObject.gameObject.SetActive(true);

            // Packs outside _category are skipped above, so this list holds only this category's
            // packs, in shop order.
            _premiumPacks.Add(_shopItem);
        }
    }

    public void OnPackageClicked(UI_PremiumPack pack)
    {
        PremiumShopItem shopItem = pack.GetPackageReference();
        var _marketTip = FindObjectOfType<MainMenuUiMessageBox>();

        // Set for every price kind before the switch, so the ad callback can read it later.
        _selectedItem = shopItem;

        switch (shopItem.RewardPrice)
        {
            case PremiumRewardPrice.Free:
                AddReward(shopItem);
                break;
            case PremiumRewardPrice.ByAds:
                MainMenuUIGetGoldFromAdsPanel _getGoldWithAdsManager = FindObjectOfType<MainMenuUIGetGoldFromAdsPanel>();
                _getGoldWithAdsManager.GetGoldWithCallback(this.OnAdsCompleted);
                break;
            case PremiumRewardPrice.ByReal:
                BillingManager _billing = FindObjectOfType<BillingManager>();
                if (_billing == null)
                {
                    // Real-money purchases need a BillingManager in the scene; without one, the
                    // click throws.
                    throw new System.NullReferenceException("Billing isnt founded!");
                }
                // The pack name serves as the store product id, the same id the pack view used to
                // read the price and description.
                var _recid = pack.GetPackageReference().Name;
                _billing.OnPurchaseCallByProductID(_recid);
                break;
            default:
                Debug.LogError("No cases for this!");
                break;
        }
        
    }

    public void OnAdsCompleted(ShowResult result)
    {
        // Skipped or failed ads grant nothing; only a finished ad pays out.
        if(result != ShowResult.Finished)
        {
            return;
        }

        if(_selectedItem == null)
        {
            return;
        }

        var _marketTip = FindObjectOfType<MainMenuUiMessageBox>();
        // Hard currency amounts are shown in orange and others in white; for example, 100 hard
        // currency shows a large orange 100.
        _marketTip.ShowMessageBox((I2.Loc.ScriptLocalization.Get("REWARD")),
            (I2.Loc.ScriptLocalization.Get("You got") + " <color=" + (_selectedItem.CurrencyType == CurrencyType.HARD ? "orange" : "white") + "><size=40>" + _selectedItem.Count.ToString() + "</size></color> " + I2.Loc.ScriptLocalization.Get("gold coins. Thank you!")),
            MainMenuUiMessageBoxType.Message, null, null, true);

        CurrencyBehaviour currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();

        currencyBehaviour.AddCurrency(_selectedItem.CurrencyType, (int)_selectedItem.Count);
    }
    

    public void AddReward(PremiumShopItem shopItem)
    {
        string messageTitle = string.Empty;
        string messageDescription = string.Empty;
        Sprite messageIcon = null;
        Color specialColor = Color.white;

        // Ship packs are handled by category before RewardType is checked. The ship is added to
        // the inventory by id, the aircraft list is rebuilt if present, and the buy effect plays.
        // The early return skips UpdateBonus.
        if (shopItem.RewardCategory == PremiumRewardCategory.Ships)
        {
            string id = shopItem.Name;
            GameObject goodRef = BB_LodoutData.instance.GetItemById(id);
            BlackBirdPlayerInventory invetory = (BlackBirdPlayerInventory)FindObjectOfType(typeof(BlackBirdPlayerInventory));
            invetory.AddPlayerItem(id, 1, true);
            MainMenuUiAircraftSliderMenu mainSliderMenu = FindObjectOfType<MainMenuUiAircraftSliderMenu>();
            if (mainSliderMenu != null)
                mainSliderMenu.GenerateScrollView();
            MainMenuUiBuyEffect _effect = FindObjectOfType<MainMenuUiBuyEffect>();
            if (_effect != null)
            {
                _effect.gameObject.SetActive(true);
                _effect.StartEffect(goodRef.GetComponent<BB_Item>());
            }
            return;
        }

        switch (shopItem.RewardType)
        {
            // The message always says gold coins in orange, whatever the currency type.
            case PremiumRewardType.Currency:
                //Add gold
                var _marketTip = FindObjectOfType<MainMenuUiMessageBox>();
                CurrencyBehaviour currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
                CurrencyType _curHyp = shopItem.CurrencyType;
                Currency crc = currencyBehaviour.GetCurency(_curHyp);
                currencyBehaviour.AddCurrency(_curHyp,(int)shopItem.Count);
                _marketTip.ShowMessageBox((I2.Loc.ScriptLocalization.Get("REWARD")),
                    (I2.Loc.ScriptLocalization.Get("You got") + " <color=orange><size=40>" + shopItem.Count.ToString() + "</size></color> " + I2.Loc.ScriptLocalization.Get("gold coins. Thank you!")),
                    MainMenuUiMessageBoxType.Message, null, null, true);
                break;
            // Random item packs grant nothing in this method.
            case PremiumRewardType.RandomItem:
                break;
            default:
                Debug.LogError("No cases for this!");
                break;
        }
        // Refreshes the bonus text at once instead of waiting for the next Update.
        UpdateBonus();
    }

}
