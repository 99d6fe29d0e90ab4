/*
 * Mutes and restores the AudioSources under a root object while a pause is active. PauseSeAll
 * finds every game object under the root whose AudioSource is playing or looping and adds one of
 * these components to it. Start records each source's volume and silences the playing or looping
 * ones. Update re-records the volumes whenever cSe.volume changes. ResumeSeAll destroys every such
 * component, and each one's OnDestroy writes the saved volumes back. The static m_Paused flag
 * stops a second pause or resume from running before its opposite call.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.Sys;

public class mbChaseAudioPause : MonoBehaviour
{
	public float[] m_volume;
	
	void Start()
	{
		// PauseSeAll calls Start right after AddComponent, and Unity calls it again later; this
		// check keeps the second call from overwriting the saved volumes with the muted zeros.
		if(m_volume != null){	return;	}
		
		//個別の音の音量を保存、再生中ならミュート
		AudioSource[] sourcesArray = gameObject.GetComponents<AudioSource>();
		if(sourcesArray.Length>0){
			m_volume = new float[sourcesArray.Length];
			for(int i=0;i<sourcesArray.Length;i++){
				m_volume[i] = sourcesArray[i].audio.volume;
				if(sourcesArray[i].isPlaying || sourcesArray[i].loop){
					sourcesArray[i].audio.volume = 0;
				}
			}
		}
		
		seVol = cSe.volume;
	}
	
	/// <summary>
	/// Static and shared by every instance, so pause and resume alternate globally rather than per
	/// root.
	/// </summary>
	static bool m_Paused = false;
	float seVol;
	void Update()
	{
		// Works only when the global SE volume has moved by at least 0.01 since the last value
		// seen here.
		if(Mathf.Abs(seVol-cSe.volume)<0.01f){	return;	}
		
		seVol = cSe.volume;
		if(m_volume == null){
			Start();
			return;
		}
		AudioSource[] sourcesArray = gameObject.GetComponents<AudioSource>();
		if(sourcesArray.Length>0){
			for(int i=0;i<sourcesArray.Length;i++){
				m_volume[i] = sourcesArray[i].audio.volume;
			}
		}
	}

	//破棄時に個別に音で記憶した音量を復帰
	void OnDestroy()
	{
		AudioSource[] sourcesArray = gameObject.GetComponentsInChildren<AudioSource>();
		if(m_volume!=null && sourcesArray.Length>0){
			// Restores by index up to the shorter list; with 3 saved volumes and 2 sources found,
			// only the first 2 are written back.
			int loopMax = m_volume.Length;
			if(loopMax > sourcesArray.Length){
				loopMax = sourcesArray.Length;
			}
			for(int i=0;i<loopMax;i++){
				sourcesArray[i].audio.volume = m_volume[i];
			}
		}
	}

	//全て再生可能にする。	無音再生中のものが残っているので破棄する
	public static void ResumeSeAll(GameObject rootObj)
	{
		if(!m_Paused){	return;	}
		
		mbChaseAudioPause[] sourceSeArray = rootObj.GetComponentsInChildren<mbChaseAudioPause>();
		foreach(mbChaseAudioPause sourceSe in sourceSeArray){
			// Destroying the component runs its OnDestroy, which restores that object's saved
			// volumes.
			UnityEngine.Object.Destroy(sourceSe);
		}
		
		m_Paused = false;
	}

	//1つでも無音再生中のオーディオがあったら、全て再生、無音の箇所ごとにポーズスクリプトを追加する
	public static void PauseSeAll(GameObject rootObj)
	{
		if(m_Paused){	return;	}
		
		AudioSource[] sourcesArray = rootObj.GetComponentsInChildren<AudioSource>();
		if(sourcesArray.Length>0){
			//まずSE停止を解除
			ArrayList arrayList = new ArrayList();
			
			foreach(AudioSource s in sourcesArray){
				if(s.isPlaying || s.loop){	//1つでも再生可能
					GameObject o = s.gameObject;
					// An object with several playing sources is listed once, so it gets one
					// component, and that component's GetComponents call covers all of its
					// sources.
					if(!arrayList.Contains(o)){
						arrayList.Add(o);
					}
				}
			}
			
			//すでに再生中だった物にポーズスクリプトを追加する
			for(int i=0;i<arrayList.Count;i++){
				GameObject o = arrayList[i] as GameObject;
				mbChaseAudioPause p = o.AddComponent<mbChaseAudioPause>();
				p.Start();
			}
		}
		
		m_Paused = true;
	}
}
