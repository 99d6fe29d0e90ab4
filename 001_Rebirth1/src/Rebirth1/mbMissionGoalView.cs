/*
 * Builds the mission-goal banner for a chase mission and animates it: a caption belt, an optional
 * time-limit line, and one row per target. createObj makes the GameObject, attaches this
 * component, stores its world z in m_ZOffset and then calls setMissionData. setMissionData creates
 * the text generators, the belt and the row containers, then picks one setGoal* method by goal to
 * fill them. startAutoMode starts Update's open-then-close scale animation, which spawns the
 * support view when it ends, and setPauseMode stops it at full size. updateNorma refreshes the
 * remaining time and enemy counts after setup.
 */
namespace Rebirth1
{
	namespace Chase
	{
		using System;
		using UnityEngine;
		using Rebirth1.Sys;
		using Rebirth1.Common;
		using Rebirth1.GM;
		using Rebirth1.Duel;
		using Rebirth1.Custom;

		public class mbMissionGoalView : MonoBehaviour
		{
			/// <summary>
			/// The close takes this long and ends exactly at AUTO_END_TIME, so it starts at 2.125 -
			/// 0.15 = 1.975 seconds.
			/// </summary>
			private const float FADE_OUT_TIME    = 0.15f;
			/// <summary>
			/// The belt and rows open from zero height and reach full height after this many
			/// seconds.
			/// </summary>
			private const float FADE_IN_TIME     = 0.25f;
			private const float AUTO_END_TIME    = 2.125f;
			/// <summary>
			/// Width of each target row plate. Icons and names are placed from its left edge (-256)
			/// and the remaining count from its right edge (+256).
			/// </summary>
			private const int ENEMY_NORMA_WIDTH  = 512;

			// -=-=-=-=-=-=-=-=-=-
			// Variables
			// -=-=-=-=-=-=-=-=-=-
			private GameObject m_CaptionBelt         	= null;
			private GameObject m_CaptionText        	= null;
			private GameObject m_TimeLimitText			= null;
			private GameObject []m_Targets				= null;
			private GameObject []m_TargetBelts      	= null;
			private GameObject []m_TargetIcons      	= null;
			private GameObject []m_TargetNames      	= null;
			private GameObject []m_TargetNormas      	= null;
			
			/// <summary>
			/// Chooses which branch of updateNorma runs; only ENEMY rebuilds per-row counts.
			/// </summary>
			private eMissionGoal m_Goal            		= eMissionGoal.ENEMY;
			/// <summary>
			/// setGoalEnemy and updateNorma index this in step with m_Targets, so entry i drives
			/// row i.
			/// </summary>
			private cChaseGoalEnemy []m_TargetList 	  	= null;
			private eDuelBoss m_BossID           		= eDuelBoss.None;
			
			private cTextObj m_CaptionTextGen    		= null;
			private cTextObj m_DetailTextGen    		= null;
			private cTextObj m_NormaTextGen      		= null;
			
			/// <summary>
			/// Grows every frame even when auto mode is off; startAutoMode resets it so the
			/// animation is timed from that call.
			/// </summary>
			private float m_Time                 		= 0.0f;
			private bool m_AutoMode              		= false;
			/// <summary>
			/// createObj overwrites this with the object's world z before setMissionData runs, and
			/// set2D places the belt and rows at this value + 1.
			/// </summary>
			public float m_ZOffset						= -230.0f;

			/// <summary>
			/// Each call rebuilds the three text generators: 36 for the caption, 20 for the
			/// remaining-count text and 22 for names and time.
			/// </summary>
			public void setMissionData(eMissionGoal goal, cChaseGoalEnemy[] target_list, eDuelBoss boss_id)
			{
				// -=-=-=-=-=-=-=-=-=-
				// 引数で渡された情報を記録
				// -=-=-=-=-=-=-=-=-=-
				m_Goal       = goal;
				m_TargetList = target_list;
				m_BossID     = boss_id;

				Rebirth1.Sys.cTextObjParam text_caption = new Rebirth1.Sys.cTextObjParam();
				text_caption.fontSize = 36;
				m_CaptionTextGen = new cTextObj(text_caption);
				
				Rebirth1.Sys.cTextObjParam text_detail = new Rebirth1.Sys.cTextObjParam();
				text_detail.fontSize = 20;
				m_DetailTextGen = new cTextObj(text_detail);
				
				Rebirth1.Sys.cTextObjParam text_norma = new Rebirth1.Sys.cTextObjParam();
				text_norma.fontSize = 22;
				m_NormaTextGen = new cTextObj(text_norma);

				// -=-=-=-=-=-=-=-=-=-
				// ベースを作成
				// -=-=-=-=-=-=-=-=-=-
				if (m_CaptionBelt == null)
				{	// 目的説明
					// The 1200 by 100 belt is created only once, so calling this again reuses the
					// existing belt.
					m_CaptionBelt = cCommonWindow3.GenerateObj(1200, 100, eOriginIs.CENTER);
					Rebirth1.Custom.Utility.set2D(m_CaptionBelt, eLayout.CENTER, new Vector3(426.0f, 300.0f, m_ZOffset + 1.0f), Vector3.zero, gameObject);
					// After set2D has parented the belt, its local position is set directly.
					m_CaptionBelt.transform.localPosition = new Vector3(0.0f, 20.0f, -4.0f);
				}

				// With no target list, every row array stays null. Update, setPauseMode and
				// updateNorma test m_Targets before touching rows.
				if (m_TargetList == null)
				{
					m_Targets     = null;
					m_TargetNames = null;
					m_TargetNormas= null;
					m_TargetIcons = null;
					m_TargetBelts = null;
				}
				else
				{
					m_Targets = new GameObject[ m_TargetList.Length ];
					for (int i = 0; i < m_Targets.Length; i++)
					{
						m_Targets[i] = new GameObject("target" + i);
						// Row i is laid out at 384 + 68i and then given local y 320 - (384 + 68i).
						// Row 0 ends at -64 and row 1 at -132, so rows stack 68 apart below the
						// belt.
						Rebirth1.Custom.Utility.set2D(m_Targets[i], eLayout.CENTER, new Vector3(426.0f, 384 + 68.0f * i, m_ZOffset + 1.0f), Vector3.zero, gameObject);
						m_Targets[i].transform.localPosition = new Vector3(0.0f, 320 - (384 + 68.0f * i), -4.0f);
					}
					// These arrays start empty. setGoalEnemy fills the belts, icons and names, and
					// updateNorma fills the normas.
					m_TargetBelts = new GameObject[ m_TargetList.Length ];
					m_TargetIcons = new GameObject[ m_TargetList.Length ];
					m_TargetNames = new GameObject[ m_TargetList.Length ];
					m_TargetNormas= new GameObject[ m_TargetList.Length ];
				}

				// Goals other than ENEMY and BOSS add only a caption, so any row containers built
				// above stay empty.
				switch(goal)
				{
		  			case eMissionGoal.ENEMY     : setGoalEnemy();     break; // 敵排除
					case eMissionGoal.BOSS      : setGoalBoss();      break; // 敵排除
					case eMissionGoal.CONVOY    : setGoalConvoy();    break; // 護衛
					case eMissionGoal.ARRIVAL2  : setGoalArrival2();  break; // 経由
					case eMissionGoal.ARRIVAL   : setGoalArrival();   break; // 到達
					case eMissionGoal.TIMELIMIT : setGoalTimeLimit(); break; // 制限時間
					case eMissionGoal.SURVIVAL  : setGoalSurvival();  break; // 生存
					case eMissionGoal.COLLECT   : setGoalCollect();   break; // 資源回収
					default:
					{
						// 頑張れの文言を表示
						m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_Ganbare"), eOriginIs.CENTER);
						m_CaptionText.transform.parent        = m_CaptionBelt.transform;
						m_CaptionText.transform.localScale    = Vector3.one;
						m_CaptionText.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);

						break;
					}
				}
			}
	
			/// <summary>
			/// The caption is raised to y 16 so the time-limit line from createTimeLimit fits below
			/// it at -16.
			/// </summary>
			public void setGoalEnemy()
			{
				// -=-=-=-=-=-=-=-=-=-
				// 目的説明2行目
				// -=-=-=-=-=-=-=-=-=-
				m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_Enemy_Title"), eOriginIs.CENTER);
				m_CaptionText.transform.parent        = m_CaptionBelt.transform;
				m_CaptionText.transform.localScale    = Vector3.one;
				m_CaptionText.transform.localPosition = new Vector3(0.0f, 16.0f, -1.0f);
				createTimeLimit();

				// -=-=-=-=-=-=-=-=-=-
				// ターゲット部分を作成
				// -- 敵のノルマはアイコン化した
				// -=-=-=-=-=-=-=-=-=-
				for (int i = 0; i < m_TargetList.Length; i++)
				{
					int width  = ENEMY_NORMA_WIDTH;		// この幅でターゲット一つ分の情報を表示する
					int height = 64;
					m_TargetBelts[i] = cHorizontalBar.createHorizontalBar(eHorizontalBar.GrayPlate, width, height, eOriginIs.CENTER, 1);
					m_TargetBelts[i].transform.parent        = m_Targets[i].transform;
					m_TargetBelts[i].transform.localScale    = Vector3.one;
					m_TargetBelts[i].transform.localPosition = Vector3.zero;
					// Reads the plate's mesh only to log its bounds; layout does not depend on it.
					Mesh mesh = cMisc.GetMesh(m_TargetBelts[i]);
					Logger.info("TargetBelts[" + i + "].mesh.bounds:" + mesh.bounds);

					// -=-=-=-=-=-=-=-=-=-
					// 敵のアイコンを設置
					// -=-=-=-=-=-=-=-=-=-
					m_TargetIcons[i] = cIconManager.GenerateObj(eIcon.ENEMY, m_TargetList[i].enemyId, eOriginIs.LEFT_MIDDLE);
					m_TargetIcons[i].transform.parent = m_Targets[i].transform;
					m_TargetIcons[i].transform.localScale    = Vector3.one;
					// The icon sits 3 units inside the plate's left edge, -256 + 3 = -253. The
					// name starts 128 further right, at -125.
					m_TargetIcons[i].transform.localPosition = new Vector3( -width / 2 + 3, 0.0f, -1.0f);

					// -=-=-=-=-=-=-=-=-=-
					// 敵の名前を表示
					// -=-=-=-=-=-=-=-=-=-
					String name = null;
					// If the mission data has no entry for this enemy, a fresh cEnemy built from
					// the id supplies the name.
					eChaseEnemy enemy_id = (eChaseEnemy)m_TargetList[i].enemyId;
					cEnemy c = cMissionData.instance.getMissionEnemy(enemy_id);
					if (c == null)
					{
						c = new cEnemy(enemy_id);
					}
					name = c.name;
					
					// -=-=-=-=-=-=-=-=-=-
					// 名前とノルマ
					String goalStr  = m_TargetList[i].goalCount.ToString("d2");
					String normaStr = Localization.Get("Text_On_Mission_GoalView_Enemy_Remain_1");
					String joint    = string.Format(normaStr, name, goalStr);
					
					// 名前とノルマ、2行目
					m_TargetNames[i]= m_NormaTextGen.GenerateObj(joint, eOriginIs.LEFT_MIDDLE);
					m_TargetNames[i].transform.parent        = m_Targets[i].transform;
					m_TargetNames[i].transform.localScale    = Vector3.one;
					m_TargetNames[i].transform.localPosition = new Vector3( -width / 2 + 3 + 128, 0.0f, -1.0f);
				}

			}
			public void setGoalBoss()
			{
				String name = null;
				// The name comes from the mission's boss entry when there is one, otherwise from
				// cDuelBossData by id.
				cBoss b = cMissionData.instance.getMissionBoss(m_BossID);
				if (b == null)
				{
					name = cDuelBossData.getName(m_BossID);
				}
				else
				{
					name = b.name;
				}
				
				// -=-=-=-=-=-=-=-=-=-
				// 目的説明2行目
				// -=-=-=-=-=-=-=-=-=-
				m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_Boss_Title"), eOriginIs.CENTER);
				m_CaptionText.transform.parent        = m_CaptionBelt.transform;
				m_CaptionText.transform.localScale    = Vector3.one;

				// In forced tutorial mode the caption is centred and no time-limit line is
				// created.
				if(cBattleParam.IsTutorialForce())
				{
					m_CaptionText.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f); // チュートリアルだけど強制動作させてテキストを移動
				}
				else
				{
					m_CaptionText.transform.localPosition = new Vector3(0.0f, 16.0f, -1.0f);
					createTimeLimit();
				}
				
				// -=-=-=-=-=-=-=-=-=-
				// ターゲット部分を作成
				// -- 敵のノルマはアイコン化したため無い
				// -=-=-=-=-=-=-=-=-=-
				m_Targets     = new GameObject[ 1 ];
				m_TargetBelts = new GameObject[ 1 ];
				m_TargetIcons = new GameObject[ 1 ];
				m_TargetNames = new GameObject[ 1 ];
				m_TargetNormas= new GameObject[ 1 ];
				
				int i = 0;
				int width  = ENEMY_NORMA_WIDTH;		// この幅でターゲット一つ分の情報を表示する
				int height = 64;
				m_Targets[i] = new GameObject("target_boss");
				Rebirth1.Custom.Utility.set2D(m_Targets[i], eLayout.CENTER, new Vector3(426.0f, 384 + 68.0f * i, m_ZOffset + 1.0f), Vector3.zero, gameObject);
				m_Targets[i].transform.localPosition = new Vector3(0.0f, 320 - (384 + 68.0f * i), -4.0f);
				m_TargetBelts[i] = cHorizontalBar.createHorizontalBar(eHorizontalBar.GrayPlate, width, height, eOriginIs.CENTER, 1);
				m_TargetBelts[i].transform.parent        = m_Targets[i].transform;
				m_TargetBelts[i].transform.localScale    = Vector3.one;
				m_TargetBelts[i].transform.localPosition = Vector3.zero;
				// If no icon is returned for this boss, m_TargetIcons[0] stays null and the row
				// shows only the plate and name. m_TargetNormas[0] is never filled because
				// updateNorma handles only ENEMY.
				GameObject icon = cIconManager.GenerateObj(m_BossID, eOriginIs.LEFT_MIDDLE);
				if (icon != null)
				{
					m_TargetIcons[i] = icon;
					m_TargetIcons[i].transform.parent = m_Targets[i].transform;
					m_TargetIcons[i].transform.localScale    = Vector3.one;
					m_TargetIcons[i].transform.localPosition = new Vector3( -width / 2 + 3, 0.0f, -1.0f);
				}
				
				// ボス名前を表示
				m_TargetNames[i]= m_NormaTextGen.GenerateObj(name, eOriginIs.LEFT_MIDDLE);
				m_TargetNames[i].transform.parent        = m_Targets[i].transform;
				m_TargetNames[i].transform.localScale    = Vector3.one;
				m_TargetNames[i].transform.localPosition = new Vector3( -width / 2 + 3 + 128, 0.0f, -1.0f);
			}
			/// <summary>
			/// Goals without a time line keep the caption centred at y 0 on the belt.
			/// </summary>
			public void setGoalConvoy()
			{
				// -=-=-=-=-=-=-=-=-=-
				// 目的説明
				// -=-=-=-=-=-=-=-=-=-
				m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_Convoy_Title"), eOriginIs.CENTER);
				m_CaptionText.transform.parent        = m_CaptionBelt.transform;
				m_CaptionText.transform.localScale    = Vector3.one;
				m_CaptionText.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			}
			public void setGoalArrival2()
			{
				// -=-=-=-=-=-=-=-=-=-
				// 目的説明
				// -=-=-=-=-=-=-=-=-=-
				m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_Arrival2_Title"), eOriginIs.CENTER);
				m_CaptionText.transform.parent        = m_CaptionBelt.transform;
				m_CaptionText.transform.localScale    = Vector3.one;
				m_CaptionText.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			}
			public void setGoalArrival()
			{
				// -=-=-=-=-=-=-=-=-=-
				// 目的説明
				// -=-=-=-=-=-=-=-=-=-
				m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_Arrival_Title"), eOriginIs.CENTER);
				m_CaptionText.transform.parent        = m_CaptionBelt.transform;
				m_CaptionText.transform.localScale    = Vector3.one;
				m_CaptionText.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			}
			/// <summary>
			/// Uses the same two-line layout as ENEMY: caption at +16 and time limit at -16.
			/// </summary>
			public void setGoalTimeLimit()
			{
				// -=-=-=-=-=-=-=-=-=-
				// 目的説明
				// -=-=-=-=-=-=-=-=-=-
				m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_TimeLimit_Title"), eOriginIs.CENTER);
				m_CaptionText.transform.parent        = m_CaptionBelt.transform;
				m_CaptionText.transform.localScale    = Vector3.one;
				m_CaptionText.transform.localPosition = new Vector3(0.0f, 16.0f, -1.0f);
				createTimeLimit();
			}
			public void setGoalSurvival()
			{
				// -=-=-=-=-=-=-=-=-=-
				// 目的説明
				// -=-=-=-=-=-=-=-=-=-
				m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_Survival_Title"), eOriginIs.CENTER);
				m_CaptionText.transform.parent        = m_CaptionBelt.transform;
				m_CaptionText.transform.localScale    = Vector3.one;
				m_CaptionText.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			}
			public void setGoalCollect()
			{
				// -=-=-=-=-=-=-=-=-=-
				// 目的説明
				// -=-=-=-=-=-=-=-=-=-
				m_CaptionText = m_CaptionTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_Collect_Title"), eOriginIs.CENTER);
				m_CaptionText.transform.parent        = m_CaptionBelt.transform;
				m_CaptionText.transform.localScale    = Vector3.one;
				m_CaptionText.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
			}

			// 自動モードで使用
			// 一定時間後、スコープを自動で解除して遊びに出すのに使う
			public void startAutoMode()
			{
				// m_Time is reset here, so Update's opening animation starts at scale 0 from this
				// call.
				cLayout.SetScale(transform); // 強制的にサイズ調整を行う
				m_AutoMode = true;
				m_Time     = 0.0f;
			}
			// 手動スコープモードで使用
			// 敵を全滅させミッション達成した瞬間に一時的に使用
			public void setPauseMode()
			{
				// Turning auto mode off freezes Update's animation. The belt and each row are then
				// restored to full scale and to their setMissionData positions.
				m_AutoMode = false;
				transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				m_CaptionBelt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				if (m_Targets != null)
				{
					for (int i = 0; i < m_Targets.Length; i++)
					{
						if (m_Targets[i] != null)
						{
							m_Targets[i].transform.localScale    = Vector3.one;
							m_Targets[i].transform.localPosition = new Vector3(0.0f, 320 - (384 + 68.0f * i), -4.0f);
						}
					}
				}
			}

			/// <summary>
			/// Scales only the Y axis, so the belt and rows grow or shrink vertically around their
			/// origins.
			/// </summary>
			void Update()
			{
				m_Time += Time.deltaTime;
				
				if (m_AutoMode)
				{	// 場を自動作成するモード
					if (m_Time >= (AUTO_END_TIME - FADE_OUT_TIME))
					{	// フェードアウト
						// Example: at m_Time 2.05, s = 1 - (2.05 - 1.975) / 0.15 = 0.5.
						float s = 1.0f - (m_Time - (AUTO_END_TIME - FADE_OUT_TIME)) / FADE_OUT_TIME;
						// At the end, s is forced to 0 and auto mode is cleared, so
						// mbSupportView.createObj runs once.
						if (m_Time >= AUTO_END_TIME)
						{	// おわり
							m_AutoMode = false;
							s = 0.0f;
							mbSupportView.createObj();
						}
						m_CaptionBelt.transform.localScale = new Vector3(1.0f, s, 1.0f);
						if (m_Targets != null)
						{
							for (int i = 0; i < m_Targets.Length; i++)
							{
								m_Targets[i].transform.localScale = new Vector3(1.0f, s, 1.0f);
							}
						}
					}
					else
					{	// フェードイン
						// Example: at m_Time 0.1, s = 0.1 / 0.25 = 0.4. From 0.25 until the close
						// starts, s stays at 1.
						float s = Mathf.Clamp01(m_Time / FADE_IN_TIME);
						m_CaptionBelt.transform.localScale = new Vector3(1.0f, s, 1.0f);
						if (m_Targets != null)
						{
							for (int i = 0; i < m_Targets.Length; i++)
							{
								m_Targets[i].transform.localScale = new Vector3(1.0f, s, 1.0f);
							}
						}
					}
				}
			}

			/// <summary>
			/// The null check means the time line is built at most once, even though setGoalEnemy,
			/// setGoalBoss and setGoalTimeLimit all call this.
			/// </summary>
			void createTimeLimit()
			{
				// -=-=-=-=-=-=-=-=-=-
				// ターゲット部分を作成
				// -- 敵のノルマは無い
				// -=-=-=-=-=-=-=-=-=-
				if (m_TimeLimitText != null)
					return;

				float timeLimit = cMakeMap.TimeLimit;
				// 分、秒に変換
				string color = "[c#FF8000]"; // オレンジ
				// カウント変換
				string str = color + string.Format(Localization.Get("Text_On_Mission_GoalView_Limit_Time"), ((int)timeLimit / 60), ((int)timeLimit % 60));
				
				// 小ノルマ時間を表示
				m_TimeLimitText = m_NormaTextGen.GenerateObj(str, eOriginIs.CENTER);
				m_TimeLimitText.transform.parent        = m_CaptionBelt.transform;
				m_TimeLimitText.transform.localScale    = Vector3.one;
				// Placed under the raised caption at +16, inside the same belt.
				m_TimeLimitText.transform.localPosition = new Vector3( 0.0f, -16.0f, -1.0f);
			}
			public void updateNorma()
			{
				if (m_TimeLimitText != null)
				{	// 制限時間を表示
					// The remaining time is the limit minus elapsed chase time. Its colour is
					// orange at 30 seconds or more, yellow from 10 up to 30, and red below 10.
					float time = cMakeMap.TimeLimit - cMakeMap.ChaseTime;
					
					// 時間に応じて色を変える
					String color = "[c#FF8000]";	// オレンジ
					if (time < 10.0f)
					{
						color = "[c#FF0000]";		// 赤
					}
					else if (time < 30.0f)
					{
						color = "[c#FFFF00]";		// 黄色
					}
					
					// 分、秒に変換
					string str = color + string.Format(Localization.Get("Text_On_Mission_GoalView_Rest_Time"), ((int)time / 60), ((int)time % 60));
					// The existing text object is updated in place, so repeated calls create no
					// new objects.
					m_NormaTextGen.ChangeText(m_TimeLimitText, str, eOriginIs.CENTER);
				}

				if (m_Targets != null)
				{	// ターゲット
					switch(m_Goal)
					{
						case eMissionGoal.ENEMY:	// 敵を撃つ
						{
							int width  = ENEMY_NORMA_WIDTH;	// この幅でターゲット一つ分の情報を表示する
							int height = 64;
							for (int i = 0; i < m_Targets.Length; i++)
							{
								// Each call destroys the row's old count text and builds a new
								// one. With a goal of 10 and 7 defeated it shows "03". At zero or
								// below it shows the finish text.
								int s = m_TargetList[i].goalCount - m_TargetList[i].defeatedCount;
								cMisc.DestroyObj(ref m_TargetNormas[i]);
								if (s <= 0)
								{
									m_TargetNormas[i] = m_DetailTextGen.GenerateObj(Localization.Get("Text_On_Mission_GoalView_Norma_Finish"), eOriginIs.RIGHT_MIDDLE);
								}
								else
								{
									m_TargetNormas[i] = m_DetailTextGen.GenerateObj(string.Format(Localization.Get("Text_On_Mission_GoalView_Norma_Remain"), s.ToString("d2")), eOriginIs.RIGHT_MIDDLE);
								}
								m_TargetNormas[i].transform.parent        = m_Targets[i].transform;
								m_TargetNormas[i].transform.localScale    = Vector3.one;
								// The right-middle origin at 512 / 2 - 16 = 240 keeps the count 16
								// units inside the plate's right edge.
								m_TargetNormas[i].transform.localPosition = new Vector3( width / 2 - 16, 0.0f, -1.0f);
							}
							break;
						}
					}
				}
			}

			public static mbMissionGoalView createObj(GameObject parent, eMissionGoal goal, cChaseGoalEnemy[] target_list, eDuelBoss boss_id, float offset_z)
			{
				GameObject obj = new GameObject("mbMissionGoalView");
				// With no parent, the object stays at its default transform and offset_z is not
				// applied.
				if (parent != null)
				{
					obj.transform.parent = parent.transform;
					obj.transform.localScale    = Vector3.one;
					obj.transform.localPosition = new Vector3(0.0f, 0.0f, offset_z);
				}
				mbMissionGoalView v = obj.AddComponent<mbMissionGoalView>();
				// This is read after parenting so it holds the world z. It must be set before
				// setMissionData, whose set2D calls use it.
				v.m_ZOffset = obj.transform.position.z;
				v.setMissionData(goal, target_list, boss_id);

				return v;
			}
		}
	}
}
