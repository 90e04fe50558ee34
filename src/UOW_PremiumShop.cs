using System.Collections.Generic;
using UnityEngine;

public class UOW_PremiumShop : MonoBehaviour
{
    // The first real-money purchase uses up the payment bonus.
    public static bool HastPaymentBonus = true;

    public List<PremiumShopItem> _allItemList = new List<PremiumShopItem>();
}
