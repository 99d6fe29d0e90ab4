/*
 * Wraps one AudioSource as an iAudioPlayer for sound effects, keeping a per-clip volume that
 * changeVolume multiplies by the global cSe.volume. Pause, resume and stop first confirm the
 * source still exists in the scene and only log when it does not, while m_pause follows the
 * requested state either way.
 */
using UnityEngine;

namespace Rebirth1.Sys {
public class cSePlayer : iAudioPlayer
{
	public cSePlayer(AudioSource audio)
	{
		m_audio = audio;
		m_volume = 1.0f;
		m_obj = null;
		m_pause = false;
	}

	public void play(AudioClip clip, bool loop, float vol)
	{
		m_audio.clip = clip;
		m_audio.loop = loop;
		m_volume = vol;
		m_audio.Play();
		// Example: vol 0.5 with cSe.volume 0.8 sets the source volume to 0.4.
		changeVolume();	// 再度ボリューム調整
		m_pause = false;
	}

	/// <summary>
	/// Bypasses m_volume and cSe.volume; vol is passed straight to PlayOneShot as its scale.
	/// </summary>
	public void playOneShot(AudioClip clip, float vol)
	{
		m_audio.PlayOneShot (clip, vol);
	}

	public void changeVolume()
	{
		float vol = m_volume * cSe.volume;
		m_audio.volume = vol;
	}

	/// <summary>
	/// Compares against every AudioSource FindObjectsOfType returns, so a source destroyed with its
	/// GameObject fails; this searches the scene on every call.
	/// </summary>
	private bool AudioSourceOk() {
		if (m_audio == null) {
			return false;
		}
		
		// 有効なオブジェクトかどうか
		bool bRet = false;
		AudioSource[] sources = GameObject.FindObjectsOfType<AudioSource>();
		foreach (AudioSource sourc in sources) {
			if (m_audio == sourc) {
				bRet = true;
			}
		}
		return bRet;
	}
	
	//----------------------------
	// ユーザー公開用メソッド
	
	public void pause() {
		if (this.isPlaying) {
			if (AudioSourceOk()) {
				m_audio.Pause ();
			} else {
				Logger.info("========= cSe.pause null or not found.");
			}
			m_pause = true;
		}
	}
	public void play() {
		if (AudioSourceOk()) {
			m_audio.Play ();
		} else {
			Logger.info("========= cSe.play null or not found.");
		}
		m_pause = false;
	}
	
	public bool isPause {
		get { return m_pause; }
	}
	
	/// <summary>
	/// True while paused or playing, so a paused effect still counts as in use.
	/// </summary>
	public bool isAvail {
		get { return (isPause || isPlaying); }
	}
	
	public void Stop() {
		if (AudioSourceOk()) {
			m_audio.Stop ();
		} else {
			Logger.info("========= cSe.Stop null or not found");
		}
		m_pause = false;
	}
	
	public bool
		isPlaying{
		get {
			if(m_audio == null){
				return false;
			}
			return m_audio.isPlaying;
		}
	}
	
	public float
		pitch{
		get { return m_audio.pitch; }
		set { m_audio.pitch = value; }
	}
	
	public float
		pan{
		get { return m_audio.pan; }
		set { m_audio.pan = value; }
	}
	
	public float
		volume{
		get { return m_volume; }
		set {
			m_volume = Mathf.Clamp01(value); // 数値で音量値が来る場合があり対応のため
			changeVolume();
		}
	}
	
	//----------------------------
	// メンバー変数
	private	AudioSource		m_audio;
	private float			m_volume;
	private GameObject		m_obj;
	private bool			m_pause;
}

} // namespace Rebirth1.Sys
