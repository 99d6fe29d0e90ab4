/*
 * Drives the roulette result scene: it waits for reward icons to load, runs a cResultRoulette each
 * frame until it ends, then tears down and loads the next scene. Roulette data, audio store and
 * fade are static, so other scene code such as the bonus gauge reaches them through the static
 * properties. After the roulette ends, Update finishes the mission when required and destroys
 * children and audio. It then clears the statics, unloads unused assets and changes scene once
 * unloading is done.
 */
using UnityEngine;
using Rebirth1.Custom;
using Rebirth1.Sys;
using Rebirth1.GM;
using static Rebirth1.Model.Mission;
using Rebirth1.Common;
using Rebirth1_Debug;

namespace Rebirth1.Duel
{
	public class mbRouletteManager : MonoBehaviour
	{
		/// <summary>
		/// Scene loaded after the roulette; Start switches it to the CCS menu in charge mode when
		/// the debug setting asks for it.
		/// </summary>
		private static string s_NextScene = "00entry";
		private bool m_Initializaed = false;
		private bool m_Finalized = false;
		private bool m_StartedUnloadAssets = false;
		private static cRouletteData s_RouletteData;
		
		private cResultRoulette m_Roulette;

		private static mbAudioStore s_AudioStore;
		private static cFade3D s_Fade;
		
		public bool m_ChargeMode;
		
		void Start()
		{
			GameObject root = new GameObject("GuiRoot");

			if (Application.isEditor)
			{
				// エディタ実行時の初期化
				cParam.Setup();
				cCommon.Setup();
			}
			
			// Without data handed over from the mission, debug data with no rarest or product item
			// is used.
			if (s_RouletteData == null)
			{
				s_RouletteData = cResultRoulette.debugDataCreate();
				s_RouletteData.RarestItem = null;
				s_RouletteData.ProductItem = null;
			}
			
			loadIcons();
			
			if (cDebugSetting.isCCSMenu
				&& this.m_ChargeMode) {
				s_NextScene = "CCS_MainMenu";
			}
		}
		
		/// <summary>
		/// Queues icon loads for the product, for each non-null normal, treasure and rare-drop
		/// item, for the first-clear reward and for the friend-point rewards; Update holds
		/// initialization until cIconManager stops loading.
		/// </summary>
		public static void loadIcons()
		{
			// 読み込むもの
			if (s_RouletteData != null)
			{
				// 商品
				if (s_RouletteData.ProductItem != null)
				{
					s_RouletteData.ProductItem.loadIcon();
				}
				
				// 通常枠からのドロップ
				if (s_RouletteData.NormalItems != null)
				{
					foreach (cRewardItem item in s_RouletteData.NormalItems)
					{
						if (item == null) continue;
						
						item.loadIcon();
					}
				}
				
				// 金の宝箱のドロップ
				if (s_RouletteData.Treasures != null)
				{
					foreach (cRewardItem item in s_RouletteData.Treasures)
					{
						if (item == null) continue;
						
						item.loadIcon();
					}
				}
				
				// レアリティ高アイテムのドロップ
				if (s_RouletteData.RareDrops != null)
				{
					foreach (cRewardItem item in s_RouletteData.RareDrops)
					{
						if (item == null) continue;
						
						item.loadIcon();
					}
				}
			}
					
			// 初回クリア報酬のアイコンをキャッシュにします
			cMissionData data = cMissionData.instance;
			RecommendItem rewardFromTable = data.recommendFromFirstReward;
			if (rewardFromTable != null && rewardFromTable.ItemType != GameEnum.Item.None)
			{
				cIconManager.RegistLoad(rewardFromTable.AssetName);
			}
			
			// フレンドポイント報酬のアイコンをキャッシュにします
			cRewardItem[] pointRewards = cMissionEndBridge.getDefiniteReward();
			if (pointRewards != null)
			{
				foreach (cRewardItem item in pointRewards)
				{
					if (item != null) item.loadIcon();
				}
			}
		}
		
		void Awake()
		{
		}

		void Update()
		{
			// Runs on the frames after the roulette has ended. The first starts unloading unused
			// assets and later frames wait for it. The scene then changes once and the flag is
			// cleared.
			if (m_Finalized) {
				if (m_StartedUnloadAssets == false) {
					cResources.UnloadUnusedAssets();
					m_StartedUnloadAssets = true;
				} else {
					if (cResources.IsUnloadUnusedAssets()) {
						return;
					}

					cSceneManager.ChangeScene(mbRouletteManager.NextScene, false, true);
					m_Finalized = false;
				}
			}
			
			if (m_Roulette != null)
			{
				m_Roulette.update();
				
				if (m_Roulette.IsEnd)
				{
					// 次の画面がエントリー画面以外でチャージモードでもない場合・ミッション終了処理をここで行う
					if (NextScene != "00entry" && !this.m_ChargeMode)
					{
						cBattleParam.MissionClear();
						cBattleParam.MissionEnd();
					}
					m_Roulette.Finalize();
					m_Roulette = null;

					for (int index = transform.childCount ; index > 0 ; index--) {
						Transform child = transform.GetChild(0);
						Destroy(child.gameObject);
					}

					// If the audio store was added to this object, only the component is removed;
					// one found elsewhere loses its whole GameObject.
					if (s_AudioStore != null) {
						if (s_AudioStore.gameObject == gameObject) {
							Destroy(s_AudioStore);
						} else {
							Destroy(s_AudioStore.gameObject);
						}
						s_AudioStore = null;
					}
					
					Finalize();
					
					m_Finalized = true;
				}
			}
			
			if (s_Fade != null)
			{
				s_Fade.Update();
			}
			
			// m_Initializaed limits Initialize to one call, so the roulette is not rebuilt after
			// it ends and is set to null.
			if (m_Roulette == null && !cIconManager.IsLoading() && !m_Initializaed)
			{
				m_Initializaed = true;
				Initialize();
			}
		}
		
		void OnGUI()
		{
			if (m_Roulette != null)
			{
				m_Roulette.onGUI();
			}

			if (s_RouletteData != null)
			{
				// デバッグ用の表示
				if (cDebugSetting.isRouletteCandidateShow)
				{
					cLayout.GUILayoutRight();
					// The skin's box style is copied before the font size changes and put back
					// after drawing.
					GUIStyle style = new GUIStyle(GUI.skin.box);

					string inner_str = "Stop at";
					
					// 止まる候補を表示しておきます
					if (s_RouletteData.StoppableIndexes != null)
					{
						for (int i=0; i<s_RouletteData.StoppableIndexes.Length; i++)
						{
							// Lists each stoppable index as a letter: 0 becomes A and 2 becomes C,
							// giving "Stop at A C".
							char aString = 'A';
							aString += (char)(s_RouletteData.StoppableIndexes[i]);
							string tStr = " " + aString;
							inner_str += tStr;
						}
					}
					
					GUI.skin.box.fontSize = 24;
					float len = 240;
					GUI.Box(new Rect(853-len-8, 32, len, 40), inner_str);
					
					GUI.skin.box = style;
				}
			}
		}
		
		public void Initialize()
		{
			m_Roulette = new cResultRoulette(s_RouletteData, this.m_ChargeMode);
			
			// Reuses the audio store on an object named RouletteAudio if the scene has one, and
			// otherwise adds one here.
			GameObject found = GameObject.Find("RouletteAudio");
			if (found == null) {
				s_AudioStore = gameObject.AddComponent<mbAudioStore>();
			} else {
				s_AudioStore = found.GetComponent<mbAudioStore>();
			}

			s_Fade = new cFade3D();
			s_Fade.fadeSet(Color.black, 0.5f);
			Utility.set2D(
				s_Fade.obj, 
				eLayout.CENTER, 
				new Vector3(426.0f,
									320.0f,
									-600.0f),
								Vector3.one, null);

			s_Fade.obj.SetActive(false);
		}

		/// <summary>
		/// Clears the static state so the next scene starts without roulette data; the fade object
		/// is destroyed too.
		/// </summary>
		public static void Finalize()
		{
			s_RouletteData = null;
			s_AudioStore = null;
			
			if (s_Fade != null) s_Fade.Destroy();
			s_Fade = null;
		}
		
		public static cRouletteData RouletteData
		{
			get { return s_RouletteData; }
			set { s_RouletteData = value; }
		}

		public static string NextScene
		{
			get { return s_NextScene; }
			set { s_NextScene = value; }
		}

		public static void playSe(string name)
		{
			if (s_AudioStore != null) {
				s_AudioStore.playOneShot (name);
			}
		}

		public static mbAudioStore AudioStore
		{
			get { return s_AudioStore; }
			set { s_AudioStore = value; }
		}
		
		public static cFade3D Fade
		{
			get { return s_Fade; }
			set { s_Fade = value; }
		}
	}
}
