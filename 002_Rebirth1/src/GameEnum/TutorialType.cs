/*
 * Two tutorial kinds: Custom is zero and MissionSelect is one.
 */
namespace GameEnum {
    public enum TutorialType {
        Custom = 0,
        MissionSelect
    }
}
