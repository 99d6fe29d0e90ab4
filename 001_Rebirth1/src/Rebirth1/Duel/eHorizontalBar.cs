/*
 * Horizontal bar styles from None at 0; Max is 5, one past GrayPlate.
 */
namespace Rebirth1.Duel {
    public enum eHorizontalBar {
        None,
        GreenButton,
        BlueButton,
        RedButton,
        GrayPlate,
        Max,
    }
}
