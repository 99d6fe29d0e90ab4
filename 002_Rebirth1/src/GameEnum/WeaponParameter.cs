/*
 * Weapon parameter enum with a single member, Attack, at zero.
 */
namespace GameEnum {
    public enum WeaponParameter {
        Attack,
    }
}
