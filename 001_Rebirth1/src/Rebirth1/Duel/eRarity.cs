/*
 * Rarity tiers: the four base tiers are 0 to 3, their Plus forms 4 to 7, and Max is 8.
 */
namespace Rebirth1.Duel {
    public enum eRarity
    {
        Normal,
        Rare,
        SRare,
        SSRare,
        NormalPlus,
        RarePlus,
        SRarePlus,
        SSRarePlus,
        Max
    }
}
