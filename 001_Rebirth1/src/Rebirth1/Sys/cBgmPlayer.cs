/*
 * Plays one BGM track on two AudioSources. The first plays clip0, looping it when there is no
 * clip1; otherwise it plays clip0 once as an intro while the second source is scheduled to loop
 * clip1 from just before the intro ends. A small state machine, advanced by update from
 * cBgm.Update with unscaled time, handles start delays, fades and ducking. changeVolume applies
 * the result as cBgm.volume times the player's own level. Stopping releases the clips and queues
 * bundle tracks for cBgm's unload.
 */
using System;
using UnityEngine;

namespace Rebirth1.Sys {
// 内部用、BGMプレーヤー
public class cBgmPlayer {
	AudioSource m_audio0;
	AudioSource m_audio1;
	cBgmSpec m_spec;			// この再生機が再生しているスペック
	AudioClip m_clip0;			// ここで再生してるクリップ
	AudioClip m_clip1;			// ここで再生してるクリップ
	eStat	  m_stat;
	float m_nowVolume;			// 現在の音量
	float m_distVolume;			// 目的の音量
	float m_speedVolume;		// 変更中の速度
	float m_delay;				// ディレイ
	float m_loopDelay;			// ループの隙間

	enum eStat {
		NONE,
		PLAY_DELAY,
		PLAY_FADEIN,
		PLAY,
		STOP_FADEOUT,
		DUCKING_FADE,
		DUCKING,
	};

	public cBgmPlayer(AudioSource audio0, AudioSource audio1) {
		m_audio0  = audio0;
		m_audio1  = audio1;
		m_spec  = null;
		m_clip0  = null;
		m_clip1  = null;
		m_nowVolume = 0.0f;
	}

	// 再生開始
	public void delayPlay(cBgmSpec spec, float delay) {
		
		// 同じBGMが鳴っていたら、フェードインアウトして終了
		if( m_spec == spec) {
			// If the same track is already sounding, it is not restarted, only faded back up to
			// full over 0.5 s. In NONE or PLAY_DELAY it falls through and starts again.
			switch(m_stat) {
			case eStat.PLAY_DELAY:
			case eStat.NONE:
				break;
			case eStat.PLAY_FADEIN:
			case eStat.PLAY:
			case eStat.STOP_FADEOUT:
			case eStat.DUCKING_FADE:
			case eStat.DUCKING:
				playFade(0.5f);
				return;
			}
		} else {
			// _stop clears m_spec, so the new spec must be assigned after it.
			_stop();
			m_spec = spec;
		}

		// With a delay, update starts playback once m_delay drops below zero.
		if( delay > 0 ) {
			m_delay = delay;
            m_stat = eStat.PLAY_DELAY;
		} else {
			playNow();
			_play();
		}
	}
	
	// 別のBGMが鳴っていたら、フェードインして再生開始
	public void fadeinPlay(cBgmSpec spec, float fadein) {
		// 同じBGMが鳴っていたら、フェードインアウトして終了
		if( m_spec == spec) {
			switch(m_stat) {
			case eStat.PLAY_DELAY:
			case eStat.NONE:
				break;
			case eStat.PLAY_FADEIN:
			case eStat.PLAY:
			case eStat.STOP_FADEOUT:
			case eStat.DUCKING_FADE:
			case eStat.DUCKING:
				playFade(fadein);
				return;
			}
		} else {
			_stop();
			m_spec = spec;
		}

		// Playback starts at once while the level rises from its current value; for a new spec
		// _stop has set that value to 0.
		playFade(fadein);
		_play();
	}

	// 実際に再生
	void _play() {
		bool isAssetBundle = (spec.abName!=null);

		// クリップを取得
		m_clip0 = cBgm.getClip( spec.clip0, isAssetBundle);
		if( spec.clip1 != null) {
			m_clip1 = cBgm.getClip( spec.clip1, isAssetBundle);
		}

        if (m_clip0 != null) {
		    if( m_clip1 != null) {
			    m_audio1.clip = m_clip1;
			    m_audio1.loop = true;
				// タイトル特別処理
				float start = m_clip0.length - 0.1f;
				// clip1 starts 0.1 s before clip0 ends, and title tracks start it TITLE_W seconds
				// earlier still. Example: a 20 s intro starts the loop at 19.9 s, or at 18.9 s for
				// a title with TITLE_W 1.
				if( spec.clip0.IndexOf("bgm_title")>=0 ) {
					start -= cBgm.TITLE_W;
				}
			    m_audio1.PlayDelayed( start );
				// Three frames at the target rate, capped at 0.2 s, so 30 fps gives 0.1 s. While
				// this stays above zero, changeVolume keeps the second source silent.
				float frame = 3.0f * (1.0f / Application.targetFrameRate);
				m_loopDelay = Mathf.Min( 0.2f, frame);

			    m_audio0.clip= m_clip0;
			    m_audio0.loop = false;
			    m_audio0.Play();
		    } else {
				m_audio0.clip = m_clip0;
			    m_audio0.loop = true;
			    m_audio0.Play();
				m_audio1.Stop();
		    }
        }
	}

	// フェード再生
	void playFade(float fadein) {
		if(fadein>0) {
			fadeStart(0.0f, 1.0f, fadein);
			m_stat = eStat.PLAY_FADEIN;
		} else {
			playNow();
		}
	}
	void playNow() {
		m_nowVolume = 1.0f;
		m_stat = eStat.PLAY;
		m_loopDelay = 1;		// こっちの再生は終了させる
		changeVolume();
	}

	// 停止
	public void stop() {
		if(spec!=null) {
			// Uses the spec's own fout; with no spec, nothing happens.
			stop( spec.fout );
		}
	}
	public void stop(float fadeout) {
		if(fadeout>0) {
			fadeStart(1.0f, 0.0f, fadeout);
			m_stat = eStat.STOP_FADEOUT;
		} else {
			_stop();
		}
	}
	// 強制停止
	void _stop() {
		m_audio0.Stop();
		m_audio1.Stop();
		if(m_spec!=null) {
			if( m_spec.abName!=null ) {
				// AssetBundleから読み込んでいた場合、ABの破棄へ
				cBgm.AddUnload(m_spec.abName);
			} else {
				// リソースから読んでいたら、開放
				Resources.UnloadAsset( m_clip0 );
				Resources.UnloadAsset( m_clip1 );
			}
	    }
		m_clip0 = null;
		m_clip1 = null;
		m_audio0.clip = null;
		m_audio1.clip = null;

		m_nowVolume = 0;
		m_stat = eStat.NONE;
		m_spec = null;
	}

	// 一発で音量を下げる
	public void ducking(float volume, float span) {
		// Fades from the current level, so ducking can start in the middle of another fade.
		fadeStart(m_nowVolume, volume, span);
		m_stat = eStat.DUCKING_FADE;
	}

	public void update() {
		switch(m_stat) {
		case eStat.PLAY_FADEIN:
		case eStat.STOP_FADEOUT:
		case eStat.DUCKING_FADE:
			{
				float step = Time.unscaledDeltaTime * m_speedVolume;
				// Unscaled time keeps fades running when Time.timeScale is 0. MoveTowards lands
				// exactly on the target, so the equality test below ends the fade: 0 stops the
				// track, 1 returns to PLAY, and anything else holds as DUCKING.
				m_nowVolume = Mathf.MoveTowards(m_nowVolume, m_distVolume, step );
				changeVolume();
				if(m_nowVolume == m_distVolume) {
			        if(m_nowVolume==0) {
						_stop();
					} else if (m_nowVolume==1.0f) {
				        m_stat = eStat.PLAY;
					} else {
				        m_stat = eStat.DUCKING;
					}
				}
			}
			break;
		case eStat.NONE:
		case eStat.DUCKING:
			break;
		case eStat.PLAY_DELAY:
			{
				m_delay -= Time.unscaledDeltaTime;
				if( m_delay < 0 ){
					playNow();
					_play();
				}
			}
			break;
		case eStat.PLAY:
			// m_loopDelay is counted down only in PLAY; once it reaches zero, changeVolume unmutes
			// the second source.
			if( m_loopDelay > 0) {
				m_loopDelay -= Time.unscaledDeltaTime;
				if(m_loopDelay <= 0) {
					changeVolume();
				}
			}
			break;
		}
	}

	// 最終的な音量取得
	float getRealVolume() {
		// Example: master 0.8 and level 0.5 give 0.4.
		return cBgm.volume * m_nowVolume;
	}

	/// <summary>
	/// Sets only the target and rate; m_nowVolume moves from its current value. Example: 0 to 1
	/// over 0.5 s gives 2 per second, while a zero span gives 1000 per second, which reaches the
	/// target in any frame of at least 1 ms.
	/// </summary>
	void fadeStart(float startVolume, float distVolume, float span_sec) {
		m_distVolume = distVolume;
		if(span_sec>0) {
			m_speedVolume = Mathf.Abs( m_distVolume - startVolume) / span_sec;
		} else {
			m_speedVolume = 1000;
		}
	}

	// 実際に音量を変更する
	public void changeVolume() {
		float volume = getRealVolume();
		m_audio0.volume = volume;
		m_audio1.volume = (m_loopDelay>0) ? 0.0f : volume;
	}

	// 再生中か
	public bool isPlaying {
		get {
			return m_audio0.isPlaying || m_audio1.isPlaying;
	    }
	}
	// 再生中、または再生待ちか
	public bool isAvail {
		get {
			// cBgm.Unload uses this to keep a bundle whose track is still waiting to start.
			return isPlaying || m_stat == eStat.PLAY_DELAY;
		}
	}
	// 再生中のスペック
	public cBgmSpec spec {
		get { return m_spec; }
	}

	// デバッグ用文字列
	public override string ToString() {
		// Shows the first non-empty of abName, clip0 and clip1.
		if(m_spec != null) {
			if( m_spec.abName  != null && m_spec.abName.Length >0) {
				return m_spec.abName;
			} else if (m_spec.clip0 != null && m_spec.clip0.Length >0){
				return m_spec.clip0;
			} else if (m_spec.clip1 != null && m_spec.clip1.Length>0) {
				return m_spec.clip1;
			}
		}
		return "nullSpec";
	}
};
}
