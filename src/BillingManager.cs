using System;
using UnityEngine;

public class BillingManager : MonoBehaviour
{
    // Every store answer is handed on here, paid or not.
    public event Action<BillingResult> OnPurchaseAnswered;

    public void OnPurchaseCallByProductID(string productId)
    {
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.Client.Purchase(productId);
    }

    /// <summary>
    /// Only a paid answer grants. A paid premium pack is granted like a free one.
    /// </summary>
    void OnProductPurchased(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;

        if (result.IsSuccess)
        {
            UOW_PremiumShop.HastPaymentBonus = false;
            PremiumShopItem shopItem = GetShopItem(result.SKU);
            if (shopItem != null)
            {
                UI_PremiumPacksBehaviour premiumShop = FindObjectOfType<UI_PremiumPacksBehaviour>();
                premiumShop.AddReward(shopItem);
            }
        }

        if (OnPurchaseAnswered != null)
            OnPurchaseAnswered(result);
    }

    PremiumShopItem GetShopItem(string productId)
    {
        foreach (PremiumShopItem item in FindObjectOfType<UOW_PremiumShop>()._allItemList)
        {
            if (item.Name == productId)
                return item;
        }
        return null;
    }
}
