/*
 * The __dummy__ entries hold positions, so NormalNumber is 1, EffectiveNumber 2 and GuardQte 6.
 */
namespace Rebirth1.Duel {
    public enum eDuelText {
        __dummy__00,
        NormalNumber,
        EffectiveNumber,
        __dummy__01,
        __dummy__02,
        __dummy__03,
        GuardQte,
    }
}
