/*
 * Duel scenes with explicit values 0 to 6; Max follows LiteWin as 7.
 */
namespace Rebirth1.Duel {
    public enum eDuelScene {
        None= 0,
        MissionStart = 1,
        PlayerAttack = 2,
        EnemyAttack = 3,
        Lose = 4,
        Win = 5,
        LiteWin = 6,
        Max,
    }
}
