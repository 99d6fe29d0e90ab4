/*
 * Two duel options: FinishVoice is 0 and EnableEscapeScene is 1.
 */
namespace Rebirth1.Duel {
    public enum eDuelOption {
        FinishVoice,
        EnableEscapeScene
    }
}
