/*
 * Runs a debug entry screen where a user picks characters and extra duel options through IMGUI,
 * then starts a duel. Awake builds a character settings object and a sub settings object, links
 * the sub settings to the character settings, and hides the scene object named DuelDemoDebugger.
 * Each OnGUI pass draws either the sub settings panel or the character screen. When the character
 * screen reports exit, the chosen options go into a new cDuelSettingParam given to mbDuelMode, the
 * map is set up, the debugger is kept alive and registered, asset bundles are optionally queued,
 * and the next scene is loaded. A button at the top toggles between the two panels.
 */
using UnityEngine;

using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.Map;
using Rebirth1.GM;
using Rebirth1.Duel;

namespace Rebirth1_Debug
{
	public class mbDuelEntrance : MonoBehaviour
	{
        // キャラクターセッティング
        private cDumpDuelSettings	m_CharacterSetting;
        // サブセッティング
        private cDumpDuelSettingsSub m_SubSetting;
        // デバッグ用 OBJ
        private GameObject m_Debugger;
		//--------------------------------------
		// cMonoBehaviour
		//--------------------------------------
		void Start()
		{
		}
		
		void Awake()
		{
            m_CharacterSetting = new cDumpDuelSettings();
            m_SubSetting = new cDumpDuelSettingsSub();
            m_SubSetting.linkCharacterSetting(m_CharacterSetting);
            m_Debugger = GameObject.Find("DuelDemoDebugger");
            {
                // Duelに行くまでは表示させない
                m_Debugger.SetActive(false);
            }
		}
		
		void OnGUI()
        {
            // While Activation is true, the sub settings panel takes the whole pass, and the
            // character screen is neither drawn nor checked for exit until the top button turns it
            // off again.
            if (m_SubSetting != null && m_SubSetting.Activation)
            {
                // サブセッティングをいじる
                m_SubSetting.onGUI();
            }
            else
            {
                if (m_CharacterSetting == null)
                    return;
                m_CharacterSetting.OnGUI();
                if (m_CharacterSetting.IsExit())
                {
                    cSe.PlayOneShot(eSeId.DECIDE);
                    string next = m_CharacterSetting.getNextScene();
                    // Only the Duel destination fills in duel parameters; any other scene name
                    // goes straight to the scene change below.
                    if (next == "Duel")
                    {
                        cDuelSettingParam p = new cDuelSettingParam();
                        // セッティング反映
                        mbDuelMode.Settings = p;
                        p.MiddleBackGroundOn = m_SubSetting.getEnableMiddleBg();
                        p.MapID = m_SubSetting.getMap();
                        // ここでマップセットアップが必要
                        cMap.Setup(p.MapID);
						{// プレイヤー
							p.PlayerUnion = new cDuelPrefabUnion(
								m_CharacterSetting.getPlayerCharacter(),
								m_CharacterSetting.getPlayerBike(),
								m_CharacterSetting.getPlayerWeapon()
								);
							// If the selection resolves to no union, a fixed default union is used
							// instead, so the player side is not left empty.
							if(p.PlayerUnion.getPlayerUnion() == eDuelPlayerUnion.None)
							{
								p.PlayerUnion = new cDuelPrefabUnion(eDuelPlayerUnion.up001001001001001001);
							}
						}
						{// エネミー
							p.EnemyUnion  = new cDuelPrefabUnion(m_CharacterSetting.getEnemy());
						}
						{// サポート
						    p.SupportUnion = new cDuelPrefabUnion(m_SubSetting.getSupportUnion());
						}
                        p.solveAuto();
                        p.PlayerAttack  = eDuelAttack.Max;
                        m_Debugger.SetActive(true);
                        // Activating the debugger and marking it DontDestroyOnLoad lets it survive
                        // the scene change below and be reached through Common.Debugger during the
                        // duel.
                        DontDestroyOnLoad(m_Debugger);
                        // デバッガーを登録する
                        Common.Debugger = m_Debugger.GetComponent<mbDuelDemoDebugger>();
                        if (cDebugSetting.IsAssetBundle())
                        {
                            // アセットバンドルリソースの登録
                            cDuelAssetBundleLoadParam bundleParam = new cDuelAssetBundleLoadParam();
                            bundleParam.PlayerUnion = p.PlayerUnion;
                            bundleParam.EnemyUnion = p.EnemyUnion;
                            bundleParam.SupportUnion = p.SupportUnion;
                            bundleParam.PlayerAttack = p.PlayerAttack;
                            bundleParam.EnemyAttack = p.EnemyAttack;
                            bundleParam.SupportAttack = p.SupportAttack;
                            string[] duelBundles = cAssetBundler.getAssetBundleItems(bundleParam);
                            // Adds one bundle named after the selected map, Chase_ followed by the
                            // enum name of p.MapID, and the shared ChaseDuel bundle.
                            string[] otherBundles = new string[]{
                                "Chase_" + p.MapID.ToString(),
                                "ChaseDuel",
                            };
                            cResources.RegistAssetBundleLoad(duelBundles);
                            cResources.RegistAssetBundleLoad(otherBundles);
                        }
                    }
                    // Once the character settings are cleared, every later pass in this branch
                    // returns at the null check, so the exit is handled only once. The rest of
                    // this pass still draws the toggle button.
                    m_CharacterSetting = null;
                    ChangeScene(next);
                }
			}
			
			cLayout.GUILayoutLeft();
			
            // サブセッティングへのトリガー
            eMap sel = m_SubSetting.getMap();
            cDuelPrefabUnion support = m_SubSetting.getSupportUnion();
            string title = sel.ToString()+"("+cMapDB.getName(sel)+")";
            // The title shows the map enum name with its display name, then either a no support
            // marker or the support union's display name.
            if(support == null || support.getPlayerUnion() == eDuelPlayerUnion.None)
            {
                title += "[サポートなし]";
            }
            else
            {
                title += "(サポート:"+cDuelPlayerUnionDB.getName(support.getPlayerUnion())+")";
            }
            if (GUI.Button(new Rect(16, 0, 512, 32), title))
            {
                m_SubSetting.Activation = !m_SubSetting.Activation;
            }
		}
		
		//--------------------------------------
		// シーン推移
		//--------------------------------------
		private void ChangeScene(string next)
		{
			cSceneManager.ChangeScene(next, false, false);
		}
	}
}
