using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1
{
	/// <summary>
	/// Scene component holding the sound clips of a scene, played by clip name through cSe.
	/// </summary>
	public class mbAudioStore : MonoBehaviour
	{
		public AudioClip[]	m_Clips	= new AudioClip[0];

		/// <summary>
		/// Null when no clip of that name is held.
		/// </summary>
		public AudioClip getAudioClip( string name )
		{
			foreach( AudioClip clip in m_Clips ) {
				if( clip != null && clip.name == name ) {
					return clip;
				}
			}
			return null;
		}

		public void playOneShot( string name )
		{
			cSe.PlayOneShot( getAudioClip( name ) );
		}

		public iAudioPlayer playSlot( string name, bool loop )
		{
			return cSe.PlaySlot( getAudioClip( name ), loop );
		}
	}
}
