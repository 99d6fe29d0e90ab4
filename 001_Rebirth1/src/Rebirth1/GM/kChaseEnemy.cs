/*
 * Gives readable names to eChaseEnemy values as compile-time constants, so callers can write a
 * name such as kChaseEnemy.Bomb instead of the coded enum member.
 */
using System.Runtime.CompilerServices;
using GameEnum;

namespace Rebirth1.GM
{
    /// <summary>
    /// Each name is a const alias, so it is substituted at compile time and compares equal to its
    /// eChaseEnemy member; no two names share a value. Names whose enum members share the first
    /// three-digit block are listed together, except the last two, which come after the z010 block.
    /// </summary>
    public class kChaseEnemy
    {
        public const eChaseEnemy RedSaucer= eChaseEnemy.z001001;
        public const eChaseEnemy BeeSaucer= eChaseEnemy.z001002;
        public const eChaseEnemy MetalSaucer= eChaseEnemy.z001003;
        public const eChaseEnemy HeliGunner= eChaseEnemy.z002001;
        public const eChaseEnemy SkyGunner= eChaseEnemy.z002002;
        public const eChaseEnemy SkyArmor= eChaseEnemy.z002003;
        public const eChaseEnemy GuardHound= eChaseEnemy.z003001;
        public const eChaseEnemy BloodTaste= eChaseEnemy.z003002;
        public const eChaseEnemy A_Hound= eChaseEnemy.z003003;
        public const eChaseEnemy DarkNation= eChaseEnemy.z003004;
        public const eChaseEnemy Ahriman= eChaseEnemy.z004001;
        public const eChaseEnemy BatEye= eChaseEnemy.z004002;
        public const eChaseEnemy A_Ahriman= eChaseEnemy.z004003;
        public const eChaseEnemy Bomb= eChaseEnemy.z005001;
        public const eChaseEnemy RemedyBomb= eChaseEnemy.z005002;
        public const eChaseEnemy GrayBomb= eChaseEnemy.z005003;
        public const eChaseEnemy MothSlasher= eChaseEnemy.z006001;
        public const eChaseEnemy CrazySaw= eChaseEnemy.z006002;
        public const eChaseEnemy HellSlasher= eChaseEnemy.z006003;
        public const eChaseEnemy Kactuar= eChaseEnemy.z007001;
        public const eChaseEnemy Kactaar= eChaseEnemy.z007002;
        public const eChaseEnemy DorkyFace= eChaseEnemy.z008001;
        public const eChaseEnemy Nightmare= eChaseEnemy.z008002;
        public const eChaseEnemy Sentry= eChaseEnemy.z009001;
        public const eChaseEnemy Corporal= eChaseEnemy.z009002;
        public const eChaseEnemy Private= eChaseEnemy.z010001;
        public const eChaseEnemy Sergeant= eChaseEnemy.z010002;
        /// <summary>
        /// These two use z005 members but are listed last; their position in the class has no
        /// effect on their values.
        /// </summary>
        public const eChaseEnemy ElectricVolcano= eChaseEnemy.z005006;
        public const eChaseEnemy AirVolcano= eChaseEnemy.z005004;
    }
}
