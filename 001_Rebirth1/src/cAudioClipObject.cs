/*
 * Unity asset type that stores an array of audio clips.
 */
using UnityEngine;

public class cAudioClipObject : ScriptableObject {

	public AudioClip[] m_clip;
	
}
