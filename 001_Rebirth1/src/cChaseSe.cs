/*
 * Wraps cSe so that every sound request is dropped while m_MakeMap is unset or reports that the
 * race is closing. Each overload checks IsSeNG first, then forwards to cSe with a pitch of 1.0
 * when none is given. Suppressed PlaySlot and PlayAtObj calls return null, so callers must allow
 * for a missing player or source. m_MakeMap has to be assigned before any chase sound can play.
 */
using UnityEngine;

using Rebirth1.Sys;
// ChaseSequenceのSE再生処理の特化

public class cChaseSe {

	/// <summary>
	/// Shared map used by IsSeNG and as the parent source for detached one-shot audio.
	/// </summary>
	public static cMakeMap m_MakeMap = null;

	//this.baseObjのisBlackout立っていたら、
	private static bool IsSeNG(){
		// Without a map, every sound is suppressed.
		if( m_MakeMap == null )
			return true;
		return m_MakeMap.IsRaceStatClosing();
	}

	//blackout比較だけしてるけど、分かりやすくこれが普通の関数です
	public static void PlayOneShot(eSeId seId)
	{
		if( IsSeNG() ) return;

		cSe.PlayOneShot(seId);
	}
	public static void PlayOneShot(string seAssetPath)
	{
		if( IsSeNG() ) return;
		
		cSe.PlayOneShot(seAssetPath);
	}
	public static void PlayOneShot(AudioClip clip)
	{
		if( IsSeNG() ) return;
		
		cSe.PlayOneShot(clip);
	}
	
	public static void PlayOneShot(GameObject obj, eSeId seId)
	{
		if( IsSeNG() ) return;
		
		cSe.PlayOneShot(obj, seId);
	}
	public static void PlayOneShot(GameObject obj, string seAssetPath)
	{
		if( IsSeNG() ) return;
		
		cSe.PlayOneShot(obj, seAssetPath);
	}
	public static void	PlayOneShot(GameObject obj, AudioClip clip)
	{
		if( IsSeNG() ) return;
		
		cSe.PlayOneShot(obj, clip);
	}
	//slot処理自体はどのみち使われてないっぽいので早めにreturnしていればよし
	public static iAudioPlayer PlaySlot(eSeId seId, bool loop)
	{
		if( IsSeNG() ) return null;
		return cSe.PlaySlot(seId, loop, 1.0f);
	}
	public static iAudioPlayer PlaySlot(string seAssetPath, bool loop)
	{
		if( IsSeNG() ) return null;
		return cSe.PlaySlot(seAssetPath, loop, 1.0f);
	}
	public static iAudioPlayer PlaySlot(AudioClip clip, bool loop)
	{
		if( IsSeNG() ) return null;
		return cSe.PlaySlot(clip, loop, 1.0f);
	}
	public static iAudioPlayer PlaySlot(eSeId seId, bool loop, float pitch)
	{
		if( IsSeNG() ) return null;
		return cSe.PlaySlot(seId, loop, pitch);
	}
	public static iAudioPlayer PlaySlot(string seAssetPath, bool loop, float pitch)
	{
		if( IsSeNG() ) return null;
		return cSe.PlaySlot(seAssetPath, loop, pitch);
	}
	public static iAudioPlayer	PlaySlot(AudioClip clip, bool loop, float pitch)
	{
		if( IsSeNG() ) return null;
		return cSe.PlaySlot(clip, loop, pitch);
	}
	public static AudioSource PlayAtObj(GameObject obj, eSeId seId, bool loop)
	{
		if( IsSeNG() ) return null;
		return cSe.PlayAtObj(obj, seId, loop, 1.0f);
	}
	public static AudioSource PlayAtObj(GameObject obj, string seAssetPath, bool loop)
	{
		if( IsSeNG() ) return null;
		return cSe.PlayAtObj(obj, seAssetPath, loop, 1.0f);
	}
	public static AudioSource	PlayAtObj(GameObject obj, AudioClip clip, bool loop, bool DontAttach = false)
	{
		if( IsSeNG() ) return null;
		// A non-looping clip without DontAttach plays on a new "audio" object under the player,
		// placed at obj's position, and cChaseAutoKill removes it after the clip length plus 0.2
		// s. For example, a 1.5 s clip gives 1.7 s. m_MakeMap is known to be non-null here because
		// IsSeNG passed.
		if( false == loop && false == DontAttach ){
			//ワンショットだと再生しない事象が発生していたので
			//プレイヤと同時に消えないように別オブジェクト化
			GameObject audioObj = new GameObject();
			audioObj.name = "audio";
			audioObj.transform.parent = m_MakeMap.GetPlayer().transform;
			audioObj.transform.position = obj.transform.position;
			audioObj.transform.localRotation = Quaternion.identity;

			cChaseAutoKill auKill = audioObj.AddComponent<cChaseAutoKill>();
			if( auKill != null ){
				auKill.m_KillTime = clip.length + 0.2f;
			}
			return cSe.PlayAtObj(audioObj, clip, loop, 1.0f);
		}
		else{
			return cSe.PlayAtObj(obj, clip, loop, 1.0f);
		}
	}

	public static void PlayAudio(GameObject obj, float pitch = 1.0f, bool forcePlay = false){

		// forcePlay skips the closing check. The object's own AudioSource supplies the clip and
		// loop setting, and nothing plays when it has none.
		if( false == forcePlay && IsSeNG() )
			return;

		AudioSource audio = obj.GetComponent<AudioSource>();
		if( audio != null ){
			cSe.PlayAtObj(obj, audio.clip, audio.loop, pitch);
		}		
	}


	public static AudioSource	PlayAtObj(GameObject obj, eSeId seId, bool loop, float pitch)
	{
		if( IsSeNG() ) return null;
		return cSe.PlayAtObj(obj, seId, loop, pitch);
	}
	public static AudioSource	PlayAtObj(GameObject obj, string seAssetPath, bool loop, float pitch)
	{
		if( IsSeNG() ) return null;
		return cSe.PlayAtObj(obj, seAssetPath, loop, pitch);
	}
	public static AudioSource	PlayAtObj(GameObject obj, AudioClip clip, bool loop, float pitch)
	{
		if( IsSeNG() ) return null;
		return cSe.PlayAtObj(obj, clip, loop, pitch);
	}
}
