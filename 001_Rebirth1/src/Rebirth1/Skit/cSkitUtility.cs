/*
 * Static skit helpers that turn a supporter into its localized display name and supply the list of
 * skit IDs.
 */
using Rebirth1.GM;
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Skit
{
    public class cSkitUtility
    {
        public cSkitUtility()
        {
        }

        public static string getCharacterName(eSupporter character)
        {
            // Values outside 0 to 6 use the name key of eSupporter.None instead.
            if ((int)character < 0 || (int)character >= 7)
            {
                character = eSupporter.None;
            }
            string languageKey = string.Format("skit_character_name_{0:00}", (int)character);
            return Localization.Get(languageKey);
        }

        public static int[] searchSkitList()
        {
            // A new array with the same two IDs is built on every call.
            int[] r = new int[] {999001, 999002};
            return r;
        }
    }
}
