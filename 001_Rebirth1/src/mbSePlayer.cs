/*
 * Wraps the object's AudioSource as a sound player. Awake adds a source if one is missing and
 * resets it to neutral settings that don't play on awake. Play sets the clip, looping, pitch and
 * volume before starting it.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbSePlayer : MonoBehaviour, iAudioPlayer
{
	void Awake()
	{
		if( audio == null ) gameObject.AddComponent<AudioSource>();
		if( audio != null )
		{
			audio.pitch		= 1;
			audio.volume	= 1;
			audio.pan		= 0f;
			audio.playOnAwake			= false;
			audio.ignoreListenerPause	= false;
			audio.ignoreListenerVolume	= false;
		}
	}
	
	public bool isPlaying{ get{ return audio.isPlaying; } }
	
	public void Play( AudioClip clip,bool loop,float pitch,float volume )
	{
		audio.clip		= clip;
		audio.loop		= loop;
		audio.pitch		= pitch;
		audio.volume	= volume;
		audio.Play();
	}
	
	public void Stop()
	{
		audio.Stop();
	}
	
	public void DestroyObj()
	{
		GameObject.Destroy( this.gameObject );
	}
	
	public float pitch
	{
		get{ return audio.pitch; }
		set{ audio.pitch = value; }
	}

	public float volume
	{
		get{ return audio.volume; }
		set{ audio.volume = value; }
	}
}
