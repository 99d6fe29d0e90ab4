/*
 * Duel sides None to Enemy, with Max fixed at 3, their count.
 */
namespace Rebirth1.Duel {
    public enum eDuelUnionType {
        None = 0,
        Player = 1,
        Enemy = 2,
        Max = 3,
    }
}
