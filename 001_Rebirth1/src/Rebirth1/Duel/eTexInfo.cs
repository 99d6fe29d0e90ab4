/*
 * Texture info keys from None at 0 through ItemIcon002 at 12, so Max is 13 and counts every entry
 * before it.
 */
namespace Rebirth1.Duel {
    public enum eTexInfo
    {
        None,
        MateriaTop,
        NewNumber,
        Window00,
        YesNoButton,
        MateriaFilter,
        MateriaSort,
        MateriaBox,
        CustomTitle,
        CustomButton,
        CustomDetail,
        CrystalShop,
        ItemIcon002,
        Max
    }
}
