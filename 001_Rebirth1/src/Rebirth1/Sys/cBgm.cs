/*
 * Plays background music through two cBgmPlayer objects, alternating between them so one can fade
 * out while the other starts. Init must run first: it adds four AudioSources, pairs them, applies
 * the saved volume and reads the track list from a cBgmSpecObject. When a track lives in an asset
 * bundle that isn't registered yet, Play only requests the load and remembers the track. Update,
 * called every frame, drives both players and starts the remembered track once its bundle is
 * registered. Bundles no longer wanted are collected by AddUnload and released by Unload, except
 * those a player still holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1_Debug;

namespace Rebirth1.Sys {
public class cBgm {
	const float DUCKING_VOLUME = 0.5f;		// Duckingした（下げた)時のボリューム
	const float DUCKING_SPAN   = 0.3f;		// Duckingを掛ける時間

	const float FADEIN_SPAN	= 0.5f;			// 再生開始をフェードイン
	const float FADEOUT_SPAN	= 0.5f;			// フェードアウトして停止

	const int PLAYER_SIZE = 2;

	static cBgmPlayer[] s_player;
	static float s_volume;					// ボリューム
	static int   s_playerIndex;				// 再生中のプレーヤーIndex

	static List<string> s_load;				// Load途中のスペック
	static List<string> s_unload;			// 破棄すべきスペック
	static List<string> s_tmp;				// 一時リスト

	static cBgmSpec s_specToPlay;			// 再生したいBGM.これがnullでなかったら何かLoading中
	static float s_spanToPlay;				// ↑その再生スパン
	static bool s_crossFade;				// ↑クロスフェードのオン・オフ

    static cBgmSpec[] s_bgmSpec;			// BGM一覧

	public static float TITLE_W = 1.0f;		// ゲーム開始でのハッキリ音からの開始タイマー
	static string RES_LOCATION1 = "Sound/Bgm/";
	static string RES_LOCATION2 = "Assets/ABResources/Sound/Bgm/";
	// 初期化
	public static void Init(GameObject obj) {
		// A negative value is Unity's platform default; cBgmPlayer divides by targetFrameRate to
		// size its loop delay, so a positive rate is forced here.
		if( Application.targetFrameRate<0 ) {
			Application.targetFrameRate = 30;
		}

		GameObject.DontDestroyOnLoad(obj);
		// Each player gets two sources: 0/1 and 2/3.
		AudioSource[] audioSources = AddAudioSource(obj, PLAYER_SIZE * 2);

		s_player = new cBgmPlayer[PLAYER_SIZE];
		s_player[0] = new cBgmPlayer(audioSources[0], audioSources[1]);
		s_player[1] = new cBgmPlayer(audioSources[2], audioSources[3]);
		s_playerIndex = 0;

		// Runs after s_player exists, so the volume setter also pushes the value to both players.
		setVolumePercent( GameSetting.BgmVolume );

		s_load   = new List<string>();
		s_unload = new List<string>();
		s_tmp    = new List<string>();
		s_specToPlay = null;

		// リソースから設定取得
		var setting = Resources.Load<cBgmSpecObject>("Param/BgmSpecObject");
		cDebug.Assert( setting != null, "no BgmSpecObject" );
		RES_LOCATION1 = getDir(setting.m_resourceDir1);
		RES_LOCATION2 = getDir(setting.m_resourceDir2);
		s_bgmSpec = setting.m_spec;
		
		// ABnameが空だったらnullへ
		foreach(var spec in s_bgmSpec) {
			// Empty names become null because isAssetBundle, cBgmPlayer._play and Unload all test
			// abName against null to tell bundle tracks from Resources tracks.
			if( string.IsNullOrEmpty(spec.abName) ) {
				spec.abName = null;
			}
		}
	}
	
	// 末尾の/をチェック
	static string getDir(string dir) {
		// Example: "Sound/Bgm" becomes "Sound/Bgm/", so getClip can append the clip name directly.
		if(dir.EndsWith("/")==false) {
			dir += "/";
		}
		return dir;
	}

	// 再生開始
    public static void Play(eBgmId bgmId) {
		Play(bgmId, FADEIN_SPAN, false);
	}
	public static void Play(eBgmId bgmId, float span, bool crossFade ) {
		var spec = getSpec(bgmId);
		if(spec==null) {
			return;
		}

		string ab = spec.abName;

		// AssetBundleのロードリクエスト
		bool isLoading = false;
		// AssetBundleから読み込む場合
		if( cDebugSetting.assetBundleFrom != eAssetBundleFrom.INCLUSION) {
			if(spec.isAssetBundle) {
				// Only an unregistered bundle is deferred: the load is requested, the bundle is
				// tracked once in s_load, and the track is remembered. A later Play overwrites the
				// remembered track, so only the most recent request starts.
				if( cResources.IsRegistAssetBundle(ab)==false ) {
					cResources.RegistAssetBundleLoad( ab );
					if( s_load.Contains(ab)==false ) {
						s_load.Add(ab);
					}
					s_specToPlay = spec;
					s_spanToPlay = span;
					s_crossFade  = crossFade;
					isLoading = true;
				}
			}
		}

		// Playing now also clears any earlier deferred track, so its bundle, once loaded, is
		// queued for unload in Update instead of starting.
		if(isLoading==false) {
			s_specToPlay = null;
			_play(spec, span, crossFade );
		}
	}

	public static void Preload(eBgmId bgmId) {
		var ab = getAssetBundleName(bgmId);
		if(ab!=null) {
			// Preload only registers the load; it doesn't add to s_load, so Update neither plays
			// nor unloads that bundle.
			if( cDebugSetting.assetBundleFrom != eAssetBundleFrom.INCLUSION) {
				if( cResources.IsRegistAssetBundle(ab)==false ) {
					cResources.RegistAssetBundleLoad(ab);
				}
			}
		}
	}
	public static bool IsPreloaded(eBgmId bgmId) {
		var ab = getAssetBundleName(bgmId);
		if(ab!=null) {
			if( cDebugSetting.assetBundleFrom != eAssetBundleFrom.INCLUSION) {
				return cResources.IsRegistAssetBundle(ab);
			}
		}
		// Tracks without a bundle, or any track in INCLUSION mode, count as ready.
		return true;
	}

	// 実際の再生処理
	static void _play(cBgmSpec spec, float span, bool crossFade ) {
		// Normally switches to the other player. For example, if player 0 holds A and Play(B)
		// runs, B goes to player 1 and player 0 stops. If either player already holds the spec,
		// that player is kept, and its same-track handling fades it back up instead of restarting.
		s_playerIndex = revPlayerIndex();

		// すでに鳴ってるスペックだったら、Indexを維持
		if(s_player[0].spec == spec) {
			s_playerIndex = 0;
		}
		if(s_player[1].spec == spec) {
			s_playerIndex = 1;
		}
		// 次に鳴らすプレーヤーと、その対になるプレーヤー
		cBgmPlayer nextPlayer = s_player[s_playerIndex];
		cBgmPlayer otherPlayer= s_player[revPlayerIndex()];

		// Cross-fade fades both players at once over span. Otherwise a playing track fades out
		// over span while the new one waits span seconds; a silent one gets stop(), which uses its
		// spec's fout, and the new track starts without delay.
		if(crossFade) {
			otherPlayer.stop(span); 
			nextPlayer.fadeinPlay(spec, span);
		} else {
			if(otherPlayer.isPlaying) {
				// なっていたら、フェードアウトして、次の音を再生
				otherPlayer.stop(span); 
				nextPlayer.delayPlay(spec, span);
			} else {
				// 鳴っていなかったら、即再生
				otherPlayer.stop(); 
				nextPlayer.delayPlay(spec, 0);
			}
		}
	}
	// プレーヤーIndexを逆にする
	static int revPlayerIndex() {
		int ret;
		if(s_playerIndex==0) {
			ret=1;
		} else {
			ret=0;
		}
		return ret;
	}

	// 速やかに音量を変更する
	public static void Ducking(float volume, float fade_span) {
		// Only the current player is ducked, and only while it is producing sound.
		cBgmPlayer player = s_player[s_playerIndex];
		if(player.isPlaying) {
			player.ducking(volume, fade_span);
		}
	}
	// 速やかに音量を下げる
	public static void DuckingIn() {
		Ducking(DUCKING_VOLUME, DUCKING_SPAN);
	}
	// 速やかに音量をデフォルトにする
	public static void DuckingOut() {
		Ducking(1.0f, DUCKING_SPAN);
	}

	// 停止
	public static void Stop() {
		if(s_player==null) return;
		cBgmPlayer player = s_player[s_playerIndex];
		player.stop();
	}
	// 指定した時間かけて停止
	public static void Stop(float fade_span) {
		cBgmPlayer player = s_player[s_playerIndex];
		player.stop(fade_span);
	}

	// 何かしらなっているか？
	public static bool isPlaying {
		get {
			cBgmPlayer player = s_player[s_playerIndex];
			return player.isPlaying; 
		}
	}

	// 更新
	public static void Update() {
		s_player[0].update();
		s_player[1].update();

		// Finished names go to s_tmp and are removed afterwards, because s_load can't be changed
		// inside its own foreach.
		s_tmp.Clear();
		foreach( string ab in s_load) {
			if( cResources.IsRegistAssetBundle(ab)==true ) {
				// A registered bundle starts the deferred track if it is that track's bundle; any
				// other registered bundle is queued for unload.
				if( s_specToPlay != null 
				&&  s_specToPlay.abName == ab) {
					// Loadが終わったら、再生
					_play(s_specToPlay, s_spanToPlay, s_crossFade);
					s_specToPlay = null;
				} else {
					// Preloadされていたら捨てる
					AddUnload(ab);
				}
				s_tmp.Add(ab);
			}
		}
		foreach(string ab in s_tmp) {
			s_load.Remove(ab);
		}
	}
	// Unload 作成したアセットバンドルを捨てる
	public static void Unload() {

		// 破棄ターゲットが今持っているアセットバンドルだったら破棄しない
		var nows = new List<string>();
		for(int i=0;i<PLAYER_SIZE;i++) {
			var player = s_player[i];
			// isAvail also counts a player waiting out its start delay, so a bundle about to play
			// isn't released.
			if(player.isAvail) {
				if(player.spec.abName!=null) {
					nows.Add( player.spec.abName );
				}
			}
		}

		foreach(string ab in s_unload) {
			if( nows.Contains(ab)==false) {
				cResources.RemoveAssetBundle(ab);
			}
		}
		s_unload.Clear();
	}

	// Unload対象に追加
	public static void AddUnload(string abName) {
		if(s_unload.Contains(abName)==false) {
			s_unload.Add(abName);
		}
	}

	// アセットバンドル名の取得
	static string getAssetBundleName(eBgmId bgmId) {
		var spec = getSpec(bgmId);
		if(spec != null) {
			return spec.abName;
		}
		return null;
	}
	static cBgmSpec getSpec(eBgmId bgmId) {
		// Ids are 1-based: id 1 reads s_bgmSpec[0], while values below 1 or past the list give
		// null.
		int index = (int)bgmId-1;
		if( index >= 0 && index<s_bgmSpec.Length) {
			return s_bgmSpec[(int)bgmId - 1];
		}
		return null;
	}

	// 音量
	public static float volume {
		get { return s_volume; }
		set {
			// Clamped to 0..1; each player then sets its sources to this times its own fade level.
			s_volume = Mathf.Clamp01(value);

			if( s_player != null) {
				s_player[0].changeVolume();
				s_player[1].changeVolume();
			}
		}
	}
	// 音量その2
	public static void setVolumePercent(int vol) {
		// Example: 80 gives 0.8.
		volume = vol / 100f;
	}
		
				

	//===============
	// オーディオソース追加
	public static AudioSource[] AddAudioSource(GameObject obj, int num) {
		// Counts sources on obj and its children, adds only the shortfall to obj, then returns all
		// of them. With one existing source and num 4, three are added; if more than num already
		// exist, all are returned.
		var audioSource = obj.GetComponentsInChildren<AudioSource>();
		for(int i=audioSource.Length; i<num; i++) {
			obj.AddComponent<AudioSource>();
		}
		audioSource = obj.GetComponentsInChildren<AudioSource>();

		return audioSource;
	}
	//===============
	// オーディオクリップ取得
	public static AudioClip getClip(string name, bool isAssetBundle) {
		// Bundle clips are loaded by full asset path with a .wav extension; the other kind by
		// directory plus bare name.
		if( isAssetBundle ) {
			string path = RES_LOCATION2 + name + ".wav";
			AudioClip ret = cResources.Load(path) as AudioClip;
			return ret;
		} 												 
		string path2 = RES_LOCATION1 + name;
		AudioClip ret2 = cResources.Load(path2) as AudioClip;
		return ret2;
	}
}
}
