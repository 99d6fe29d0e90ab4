/*
 * Element kinds numbered from None at 0 through Arrow at 12, so Max is 13.
 */
namespace Rebirth1.Duel {
    public enum eElement
    {
        None,
        Fire,
        Thunder,
        Freeze,
        Water,
        Air,
        Earth,
        Gravity,
        Poison,
        Holy,
        Edge,
        Punch,
        Arrow,
        Max,
    }
}
