/*
 * Shows chase mission progress. cMissionGoalPanel polls the map's goal enemies each frame. When a
 * goal's defeated count changes, it shows a "remaining N" plate with that enemy's icon, or a
 * completion text at zero, for three seconds; a goal that reaches its target is no longer tracked.
 * For ARRIVAL2 and SURVIVAL goals it also owns a cMissionGoalPanelDefeat, which polls the map's
 * total dead count and shows it on its own plate for three seconds after each change. Both read
 * static cMakeMap state in their constructors, so that state must be set first.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;

namespace Rebirth1.Chase {
	// Chaseの任務(倒す敵の数、撃破対象の数など)に関する情報
	public class cMissionGoalPanel
	{
		// actor component
		cTextObj m_genRem;
		eMissionGoal m_missionGoal;
		cChaseGoalEnemy[] m_goalEnemy;
		/// <summary>
		/// The last defeated count seen for each goal. It starts at -1 so the first poll always
		/// counts as a change.
		/// </summary>
		int[] w_defeatedCount;
		/// <summary>
		/// Goals already finished, which update skips from then on.
		/// </summary>
		bool[] w_compeleteds;

		GameObject m_remain;
		GameObject m_RestNumber;
		GameObject m_RestPrefix;
		GameObject m_Unit;
		GameObject m_Icon;
		GameObject m_FinishText;
		GameObject m_Window;

		int m_remainNum;
		/// <summary>
		/// Seconds the plate stays visible; -1 means hidden with no countdown running.
		/// </summary>
		float m_remainTime;

		cMissionGoalPanelDefeat m_DefeatPanel;

		// public interface

		public cMissionGoalPanel() {
			this.setupRemain();

			if (
				cMakeMap.m_MissionGoal == eMissionGoal.ARRIVAL2
				|| cMakeMap.m_MissionGoal == eMissionGoal.SURVIVAL
			) {
				m_DefeatPanel = new cMissionGoalPanelDefeat();
			}
		}

		/// <summary>
		/// Builds every plate part under one hidden root. The shared param's font size changes
		/// between generators: 32 for the number, 24 for the finish text, 16 for the prefix and 20
		/// for the unit.
		/// </summary>
		void setupRemain() {
			const int WID = 220;
			const int HEI = 64;

			cTextObjParam param = new cTextObjParam();
			param.fontSize = 32;
			param.align = BitmapFont.Renderer.Align.CENTER;
			m_genRem = new cTextObj(param);
			m_remain = new GameObject("Norma_Progress");

			// 数字
			m_RestNumber = m_genRem.GenerateObj(Localization.Get("Text_On_Mission_Count_Kill_Nokori"), eOriginIs.CENTER);
			m_RestNumber.transform.parent = m_remain.transform;
			m_RestNumber.transform.localScale = Vector3.one;
			m_RestNumber.transform.localPosition = new Vector3(48, 8, -Common.cCommonDialog.BEFORE);

			// 残り
			param.fontSize = 24;
			cTextObj t2 = new cTextObj(param);
			m_FinishText = t2.GenerateObj( Localization.Get("Text_On_Mission_Count_Kill_Complete"), eOriginIs.CENTER);
			m_FinishText.transform.parent = m_remain.transform;
			m_FinishText.transform.localScale = Vector3.one;
			m_FinishText.transform.localPosition = new Vector3(58, 0, -Common.cCommonDialog.BEFORE);

			// 残り
			param.fontSize = 16;
			cTextObj t = new cTextObj(param);
			m_RestPrefix = t.GenerateObj( Localization.Get("Text_On_Mission_Count_Ato"), eOriginIs.CENTER_BOTTOM);
			m_RestPrefix.transform.parent = m_remain.transform;
			m_RestPrefix.transform.localScale = Vector3.one;
			m_RestPrefix.transform.localPosition = new Vector3(48, 12, -Common.cCommonDialog.BEFORE);

			// 体
			param.fontSize = 20;
			t = new cTextObj(param);
			m_Unit = t.GenerateObj( Localization.Get("Text_On_Mission_Count_Kill_Number"), eOriginIs.CENTER_BOTTOM);
			m_Unit.transform.parent = m_remain.transform;
			m_Unit.transform.localScale = Vector3.one;
			m_Unit.transform.localPosition = new Vector3(90, -20, -Common.cCommonDialog.BEFORE);

			// ウインドウ
			m_Window = Duel.cHorizontalBar.createHorizontalBar(Duel.eHorizontalBar.GrayPlate, WID, HEI, eOriginIs.CENTER);
			m_Window.transform.parent = m_remain.transform;
			m_Window.transform.localScale = Vector3.one;
			m_Window.transform.localPosition = Vector3.zero;

			// ルートの位置
			{
				float x = 426;
				float y = 142;
				float z = -100;
				Transform t1 = m_remain.transform;
				cLayout.SetPosition(t1, eLayout.CENTER, x, y, z);

				// スケールを補正
				t1.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				cLayout.SetScale(t1);
			}

			m_remain.SetActive(false);
			m_remainTime = -1;
			m_remainNum = -1;

			// 目的のセットアップ
			m_goalEnemy = cMakeMap.m_GoalEnemy;
			if( m_goalEnemy != null )
			{
				int goalEnemyCount = m_goalEnemy.Length;
				w_defeatedCount = new int[ goalEnemyCount ];
				w_compeleteds = new bool[ goalEnemyCount ];
				for( int i = 0; i < goalEnemyCount; i ++ )
				{
					// -1 never equals a real count, so the first update sees a change for every
					// goal.
					w_defeatedCount[ i ] = -1;
					w_compeleteds[ i ] = false;
				}
			}
		}

		// 目的の残りを表示
		public void startRemain(eChaseEnemy enemy_id, int num) {
			string str = null;
			// Positive counts show the number, prefix and unit; zero shows only the finish text;
			// negative counts hide the plate.
			if (num > 0) {// 残り表示
				m_FinishText.SetActive( false );
				m_RestNumber.SetActive( true );
				m_RestPrefix.SetActive( true );
				m_Unit.SetActive( true );
				// Two-digit yellow number, so 5 is shown as 05.
				str = string.Format("[c#FFC600]{0:00}", num);
				m_genRem.ChangeText(m_RestNumber, str, eOriginIs.CENTER_TOP);
				m_remain.SetActive(true);
				// The old icon is destroyed first, so repeated calls never stack icons.
				cMisc.DestroyObj(ref m_Icon);
				m_Icon = cIconManager.GenerateObj(enemy_id, eOriginIs.RIGHT_MIDDLE);
				if (m_Icon != null) {
					m_Icon.transform.parent = m_remain.transform;
					m_Icon.transform.localPosition = new Vector3(32, 0, -Common.cCommonDialog.BEFORE);
					m_Icon.transform.localScale = Vector3.one;
				}
				m_remainTime = 3;
			}
			else if( num == 0 )
			{
				m_FinishText.SetActive( true );
				m_RestNumber.SetActive( false );
				m_RestPrefix.SetActive( false );
				m_Unit.SetActive( false );
				m_remain.SetActive(true);
				cMisc.DestroyObj(ref m_Icon);
				m_Icon = cIconManager.GenerateObj(enemy_id, eOriginIs.RIGHT_MIDDLE);
				if (m_Icon != null) {
					m_Icon.transform.parent = m_remain.transform;
					m_Icon.transform.localPosition = new Vector3(32, 0, -Common.cCommonDialog.BEFORE);
					m_Icon.transform.localScale = Vector3.one;
				}
				m_remainTime = 3;
			} else {// 非表示
				m_remain.SetActive(false);
				m_remainTime = -1;
			}
		}

		public void update() {
			if( m_DefeatPanel != null )
			{
				m_DefeatPanel.update();
			}

			// 残れる時間
			if (m_remainTime > 0) {
				// The countdown runs only while positive; the frame it drops below zero hides the
				// plate, and the negative value then stops it.
				m_remainTime -= Time.deltaTime;
				if (m_remainTime < 0) {// 見えなくする
					m_remain.SetActive(false);
				}
			}

			// 目的に応じた出し方
			// ゴールが複数いて、それぞれが順不同に破壊していくので管理が大変
			if( m_goalEnemy != null )
			{
				for( int goalIndex = 0; goalIndex < m_goalEnemy.Length; goalIndex ++ )
				{
					cChaseGoalEnemy chaseGoalEnemy = m_goalEnemy[ goalIndex ];
					// For example, a goal of 10 with 7 defeated leaves 3.
					int remainsForComp = chaseGoalEnemy.goalCount - chaseGoalEnemy.defeatedCount;
					int s = chaseGoalEnemy.defeatedCount;
					bool show_f = false;
					//一度クリアしたものは数えなくていいので、除外対象に入れる
					if(w_compeleteds[goalIndex] == false)
					{
						if( w_defeatedCount[ goalIndex ] != chaseGoalEnemy.defeatedCount )
						{
							w_defeatedCount[ goalIndex ] = chaseGoalEnemy.defeatedCount;
							//倒した数が目標数を越えた。クリア
							if( w_defeatedCount[ goalIndex ] >= chaseGoalEnemy.goalCount )
							{
								w_compeleteds[ goalIndex ] = true;
								//0以下なら完了
								remainsForComp = 0;
							}
							show_f = true;
						}
					}
					
					// s > 0 keeps the first change, from -1 to a count of 0, from showing
					// anything.
					if( show_f && s > 0 )
					{
						// A goal that reaches or passes its target shows 0 here, which selects the
						// completion text.
						startRemain( ( eChaseEnemy )m_goalEnemy[ goalIndex ].enemyId, remainsForComp );
					}
				}
			}
		}
	}

	/// <summary>
	/// A separate plate that shows the map's total dead count, placed at the same centered position
	/// as the remaining plate.
	/// </summary>
	public class cMissionGoalPanelDefeat {
		cTextObj m_TextGen;

		GameObject m_Base;
		GameObject m_DefeatNumber;
		GameObject m_Caption;
		GameObject m_Window;

		/// <summary>
		/// The last total dead count seen; -1 makes the first update call show.
		/// </summary>
		int m_RemainNumber;
		float m_RemainTime;

		public cMissionGoalPanelDefeat() {
			cTextObjParam param = new cTextObjParam();
			param.fontSize = 48;
			param.align = BitmapFont.Renderer.Align.CENTER;

			m_TextGen = new cTextObj(param);
			m_Base = new GameObject("Defeat_Number");

			// 角度や座標を面倒見るスクリプト
			m_Base.AddComponent<mbDefeatNumber>();

			// 数字
			m_DefeatNumber = m_TextGen.GenerateObj("[e黒]00", eOriginIs.CENTER);
			m_DefeatNumber.transform.parent = m_Base.transform;
			m_DefeatNumber.transform.localScale = Vector3.one;
			m_DefeatNumber.transform.localPosition = new Vector3(0f, 0f, -Common.cCommonDialog.BEFORE * 3);

			// 文字
			param.fontSize = 22;
			cTextObj t = new cTextObj(param);
			m_Caption = t.GenerateObj( Localization.Get("Text_On_Mission_Count_Gekihasuu"), eOriginIs.CENTER);
			m_Caption.transform.parent = m_Base.transform;
			m_Caption.transform.localScale = Vector3.one;
			m_Caption.transform.localPosition = new Vector3(0f, 16f, -Common.cCommonDialog.BEFORE);

			// ウインドウ
			const int W = 128;
			const int H = 36;
			m_Window = cCommonWindow3.GenerateObj(W, H, eOriginIs.CENTER);
			m_Window.transform.parent = m_Base.transform;
			m_Window.transform.localScale = Vector3.one;
			m_Window.transform.localPosition = new Vector3(0f, 16, 0f);

			// ルートの位置
			{
				float x = 426;
				float y = 142;
				float z = -100;
				Transform t1 = m_Base.transform;
				cLayout.SetPosition(t1, eLayout.CENTER, x, y, z);
				
				// スケールを補正
				t1.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				cLayout.SetScale(t1);
			}

			m_Base.SetActive(false);
			m_RemainTime = -1;
			m_RemainNumber = -1;
		}

		// 目的の残りを表示
		public void show(int num) {
			string str = null;
			// Counts of 0 or less change nothing, so the plate stays hidden until the first
			// defeat.
			if (num > 0) {
				m_TextGen.ChangeText(m_DefeatNumber, "[e黒]" + num.ToString() , eOriginIs.CENTER_TOP);
				m_Base.SetActive(true);
				m_RemainTime = 3;
			}
		}

		public void update() {
			// 残れる時間
			if (m_RemainTime > 0) {
				m_RemainTime -= Time.deltaTime;
				if (m_RemainTime < 0) {// 見えなくする
					m_Base.SetActive(false);
				}
			}

			// Polls the static total each frame and redisplays only when it changes.
			if (cMakeMap.m_TotalDeadCount != m_RemainNumber) {
				m_RemainNumber = cMakeMap.m_TotalDeadCount;
				this.show(m_RemainNumber);
			}
		}
	}
}
