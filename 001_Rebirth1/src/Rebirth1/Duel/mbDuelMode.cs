// mbDuelMode.cs

using UnityEngine;
using System.Collections;

namespace Rebirth1.Duel {
	
	public class mbDuelMode : MonoBehaviour {

		// Param gathering

		static bool s_goChaseScene = false;
		/// <summary>
		/// Static, so the settings outlive this component; Finalize replaces them with a fresh
		/// instance that has not run prepareDefault.
		/// </summary>
		static cDuelSettingParam s_Settings = new cDuelSettingParam();

		/// <summary>
		/// Captured in Start and cleared in OnDestroy, so isCaptionExist reports whether a caption
		/// was found for the current scene.
		/// </summary>
		static mbLimitBreakCaption s_caption = null;

		public static bool isCaptionExist() {
			return s_caption != null;
		}

		private cDuelDemoView m_demoView;
		private cDuelWinView m_winView;
		private cDuelLoseView m_loseView;
		private cDuelResultView m_resultView;
		private bool m_demoViewVisible;
		private bool m_isWinSeq;

		// Game progress

		private cSequence m_Sequence;
		private bool m_End;
		private string m_NextScene;
		private bool m_AnimationDisp;

		// Debug

		private bool m_EndLoop = true;

		// Pause

		/// 見た目のポーズを制御させずに、ゲーム的にはポーズしているように扱いたいときは
		/// ここで、フレーム経過時だけ、ポーズフラグを立てておくようにしている。
		private System.Collections.IEnumerator delayPauseEnable(mbLimitBreakCaption caption) {
			
			if (caption != null) {
				// Unity's bool conversion stays true until the caption is destroyed, so pause
				// stays disabled every frame while it exists.
				while (caption) {
					Rebirth1.Sys.cPauseManager.enable = false;
					yield return null;
				}
			}
			else {
				// With no caption, pause is disabled for a single frame only.
				Rebirth1.Sys.cPauseManager.enable = false;
				yield return null;
			}

			// After the wait, pause is turned back on, except when the reserved scene is Lose, Win
			// or LiteWin, where it stays off.
			bool do_pause = true;
			switch (SceneReservation) {
			case eDuelScene.Lose:
			case eDuelScene.Win:
			case eDuelScene.LiteWin:
				do_pause = false;
				break;
			}
			Rebirth1.Sys.cPauseManager.enable = do_pause;
		}

		private void Start() {

			s_caption = mbLimitBreakCaption.Instance;

			Common.initialize();
			Common.initializeScene();
			
			print("----------Duel Start----------");
				
			m_Sequence = new cSequence();
						
			m_winView = null;
			m_loseView = null;
			m_resultView = null;
			m_isWinSeq = false;

			m_demoView = new cDuelDemoView();
			m_demoViewVisible = true;

			// With no enemy union, or an invalid one, the demo view hides the enemy display.
			if (s_Settings.EnemyUnion == null || !s_Settings.EnemyUnion.isValid()) {
				// 残ガイドや操作案内も見えなくするとかっこわるい。今回は削除仕様
				m_demoView.ShowEnemy(false);
			}

			StartCoroutine(delayPauseEnable(s_caption));
		}

		private void Update() {

			// Exceptions are logged and swallowed, so one failing frame does not stop later
			// Updates.
			try {
				//---------------------------------------------------------------					
				// ポーズ中は更新処理に入らない
				if (Rebirth1.Sys.cPauseManager.isPause) {
				 		return;
				} 

				Common.Update();

				if (m_demoView != null) {
					m_demoView.Update();
				}

				if (m_winView != null) {
					m_winView.Update();
				}

				if (m_loseView != null) {
					m_loseView.Update();
				}

				// The end is recorded once, when the sequence reaches Finalize; on later frames
				// the else branch keeps updating the sequence, and OnGUI acts on m_End.
				if (!m_End && m_Sequence != null && m_Sequence.getPhase() == eSequence.Finalize) {
					print("----------Duel End----------");
					m_End = true;
				}
				else if (m_Sequence != null) {
					m_Sequence.update();
					if (m_demoViewVisible && m_Sequence.getPhase() == eSequence.MissionStart) {
						// During MissionStart, pause is kept disabled for as long as the demo view
						// is still marked visible.
						Rebirth1.Sys.cPauseManager.enable = false;
					}
					if (m_demoViewVisible) {
						// The demo view is hidden the first time the phase is MissionStart or
						// Result; clearing m_demoViewVisible stops it being hidden again.
						if (m_Sequence.getPhase() == eSequence.MissionStart || m_Sequence.getPhase() == eSequence.Result) {
							m_demoViewVisible = false;
							m_demoView.Show(false);
						}
					}					
				}
			}
			catch (System.Exception e) {
				Logger.info(e.ToString());
				Logger.info(e.Message);
				Logger.info(e.StackTrace);
			} 
		}
		
		private void OnGUI() {
			// ポーズ中はＧＵＩを出さない
			if (Rebirth1.Sys.cPauseManager.isPause) {
						return;
			} 

			if (m_winView != null) {
				m_winView.OnGUI();
			}
			if (m_loseView != null) {
				m_loseView.OnGUI();
			}
			if (m_Sequence != null) {
				m_Sequence.onGUI();
			}
			
			// Each branch that takes action clears m_EndLoop, so the end handling starts at most
			// one transition.
			if (m_End && m_EndLoop == true) {	// End process

				if (Rebirth1_Debug.cDebugSetting.isEntryDuel) {
					Application.LoadLevel("Duel");
					m_EndLoop = false;
					return;
				}
				
				//-----------------------------------------------------------------------
			
				if (SceneReservation == eDuelScene.MissionStart ) {
					// This only changes scene if preloadChaseScene armed s_goChaseScene; otherwise
					// nothing happens, yet end handling still stops.
					goChaseScene();
					m_EndLoop = false;
					return;
				}
								
				//-----------------------------------------------------------------------
			
				switch (Common.Result) {
				case eBattleResult.Regret :					//見逃す(負け)
					// m_loseView is set inside LoseSequence before its first yield, so the null
					// check blocks a second sequence.
					if (m_loseView == null) {
						StartCoroutine(LoseSequence());
						m_EndLoop = false;
					}
					return;
					
				case eBattleResult.Win :					//倒す(勝ち)
				case eBattleResult.MissionResult :			//護衛/追跡ミッション終了
					// m_isWinSeq guards against starting WinSequence twice.
					if (!m_isWinSeq) {
						m_isWinSeq = true;
						StartCoroutine(WinSequence());
						m_EndLoop = false;
					}
					return;
				
				case eBattleResult.Continue :				//見逃す anime_end
				case eBattleResult.TimeUp :					//制限時間超過
					// Continue and TimeUp advance to the next round and return to the chase.
					Rebirth1.GM.cBattleParam.PlayBattleBgm();
					Rebirth1.GM.cBattleParam.RoundNext();
					Rebirth1.GM.cBattleParam.RoundStart();
					goChaseScene();
					m_EndLoop = false;
					return;
				}
				
				// The debug buttons show only when the result matched none of the cases above.
				if (Common.Debugger != null) {
					Rect rect;
					rect = new Rect(32, 64, 256, 256); 
		 			if (GUI.Button(rect,"Debugトップ")) {
						Application.LoadLevel("00Entry");
					}
					rect = new Rect(328, 64, 256, 256); 
		 			if (GUI.Button(rect,"チェイス")) {
						Application.LoadLevel("Chase");
					}
					rect = new Rect(592, 64, 256, 256); 
		 			if (GUI.Button(rect,"タイトル")) {
						Application.LoadLevel("Title");
					}
				}
			}

			if (Rebirth1_Debug.cDebugSetting.isDuelMotionDebug) {
        		Rebirth1.Sys.cLayout.GUILayoutLeft();
				// Motion debug overlay: one button shows the camera's last animation name, and
				// clicking it collapses back to the small toggle.
				if (m_AnimationDisp) {
					string lastAnimeName = "\ncamera:" + Common.DuelCamera.getLastAnimationName();
					GUIStyle sty = new GUIStyle(GUI.skin.box);
					sty.fontSize = 16;
					sty.alignment = TextAnchor.UpperLeft;
					if (GUI.Button(new Rect(0,0,480,100), lastAnimeName, sty)) {
						m_AnimationDisp = false;
					}
				} else {
					GUIStyle sty = new GUIStyle(GUI.skin.box);
					sty.fontSize = 16;
					sty.alignment = TextAnchor.MiddleCenter;
					if (GUI.Button(new Rect(0,0,100,32), "anime-disp", sty)) {
						m_AnimationDisp = true;
					}
				}
				
			} 
		}

		/// 追いかけミッションに追加で書き込まれたコード
		private System.Collections.IEnumerator WinSequence() {

			// ポーズ機能　潰す！
			Rebirth1.Sys.cPauseManager.enable = false;

			// DuelDemo
			m_demoView.Show(false);

				// In this mode it waits for the message box to close, runs the mission-end bridge
				// behind the loading screen, and then hides that screen.
				if (Rebirth1_Debug.cDebugSetting.isCCSMenu) {

					while (UniqueComponent<MessageBox>.Instance.gameObject.activeSelf)	{
						yield return null;
					}

					UniqueComponent<NowLoading>.Instance.show();
					yield return StartCoroutine(cMissionEndBridge.Sequence(false));
				
					// hide is called repeatedly until the loading screen reports that it is no
					// longer showing.
					while (UniqueComponent<NowLoading>.Instance.isShowing() == true){
						UniqueComponent<NowLoading>.Instance.hide();
					}
				}
			
			// DuelResult
			m_resultView = new cDuelResultView(this, cMissionEndBridge.endMissionRes);
			m_resultView.startBeforeRoulette();

			// クリア通知
			if (UniqueComponent<gv>.Instance != null && UniqueComponent<gv>.Instance.My != null && UniqueComponent<gv>.Instance.My.IsAchievementClear) {
				UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);
			}

			// Waits frame by frame until the result view finishes.
			while (m_resultView.IsAvail()) {
				yield return 0;
			}

			// ルーレットへ（ミッションの終了処理はルーレットの後）
			Rebirth1.GM.cRouletteData roulette_data = Rebirth1.GM.cBattleParam.instance.getRouletteData();
			// With roulette data, the flow goes to Roulette, with the menu scene set as the
			// follow-up, and returns before the MissionEnd call further down.
			if (roulette_data != null) {
				mbRouletteManager.RouletteData = roulette_data;
				mbRouletteManager.NextScene = cMissionStartBridge.GetMenuSceneToBack();
				m_NextScene = "Roulette";
				StartCoroutine(unloadEndSequence());
				yield break;
			}
		
			// 即時にフェードを開始する
			Rebirth1.Sys.cScreen.FadeOut();

			// On low memory, the map, the duel objects and the static caches are released before
			// the scene change, and the coroutine waits for the asset unload to finish.
			if (Rebirth1.Sys.cSysInfo.isLowMemory) {
				
				// 破棄して手放す
				cMakeMap.DestroyAll();
				Common.destroyAll();
				Finalize();
				Rebirth1.GM.cBattleParam.ReleaseAssetBundle();
				
				// ちょっとだけ時間をおく
				yield return new WaitForSeconds(0.2f);

				Rebirth1.Sys.cResources.UnloadUnusedAssets();
				// 処理が終わるまで待つ
				do {
					yield return null;
				} while (Rebirth1.Sys.cResources.IsUnloadUnusedAssets());
			}
			
			// スリープしだす
			Rebirth1.Sys.cMisc.SetNeverSleep(false);
			
			// 再戦情報を書き換える
			Rebirth1.GM.cBattleParam.MissionEnd();
			cMissionStartBridge.resetUICommonCameraDepth();
			
			string next = cMissionStartBridge.GetMenuSceneToBack();
			
			m_NextScene = next;
			StartCoroutine(unloadEndSequence());
		}
		
		private System.Collections.IEnumerator LoseSequence() {
			
			// DuelDemo
			m_demoView.Show(false);

			Rebirth1.Sys.cBgm.Play(Rebirth1.Sys.eBgmId.BGM_LOSE_CONTINUE);

			// DuelLose
			m_loseView = new cDuelLoseView(this);

			// Waits until the player makes a choice in the lose view.
			while (m_loseView.IsAvail()) {
				yield return 0;
			}
 			
			switch (m_loseView.result) {
			case eDuelLose.CONTINUE:
				if (Rebirth1_Debug.cDebugSetting.isCCSMenu) {

					yield return StartCoroutine(cMissionContinueBridge.Sequence());
				
					// Errors 261 and 262 end the mission and return to the menu instead of
					// continuing.
					switch(cMissionContinueBridge.error) {
					case 261:		// 時間切れ
					case 262:		// 挑戦回数終了
						Rebirth1.GM.cBattleParam.MissionEnd();
						cMissionStartBridge.resetUICommonCameraDepth();

						m_NextScene = cMissionStartBridge.GetMenuSceneToBack();
						StartCoroutine(unloadEndSequence());
						yield break;
					}				
				}
				
				// Continuing starts a new round and re-enters the chase with the HP0 continue
				// entry.
				Rebirth1.GM.cBattleParam.Continue();
				Rebirth1.GM.cBattleParam.RoundStart();
				Rebirth1.GM.cBattleParam.PlayBattleBgm();
				cMakeMap.EntryReservation = Rebirth1.Chase.eChaseEntry.Continue_HP0;
				m_NextScene = "Chase";
				StartCoroutine(unloadEndSequence());
				break;
			
			case eDuelLose.GAMEOVER:
				if (Rebirth1_Debug.cDebugSetting.isCCSMenu) {
					// Records the failure before the mission-end processing below.
					UniqueComponent<gv>.Instance.IsMissionFailed = true;
				}

				// 再戦情報を書き込む
				Rebirth1.GM.cBattleParam.MissionEnd();
				cMissionStartBridge.resetUICommonCameraDepth();

				Rebirth1.Sys.cMisc.SetNeverSleep(false);
				string next = cMissionStartBridge.GetMenuSceneToBack();	// シーンごと消すので別途破棄要らない

				m_NextScene = next;
				StartCoroutine(unloadEndSequence());
				break;
			}
		}

		/// <summary>
		/// Shared exit path: turns pause off, starts a fade if none is running, destroys the duel
		/// objects, waits for the asset unload plus one extra frame, then loads m_NextScene.
		/// Callers must set m_NextScene before starting it.
		/// </summary>
		private System.Collections.IEnumerator unloadEndSequence() {
			
			// ポーズ機能　潰す！
			Rebirth1.Sys.cPauseManager.enable = false;
				
			// シーン抜ける前にフェード開始する
			if (Rebirth1.Sys.cScreen.IsFade() == false) {
				Rebirth1.Sys.cScreen.FadeSet(1.0f);
			}

			// 作ったインスタンスを破棄する。キリ良く終われる
			Common.destroyAll();
			yield return null;
			// メニュー直読みでリソース使いまわすつもりはないので
			// 消しちゃう。

			// 完了待ちバージョン
			Rebirth1.Sys.cResources.UnloadUnusedAssets();
			while (Rebirth1.Sys.cResources.IsUnloadUnusedAssets()) {
				yield return null;
			}			

            // 1フレーム余分に待つ
            yield return null;

			// The scene change comes only after the unload has finished and an extra frame has
			// passed.
			Rebirth1.Sys.cSceneManager.ChangeScene(m_NextScene, false, false);
		}

		/// <summary>
		/// Arms the chase transition that goChaseScene consumes; in debug duel-entry mode it never
		/// arms it, so goChaseScene then does nothing.
		/// </summary>
		public static void preloadChaseScene(Rebirth1.Chase.eChaseEntry ent) {

			if (Rebirth1_Debug.cDebugSetting.isEntryDuel) {
				return;
			}
			
			// None leaves the current EntryReservation unchanged.
			if (ent != Rebirth1.Chase.eChaseEntry.None) {
				cMakeMap.EntryReservation = ent;
			}

			s_goChaseScene = true;
		}

		public void goChaseScene() {
			// The flag is consumed here, so a second call does not start another unload.
			if (s_goChaseScene) {
				s_goChaseScene = false;
				m_NextScene = "Chase";
				StartCoroutine(unloadEndSequence());
			}
		}

		/// <summary>
		/// Releases the 2D and duel resources and resets the settings; the new instance's Scene is
		/// the enum default, not MissionStart.
		/// </summary>
		public static void Finalize() {

			c2dResourceManager.releaseAll();
			Common.releaseAll();
			
			s_Settings = new cDuelSettingParam();
		}
		
		//-------------------------------------------------------
		
		public static eDuelScene SceneReservation {
			get {
				// Defaults are built lazily, and only when the settings are null, so the instance
				// left by Finalize is never re-prepared here.
				if (s_Settings == null) {
					s_Settings = new cDuelSettingParam();
					s_Settings.prepareDefault();
				}
				return s_Settings.Scene;
			}
			set {
				if (s_Settings == null) {
					s_Settings = new cDuelSettingParam();
					s_Settings.prepareDefault();
				}
				s_Settings.Scene = value;
			}
		}
		
		public static cDuelSettingParam Settings {
			get {
				return s_Settings;
			}
			set {
				s_Settings = value;
			}
		}

		void OnDestroy() {
			// Clearing the static reference makes isCaptionExist return false once the duel is
			// gone.
			s_caption = null;
		}
	}
}
