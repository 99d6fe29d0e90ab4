/*
 * Read-only contract giving an item's type, use type, rarity and MakoCatalystRank.
 */
using GameEnum;

namespace Rebirth1.Model
{
    public interface IRarity
    {
        GameEnum.Item ItemType { get; }
        ItemUseType UseType { get; }
        Rarity Rarity { get; }
        long MakoCatalystRank { get; }
    }
}
