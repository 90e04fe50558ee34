using System;

[Serializable]
public class PremiumShopItem
{
    // Store product ID, I2 term and sprite name; for ship packs also the ship's DB idx.
    public string Name;
    public PremiumRewardCategory RewardCategory;
    public PremiumRewardPrice RewardPrice;
    public PremiumRewardType RewardType;
    public CurrencyType CurrencyType;
    public int Count;
}
