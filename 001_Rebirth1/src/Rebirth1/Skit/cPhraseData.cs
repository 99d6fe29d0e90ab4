/*
 * Holds one serializable line of dialogue: the supporter who speaks, a face index and the phrase
 * text.
 */
using System;
using Rebirth1.GM;

namespace Rebirth1.Skit
{
    [Serializable]
    public class cPhraseData
    {
        public eSupporter character_id;

		public int face;

        public string phrase;

		public cPhraseData(){}

        public cPhraseData(eSupporter _ci, int _f,string _str)
        {
			character_id = _ci;
			face  = _f;
			phrase = _str;
        }
    }
}
