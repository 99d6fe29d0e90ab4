/*
 * Plain data for one shop offer: crystal count, price, bonus caption, bonus frame and icon.
 */
namespace Rebirth1.Shop
{
    public class cShopItem
    {
        public int Number;
        public int Value;
        /// <summary>
        /// May be null; cCrystalShopWindow reads it only when BonusFrame is not None.
        /// </summary>
        public string BonusText;
        public Rebirth1.Duel.eTexScrap BonusFrame;
        public Rebirth1.Duel.eTexScrap Icon;

        public cShopItem(Rebirth1.Duel.eTexScrap icon, int number, int value, string bonus_text, Rebirth1.Duel.eTexScrap bonus_frame)
        {
            Icon = icon;
            Number = number;
            Value = value;
            BonusText = bonus_text;
            BonusFrame = bonus_frame;
        }
    }
}
