/*
 * Combinable bit flags in which Begin equals MissionStart and Final sets both bits, giving 3.
 */
using System;

namespace Rebirth1.Duel {
    [Flags]
    public enum eMissionDemoFlag {
        None = 0,
        MissionStart = 1,
        MissionComplete = 2,
        Begin = MissionStart,
        Final = MissionStart | MissionComplete
    }
}
