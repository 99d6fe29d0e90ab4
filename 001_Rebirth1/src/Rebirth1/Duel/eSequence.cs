/*
 * Sequence steps numbered in declared order from 0, so None is last at 6 rather than 0.
 */
namespace Rebirth1.Duel {
    public enum eSequence
    {
        Initialize,
        Battle,
        Result,
        Finalize,
        MissionStart,
        Victory,
        None,
    }
}
