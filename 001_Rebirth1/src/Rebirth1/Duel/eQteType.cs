/*
 * Qte kinds: None at 0, then the two EasyTap variants at 1 and 2.
 */
namespace Rebirth1.Duel {
    public enum eQteType {
        None,
        PlayerAttack_EasyTap,
        PlayerGuard_EasyTap,
    }
}
