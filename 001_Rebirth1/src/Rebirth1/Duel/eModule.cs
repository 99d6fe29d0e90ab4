/*
 * Module kinds with explicit values 0 to 3; Max follows Menu as 4.
 */
namespace Rebirth1.Duel {
    public enum eModule {
        Always = 0,
        Duel = 1,
        Chase = 2,
        Menu = 3,
        Max,
    }
}
