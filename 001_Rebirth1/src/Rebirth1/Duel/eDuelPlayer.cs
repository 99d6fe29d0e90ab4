/*
 * Player identifiers numbered implicitly from None at 0, with sixteen p entries at 1 to 16; Max
 * lands at 17, one past the last.
 */
namespace Rebirth1.Duel {
    public enum eDuelPlayer {
        None,
        p001001,
        p001002,
        p001003,
        p001004,
        p001005,
        p001006,
        p001007,
        p002001,
        p003001,
        p004001,
        p005001,
        p006001,
        p007001,
        p008001,
        p009001,
        p010001,
        Max,
    }
}
