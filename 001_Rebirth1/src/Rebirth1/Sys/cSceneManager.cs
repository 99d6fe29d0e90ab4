/*
 * Drives scene changes in two phases around cResources. preload1 releases the previous
 * stream-scene bundle, disables escape for the change and, unless bundles are built in, queues the
 * asset bundles listed for the next scene. preload2 then starts either a cWWW download of a scene
 * bundle or, with a Pro license, a LoadLevelAsync held short of activation. changeSceneSeq runs
 * these as a coroutine on mbGameManager, waiting for caching, pending unloads, bundle loads and
 * fades in between, and go activates the scene and reserves a later UnloadForScene that removes
 * leftover bundles and re-enables escape.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

namespace Rebirth1.Sys {
public class cSceneManager
{
	//-----------------------------------------
	// インスタンス管理

	private static string[]		s_residentScene = new string[]{
		"00Entry",
		"Startup",
		"CCS_Title",
		"CCS_Tutorial",
		"CCS_MainMenu",
		"Chase",
		"Duel",
		"Roulette",
		"SimpleChat",
		"DebugSetting",
		"ChargeRoulette",
	};

	private static cSceneManager	s_inst = null;

	public static string[] residentScene { get { return s_residentScene; } }

	// 解放されないシーンならばtrue
	public static bool ContainResidentScene(string name)
	{
		return (Array.IndexOf(s_residentScene, name) >= 0);
	}

	public cSceneManager()
	{
		m_www = null;
		m_async = null;
		m_sceneName = null;
		m_proVer = Application.HasProLicense();
		m_isPreload = false;
		m_unloadReserve = false;
		m_isChangeScene = false;
	}

	/// <summary>
	/// Kept with allowSceneActivation false until go releases it.
	/// </summary>
	private AsyncOperation	m_async;
	/// <summary>
	/// Download of the streamed scene's bundle; released by unloadStreamScene.
	/// </summary>
	private cWWW			m_www;
	private string			m_sceneName;
	private bool			m_proVer;
	/// <summary>
	/// True from preload1 until go.
	/// </summary>
	private bool			m_isPreload;
	/// <summary>
	/// Set by go so that the next unloadForScene does its cleanup exactly once.
	/// </summary>
	private bool			m_unloadReserve;
	/// <summary>
	/// Blocks ChangeScene from starting a second coroutine while one is running.
	/// </summary>
	private bool			m_isChangeScene;

	private void preload(string sceneName)
	{
		preload1(sceneName);
		preload2(sceneName);
	}

	private void preload1(string sceneName)
	{
		unloadStreamScene();
		m_isPreload = true;
		m_sceneName = sceneName;

		// シーン切り替え
		cEscape.DisableOn(cEscape.eDisableFlag.SCENE_CHANGE);

		if(Rebirth1_Debug.cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION){
			// AssetBundle事前リストから記録されているものを取ってくる
			string[] abList = cAssetBundleAccessTable.GetLoadList(sceneName);
			if(abList != null){
				cResources.RegistAssetBundleLoad(abList);
			}

			// Duel追加分
			// バトル準備
			if(  sceneName == "HomeTop" 
			  || sceneName == "MissionSelect"
			  ){
				// バトル用の情報を登録
				Rebirth1.GM.cBattleParam battle = Rebirth1.GM.cBattleParam.instance;
				Rebirth1.Duel.cDuelAssetBundleLoadParam param = new Rebirth1.Duel.cDuelAssetBundleLoadParam();
				param.PlayerUnion = new Rebirth1.Duel.cDuelPrefabUnion(battle.player.ModelParam);
				string[] abList1 = Rebirth1.Duel.cAssetBundler.getAssetBundleItems(param);
				cResources.RegistAssetBundleLoad(abList1);
			}
		}
	}

	private void preload2(string sceneName)
	{
		m_async = null;

		// Non-resident scenes may be fetched as a bundle file; built-in scenes start an async load
		// only with a Pro license, otherwise nothing starts and go falls back to synchronous
		// LoadLevel.
		if(IsStreamScene(sceneName)){
			string path = GetStreamSceneName(sceneName);
			m_www = new cWWW(path, true);
		}else{
			if(m_proVer){
				m_async = Application.LoadLevelAsync(sceneName);
				m_async.allowSceneActivation = false;
				Logger.info("[cSceneManager] LoadLevelAsync => " + sceneName);
			}
		}
	}

	/// <summary>
	/// Not ready while cResources is loading; then a stream bundle must be done and non-null, and
	/// an async load counts as ready at 0.9, where Unity halts while activation is disallowed; with
	/// neither, it is ready at once.
	/// </summary>
	private bool isEndPreload()
	{
		// 名前で状況をもっているシステムはここで
		if(cResources.IsLoading()){
			return false;
		}

		if(m_www != null){
			return m_www.isDone && m_www.assetBundle != null;
		}
		
		if(m_async != null){
			return m_async.progress >= 0.9f;
		}

		return true;
	}

	private bool isPreload()
	{
		return m_isPreload;
	}

	private void go(bool nowloading = false)
	{
		if(m_async != null){
			m_async.allowSceneActivation = true;
		}else{
			if(m_www != null){
				AssetBundle ab = m_www.assetBundle;
			}
			Application.LoadLevel(m_sceneName);
			Logger.info("[cSceneManager] LoadLevel => " + m_sceneName);
		}
		m_isPreload = false;
		m_unloadReserve = true;
	}

	/// <summary>
	/// preload2 starts only after queued bundles finish loading, while the fade-out runs alongside
	/// that loading.
	/// </summary>
	private IEnumerator changeSceneSeq(string next, bool fade, bool nowloading)
	{
		m_isChangeScene = true;
		// メモリ容量の少ない端末ならここでロードする前に開放する
		if(cSysInfo.isLowMemory){
			cResources.UnloadUnusedAssets();
		}

		// シーンを越えてStreamSceneをまたぐ場合はキャッシュの待機（一回目のみ）
		if(IsStreamScene(next) && Caching.enabled && !Caching.ready){
			yield return 0;
		}

		// リソースの開放を待つ
		while(cResources.IsUnloadUnusedAssets()){
			yield return 0;
		}

		// ロード開始
		this.preload1(next);
		if(fade){
			cScreen.FadeOut();
		}
		while(cResources.IsLoading()){
			yield return 0;
		}

		this.preload2(next);
		if(fade){
			while(cScreen.IsFadeExec()){
				yield return 0;
			}
		}
		if(nowloading){
			UniqueComponent<NowLoading>.Instance.show();
			yield return 0;
		}
		while(!this.isEndPreload()){
			yield return 0;
		}
		this.go(nowloading);
		m_isChangeScene = false;
	}

	public void unloadStreamScene()
	{
		if(m_www != null){
			AssetBundle ab = m_www.assetBundle;
			if(ab != null){
				ab.Unload(false);
			}
			m_www = null;
		}
	}

	/// <summary>
	/// Uses the name of the scene just entered to look up the bundles to remove, then releases the
	/// stream bundle and starts an unused-asset unload.
	/// </summary>
	public void unloadForScene()
	{
		if(m_unloadReserve){
			m_unloadReserve = false;
			// シーン管理で取り残したのAssetBundleが登録されていたら削除する
			string[] abList = cAssetBundleAccessTable.GetUnloadList(m_sceneName);
			if(abList != null){
				cResources.RemoveAssetBundle(abList);
			}

			unloadStreamScene();
			cResources.UnloadUnusedAssets();

			// シーン解除
			cEscape.DisableOff(cEscape.eDisableFlag.SCENE_CHANGE);
			Logger.info("[cSceneManager] Unload Resources => " + m_sceneName);
		}
	}

	//-----------------------------------------
	// ユーザー公開用メソッド

	public static void Init()
	{
		if(s_inst == null){
			s_inst = new cSceneManager();
		}
	}

	public static void Preload(string name)
	{
		s_inst.preload(name);
	}

	public static void Preload1(string name)
	{
		s_inst.preload1(name);
	}

	public static void Preload2(string name)
	{
		s_inst.preload2(name);
	}

	public static bool IsEndPreload()
	{
		return s_inst.isEndPreload();
	}

	public static bool IsPreload()
	{
		return s_inst.isPreload();
	}

	public static void UnloadForScene()
	{
		if(s_inst != null){
			s_inst.unloadForScene();
		}
	}

	public static void Go()
	{
		s_inst.go();
	}

	/// <summary>
	/// A second request during a running change is logged and dropped.
	/// </summary>
	public static void ChangeScene(string next, bool fade, bool nowloading = false)
	{
		if(s_inst.m_isChangeScene){
			Logger.error(String.Format("[ChangeScene:{0}]Already in ChangeScene:{1}",next,s_inst.m_sceneName));
			return;
		}

		mbGameManager.instance.StartCoroutine(s_inst.changeSceneSeq(next, fade, nowloading));
	}

	/// <summary>
	/// Example: the resident list has 11 names, so a build with 11 or fewer scenes streams every
	/// other scene; a debug setting can force streaming too.
	/// </summary>
	public static bool IsStreamScene(string scene)
	{
		if(ContainResidentScene(scene)){
			return false;
		}

		if(Application.levelCount <= s_residentScene.Length || Rebirth1_Debug.cDebugSetting.IsStreamScene()){
			return true;
		}

		return false;
	}

	/// <summary>
	/// "Scenes/Battle.unity" becomes "scene_Battle.unity3d"; any directory and extension are
	/// dropped.
	/// </summary>
	public static string GetStreamSceneName(string scene)
	{
		string s_name = System.IO.Path.GetFileNameWithoutExtension(scene);
		return "scene_" + s_name +".unity3d";
	}

	public static bool IsStreamSceneName(string name)
	{
		return name.IndexOf("scene_") == 0;
	}
}

} // namespace Rebirth1.Sys
