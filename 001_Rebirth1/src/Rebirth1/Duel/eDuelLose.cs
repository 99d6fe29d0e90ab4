/*
 * Three duel-loss outcomes, with NONE as the default zero value.
 */
namespace Rebirth1.Duel {
    public enum eDuelLose {
        NONE,
        CONTINUE,
        GAMEOVER
    }
}
