/*
 * Premium shop and special offer tests on a menu scene built from scene objects. Shop registers
 * two store products priced $4.00, makes a wallet with SOFT and HARD currencies, the message box,
 * the shop catalogue, the ads panel and a pack template, then runs one frame so the list is built.
 * Tests click packs and read the wallet, the inventory, the message box and the billing requests
 * collected in answers. Paid purchases need a BillingManager added first by Billing; without it
 * the click throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static CurrencyType;
using static PremiumRewardPrice;

public class ShopTests : SceneTest
{
    /// <summary>
    /// Set by Shop; Coins reads it, so Shop must run before Coins.
    /// </summary>
    CurrencyBehaviour wallet;
    MainMenuUiMessageBox box;
    /// <summary>
    /// Receives every purchase answer the billing manager raises, in order.
    /// </summary>
    List<BillingResult> answers = new List<BillingResult>();

    static PremiumShopItem Pack(string name, PremiumRewardPrice price, int count, CurrencyType type = SOFT, PremiumRewardCategory category = PremiumRewardCategory.Currency)
    {
        return new PremiumShopItem { Name = name, RewardPrice = price, Count = count, CurrencyType = type, RewardCategory = category };
    }

    /// <summary>
    /// The database index and display name are both the given name, and the icon sprite is named
    /// name plus "_icon", which assertions read back.
    /// </summary>
    static BB_Item Item(string name, ItemUniqueType unique = ItemUniqueType.COMMON)
    {
        var go = new GameObject(name);
        EngineHost.MarkPrefab(go);
        var item = go.AddComponent<BB_Item>();
        item._dbIdx = item._displayName = name;
        item._unique = unique;
        item._icon = new Sprite(name + "_icon");
        return item;
    }

    int Coins(CurrencyType type = SOFT) { return wallet.GetCurency(type).Value; }

    void Billing() { Ui<BillingManager>("billing").OnPurchaseAnswered += answers.Add; }

    // The menu scene: store catalogue, wallet, message box, shop list, ads panel and one category's pack list.
    UI_PremiumPacksBehaviour Shop(PremiumRewardCategory category, params PremiumShopItem[] items)
    {
        // Turned on for each shop, so the bonus line starts from the bonus text whatever a
        // previous test left.
        UOW_PremiumShop.HastPaymentBonus = true;
        foreach (string sku in new[] { "gold_500", "offer_1" })
            AndroidInAppPurchaseManager.Client.Inventory.AddProduct(new GoogleProductTemplate { SKU = sku, LocalizedPrice = "$4.00", Price = 4f, PriceCurrencyCode = "USD", Description = sku + " text" });
        wallet = Ui<CurrencyBehaviour>("wallet");
        foreach (CurrencyType c in new[] { SOFT, HARD })
            wallet._currencies.Add(new Currency { Type = c, Icon = new Sprite(c + "_icon"), BigIcon = new Sprite(c + "_big") });
        box = MessageBox();
        Ui<UOW_PremiumShop>("shop")._allItemList.AddRange(items);
        Ui<MainMenuUIGetGoldFromAdsPanel>("adsPanel");
        var t = Ui<UI_PremiumPack>("pack");
        t._packNameText = Ui<Text>("name", t);
        t._packDescriptionText = Ui<Text>("description", t);
        t._priceText = Ui<Text>("price", t);
        t._currencyCountText = Ui<Text>("count", t);
        t._currencyImage = Ui<Image>("currency", t);
        t._packImage = Ui<Image>("image", t);
        t._loading = Ui<Image>("loading", t);
        var shop = Ui<UI_PremiumPacksBehaviour>("packs");
        shop._category = category;
        shop._paymentBonus = Ui<Text>("bonus");
        shop._ContentTransform = Ui<RectTransform>("content");
        // The pack template is a scene object the list copies; the test expects it hidden after
        // the list is built.
        shop._scrollViewItem = t.gameObject;
        EngineHost.Frame();
        return shop;
    }

    [Fact]
    public void M7_ShopListBuildsOneEntryPerItemOfItsCategory()
    {
        var image = new Sprite("gold_500");
        EngineHost.RegisterResource("PremiumPacks/gold_500", image);
        // Three items of which one is in the Ships category, so the Currency list gets two
        // entries; the paid one takes its price and description from the registered store product
        // and its image from the registered resource.
        var shop = Shop(PremiumRewardCategory.Currency, Pack("coins_100", Free, 100),
            Pack("Hawk", Free, 1, category: PremiumRewardCategory.Ships), Pack("gold_500", ByReal, 500, HARD));

        Assert.Equal(2, shop._ContentTransform.childCount);
        UI_PremiumPack free = shop._premiumPacks[0], paid = shop._premiumPacks[1];
        Assert.Equal("PremiumShop/coins_100", free._packNameText.text);
        Assert.Equal("Free", free._priceText.text);
        Assert.Equal("$4.00", paid._priceText.text);
        Assert.Equal("gold_500 text", paid._packDescriptionText.text);
        Assert.Equal("+ 500", paid._currencyCountText.text);
        Assert.Equal("HARD_icon", paid._currencyImage.sprite.name);
        Assert.Same(image, paid._packImage.sprite);
        Assert.False(shop._scrollViewItem.activeSelf);
        Assert.Equal("<b>300%</b> PaymentBonus", shop._paymentBonus.text);
    }

    [Fact]
    public void M8_FreeCurrencyPackClickAddsCoinsWithARewardMessage()
    {
        // A free SOFT pack: the click adds its 100 coins at once and opens the message box.
        Shop(PremiumRewardCategory.Currency, Pack("coins_100", Free, 100))._premiumPacks[0].OnPackageClicked();

        Assert.Equal(100, Coins());
        Assert.True(box._window.activeSelf);
        Assert.Equal("REWARD", box._titleText.text);
        Assert.Equal("You got <color=orange><size=40>100</size></color> gold coins. Thank you!", box._messageText.text);
    }

    [Fact]
    public void M8_FreeShipPackPutsTheShipInTheInventoryWithTheBuyEffect()
    {
        Ui<BB_LodoutData>("lodout").Ships = new[] { Item("Hawk").gameObject };
        var inventory = Ui<BlackBirdPlayerInventory>("inventory");
        var effect = Ui<MainMenuUiBuyEffect>("effect");
        effect._itemNameText = Ui<Text>("name", effect);
        effect._itemIcon = Ui<Image>("icon", effect);
        var ships = PremiumRewardCategory.Ships;
        // A free ship pack adds the lodout's Hawk to the inventory and shows the buy effect, not
        // the message box.
        Shop(ships, Pack("Hawk", Free, 1, category: ships))._premiumPacks[0].OnPackageClicked();

        Assert.Equal(1, inventory._items.Find(i => i._id == "Hawk")._count);
        Assert.Equal("Hawk", effect._itemNameText.text);
        Assert.Equal("Hawk_icon", effect._itemIcon.sprite.name);
        Assert.False(box._window.activeSelf);
    }

    [Fact]
    public void M8_AdPackGrantsOnlyAfterAFinishedAdThenWaitsOutItsTimer()
    {
        var pack = Shop(PremiumRewardCategory.Currency, Pack("ad_coins", ByAds, 50))._premiumPacks[0];
        Assert.Equal("Free", pack._priceText.text);
        // With no ad result set yet, the click grants nothing and shows no loading timer.
        pack.OnPackageClicked();
        Assert.Equal(0, Coins());
        Assert.False(pack._loading.gameObject.activeSelf);

        Advertisement.SetResultForTest(ShowResult.Finished);
        pack.OnPackageClicked();
        // Ad rewards print their number in white where free rewards use orange.
        Assert.Equal(50, Coins());
        Assert.Equal("You got <color=white><size=40>50</size></color> gold coins. Thank you!", box._messageText.text);

        // After the grant the pack waits out a timer shown as the loading image's fill.
        EngineHost.Frames(75, 1f);
        Assert.True(pack._loading.gameObject.activeSelf);
        Assert.Equal(0.75f, pack._loading.fillAmount, 3);
    }

    [Fact]
    public void M8_RealMoneyPackGoesToBillingAndGrantsOnlyWhenPaid()
    {
        var shop = Shop(PremiumRewardCategory.Currency, Pack("gold_500", ByReal, 500, HARD));
        var pack = shop._premiumPacks[0];
        // Without a billing manager the click throws.
        Assert.Equal("Billing isnt founded!", Assert.Throws<NullReferenceException>(() => pack.OnPackageClicked()).Message);

        Billing();
        // The unpaid answer still records the SKU but adds no HARD coins.
        pack.OnPackageClicked();
        Assert.Equal("gold_500", answers[0].SKU);
        Assert.Equal(0, Coins(HARD));

        AndroidInAppPurchaseManager.SetAnswerPaidForTest(true);
        pack.OnPackageClicked();
        Assert.Equal(500, Coins(HARD));
        Assert.Equal("ThanksForSupport", shop._paymentBonus.text);
        // Puts the static flag back to true, the value Shop starts from.
        UOW_PremiumShop.HastPaymentBonus = true;
    }

    // The special offer window with its day timer and element template.
    MainMenuUiSpecialOfferBehaviour Offer()
    {
        // An empty shop supplies the store catalogue, wallet and box that the offer uses.
        Shop(PremiumRewardCategory.Currency);
        Ui<MainMenuUiDayTimer>("timer");
        var e = Ui<UiSpecialOfferElement>("element");
        e._nameText = Ui<Text>("name", e);
        e._icon = Ui<Image>("icon", e);
        e._currencyCountText = Ui<Text>("count", e);
        e._currencyImage = Ui<Image>("currency", e);
        var offer = Ui<MainMenuUiSpecialOfferBehaviour>("offer");
        offer._packageDescriptionText = Ui<Text>("description", offer);
        offer._packageStandartPriceText = Ui<Text>("standard", offer);
        offer._packageButtonPriceText = Ui<Text>("button", offer);
        offer._packageTimerText = Ui<Text>("timer", offer);
        offer._contentTransform = Ui<RectTransform>("content", offer);
        offer._offerReference = e;
        return offer;
    }

    [Fact]
    public void M9_SpecialOfferShowsPricesTimerAndOneElementPerContent()
    {
        var hawk = Item("Hawk", ItemUniqueType.UNIQUE);
        hawk.gameObject.AddComponent<Ship>()._shipIcon = new Sprite("hawk_ship");
        // The standard price is the store price times the discount value: 4 × 2.5 = 10 USD.
        var package = new PremiumPackagesItem { Name = "offer_1", Description = "Offer1", DiscountValue = 2.5f };
        package.Currencies.Add(new CurrencyCost { Type = HARD, Cost = 500 });
        package.Ships.Add(hawk);
        package.Items.Add(Item("Gun"));
        var offer = Offer();
        offer.LoadPackage(package);
        // Loading the same package twice still leaves three elements, one per currency, ship and
        // item, in that order.
        offer.LoadPackage(package);
        EngineHost.Frame();

        Assert.Equal("PremiumShop/Offer1", offer._packageDescriptionText.text);
        Assert.Equal("StandartPackagePrice <color=orange>10 USD</color>", offer._packageStandartPriceText.text);
        Assert.Equal("$4.00", offer._packageButtonPriceText.text);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", offer._packageTimerText.text);
        Assert.Equal(3, offer._contentTransform.childCount);
        var els = offer._premiumPacks;
        Assert.Equal("500", els[0]._currencyCountText.text);
        Assert.Equal(new Color(1f, 165f / 255f, 0f, 1f), els[0]._currencyCountText.color);
        Assert.Equal("HARD_big", els[0]._icon.sprite.name);
        // A UNIQUE ship is named in orange markup and colored magenta; the COMMON item gets the
        // plain name.
        Assert.Equal("<color=orange>Hawk</color>", els[1]._nameText.text);
        Assert.Equal(Color.magenta, els[1]._nameText.color);
        Assert.Equal("hawk_ship", els[1]._icon.sprite.name);
        Assert.Equal("Gun", els[2]._nameText.text);

        package.IsUnlimited = true;
        EngineHost.Frame();
        // An unlimited package shows dashes instead of an hh:mm:ss countdown.
        Assert.Equal("--:--:--", offer._packageTimerText.text);
    }

    [Fact]
    public void M9_SpecialOfferBuyGoesToBillingUnpaidAndCloseReturnsToTheMainMenu()
    {
        var offer = Offer();
        // A null package throws rather than loading.
        Assert.Equal("Package is null", Assert.Throws<NullReferenceException>(() => offer.LoadPackage(null)).Message);
        offer.LoadPackage(new PremiumPackagesItem { Name = "offer_1" });
        Assert.Equal("Billing isnt founded!", Assert.Throws<NullReferenceException>(() => offer.OnButtonBuyPress()).Message);

        Billing();
        offer.OnButtonBuyPress();
        Assert.Equal("offer_1", answers[0].SKU);
        var state = Ui<MainMenuUiState>("state");
        // Closing the offer from the packages state returns the menu to the main menu.
        state.ChangeState(MainMenuUiState.UserInterfaceState.Packages);
        offer.CloseWindow();
        Assert.Equal(MainMenuUiState.UserInterfaceState.MainMenu, state.UiState);
    }
}
