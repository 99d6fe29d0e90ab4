/*
 * Builds a skit's phrases from localized text by probing message keys, recording the speaking
 * supporter for each phrase. characters and single_datas are filled together, so index i of each
 * refers to the same phrase. getCharacterIndex searches that speaker list, and loadCharacter
 * queues an icon for each entry.
 */
using System.Collections.Generic;
using Rebirth1.GM;
using Rebirth1.Map;
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Skit
{
    [System.Serializable]
    public class cSkitData
    {
        public eMap map_id;
        public eSupporter[] characters;
        public cPhraseData[] single_datas;
        /// <summary>
        /// Phrase n is found by trying characters 0 to 6 in order and keeping the first whose key
        /// resolves. The loop ends at the first phrase number no character has. For skit 999001,
        /// character 2, phrase 1 the key is skit_message_999001_02_001.
        /// </summary>
        public cSkitData(int skit_id, eMap mid)
        {
            map_id = mid;
            List<eSupporter> supporterList = new List<eSupporter>();
            List<cPhraseData> phraseList = new List<cPhraseData>();
            bool bContinue = true;
            int phraseNumber = 1;
            while (bContinue)
            {
                bContinue = false;
                for (int characterNumber = 0; characterNumber < 7; ++characterNumber)
                {
                    string messageKey = string.Format("skit_message_{0:000000}_{1:00}_{2:000}", skit_id, characterNumber, phraseNumber);
                    string message = Localization.Get(messageKey);
                    // A lookup that returns the key itself counts as missing text.
                    if (messageKey == message) { continue; }
                    // Entries are added one per phrase, so a supporter with several phrases
                    // appears several times.
                    supporterList.Add((eSupporter)characterNumber);
                    phraseList.Add(new cPhraseData((eSupporter)characterNumber, 0, message));
                    bContinue = true;
                    ++phraseNumber;
                    break;
                }
            }
            characters = supporterList.ToArray();
            single_datas = phraseList.ToArray();
        }

        public int getCharacterIndex(Rebirth1.GM.eSupporter id)
        {
            // Returns the first matching position, or -1 when the supporter never speaks.
            for (int index = 0; index < characters.Length; ++index)
            {
                if (characters[index] == id)
                    return index;
            }
            return -1;
        }

        public void loadCharacter()
        {
            if (characters == null) { return; }
            for (int loop = 0; loop < characters.Length; ++loop)
            {
                // A repeated supporter is registered once per occurrence.
                Rebirth1.Sys.cIconManager.RegistLoad(eIcon.SUPPORTERb, (int)characters[loop]);
            }
        }
    }
}
