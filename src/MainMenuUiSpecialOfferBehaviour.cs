/*
 * Shows one premium package offer: its description, a discounted price line, the store price, a
 * countdown and a grid of the package contents. LoadPackage must be called first. It reads the
 * product details from the Android in-app purchase inventory by package name, fills the texts, and
 * rebuilds the grid by cloning a hidden template for each currency, ship and item in the package.
 * Update refreshes the countdown every frame from the day timer found in Awake. Buying passes the
 * package name to the billing manager, and closing returns the menu state to MainMenu.
 */
using UnityEngine;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainMenuUiSpecialOfferBehaviour : MonoBehaviour
{
    public Text _packageDescriptionText;

    public Text _packageStandartPriceText;

    public Text _packageButtonPriceText;

    public Text _packageTimerText;

    public RectTransform _contentTransform;

    /// <summary>
    /// Holds the clones made by CreateElement; ClearElements destroys them and empties the list
    /// before each rebuild.
    /// </summary>
    public List<UiSpecialOfferElement> _premiumPacks = new List<UiSpecialOfferElement>();

    /// <summary>
    /// This template stays inactive; every grid element is an instantiated copy of it.
    /// </summary>
    public UiSpecialOfferElement _offerReference;

    /// <summary>
    /// Stays null until LoadPackage runs, and UpdatePackage does nothing while it is null.
    /// </summary>
    private PremiumPackagesItem _package;

    private MainMenuUiDayTimer _dayTimer;

    private void Awake()
    {
        _dayTimer = FindObjectOfType<MainMenuUiDayTimer>();
    }

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        UpdatePackage();
    }

    private void UpdatePackage()
    {
        if (_package == null) return;

        // The timer value is taken as seconds, so 3725 becomes a span of 1 hour, 2 minutes and 5
        // seconds.
        var tm = new TimeSpan(0, 0, 0, _dayTimer.GetTimer());
        // Unlimited packages show a fixed placeholder instead of the countdown.
        _packageTimerText.text = _package.IsUnlimited ? "--:--:--" : Utilities.TimeStampToTimeString(tm);
    }

    public void LoadPackage(PremiumPackagesItem package)
    {
        if (package == null) throw new NullReferenceException("Package is null");

        var product = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(package.Name);

        _package = package;
        // DiscountValue is turned into a percent argument for the localized description looked up
        // under "PremiumShop/" plus the package description; 0.25 becomes "25%".
        _packageDescriptionText.text = string.Format(ScriptLocalization.Get("PremiumShop/" + _package.Description),(_package.DiscountValue*100f)+"%") ;
        // This price line is the product price multiplied by DiscountValue, followed by the
        // currency code, wrapped in an orange color tag.
        _packageStandartPriceText.text = ScriptLocalization.Get("StandartPackagePrice") + " <color=orange>" + (product.Price*_package.DiscountValue) + " " + product.PriceCurrencyCode + "</color>";
        _packageButtonPriceText.text = product.LocalizedPrice.ToString();
        GeneratePacks();
    }

    private void GeneratePacks()
    {
        ClearElements();
        // The template is hidden so only clones show; because it is cloned while inactive,
        // CreateElement has to activate each copy.
        _offerReference.gameObject.SetActive(false);
        var currencyGenerator = FindObjectOfType<CurrencyBehaviour>();

        foreach (CurrencyCost item in _package.Currencies)
        {
            var newPackElement = CreateElement();
            var currData = currencyGenerator.GetCurency(item.Type);
            // Currency entries hide the name and show the amount with the currency's small icon.
            newPackElement._nameText.gameObject.SetActive(false);
            newPackElement._icon.sprite = currData.BigIcon;
            newPackElement._currencyCountText.text = item.Cost.ToString();
            newPackElement._currencyImage.sprite = currData.Icon;
            // Hard currency amounts get their own hex color; all other currencies are white.
            newPackElement._currencyCountText.color = item.Type == CurrencyType.HARD
                ? Utilities.HexToColor("ffa500ff")
                : Color.white;
        }

        foreach (BB_Item item in _package.Ships)
        {
            var newPackElement = CreateElement();
            var ship = item.GetComponent<Ship>();
            // Ships show their display name, tinted magenta when unique, and hide the amount text.
            newPackElement._nameText.text = "<color=orange>" + item._displayName + "</color>";
            newPackElement._nameText.color = item._unique == ItemUniqueType.UNIQUE ? Color.magenta : Color.white;
            newPackElement._icon.sprite = ship._shipIcon;
            newPackElement._currencyCountText.gameObject.SetActive(false);
        }

        foreach (BB_Item item in _package.Items)
        {
            var newPackElement = CreateElement();
            var weapon = item.GetComponent<VehWeapon>();
            // Items use GetDisplayName and GetIcon, and hide the amount text the same way ships
            // do.
            newPackElement._nameText.text = item.GetDisplayName();
            newPackElement._nameText.color = item._unique == ItemUniqueType.UNIQUE ? Color.magenta : Color.white;
            newPackElement._icon.sprite = item.GetIcon();
            newPackElement._currencyCountText.gameObject.SetActive(false);
        }
    }

    private void ClearElements()
    {
        foreach (UiSpecialOfferElement offer in _premiumPacks)
        {
            Destroy(offer.gameObject);
        }
        _premiumPacks.Clear();
    }

    private UiSpecialOfferElement CreateElement()
    {
        var newObject = Instantiate(_offerReference.gameObject, transform.position, transform.rotation) as GameObject;
        var uiOfferElement = newObject.GetComponent<UiSpecialOfferElement>();

        // Passing false for worldPositionStays parents the clone under the content area in local
        // space, and its position and scale are then reset for the layout.
        newObject.transform.SetParent(_contentTransform, false);
        newObject.transform.localPosition = Vector3.zero;
        newObject.transform.localScale = Vector3.one;
        // This is needed because the template was inactive when it was cloned.
        newObject.gameObject.SetActive(true);

        _premiumPacks.Add(uiOfferElement);

        return uiOfferElement;
    }

    public void OnButtonBuyPress()
    {
        var billing = FindObjectOfType<BillingManager>();
        if (billing == null)
        {
            throw new NullReferenceException("Billing isnt founded!");
        }

        var productID = _package.Name;
        // The package name serves both as the product ID for billing and as the key for the
        // inventory lookup in LoadPackage.
        billing.OnPurchaseCallByProductID(productID); 
    }

    public void CloseWindow()
    {
        var menuState = FindObjectOfType<MainMenuUiState>();
        menuState.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu);
    }
}
