/*
 * Keeps an inspector-set list of typed string options for an object. getValue returns the Value of
 * the first entry with a matching Type, or null when there are no entries or no match.
 * getFinishVoice passes the FinishVoice value to the mbAudioStore on the same object.
 */
using System;
using UnityEngine;
using Rebirth1.Common;

namespace Rebirth1.Duel
{
	[Serializable]
	public class cDuelOptionData
	{
		public eDuelOption          Type;
		public string               Value;
	}

	public class mbDuelOptionData : MonoBehaviour
	{
		public cDuelOptionData[]    m_Datas;

		public string getValue( eDuelOption type )
		{
			if( m_Datas == null ){
				return null;
			}
			if( m_Datas.Length < 1 ){
				return null;
			}
			// Null entries are skipped. If a Type is listed more than once, the earliest entry
			// wins.
			foreach( cDuelOptionData a in m_Datas ){
				if( a == null ){
					continue;
				}
				if( a.Type == type ){
					return a.Value;
				}
			}
			return null;
		}
		
		public AudioClip getFinishVoice()
		{
			string value = this.getValue( eDuelOption.FinishVoice );
			if( value == null ){
				return null;
			}
			// The result is null when the option is absent or no mbAudioStore is attached.
			mbAudioStore store = this.GetComponent<mbAudioStore>();
			if( store == null ){
				return null;
			}
			return store.getAudioClip( value );
		}
	}
}
