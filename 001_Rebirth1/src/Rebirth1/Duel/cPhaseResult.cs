/*
 * Plays the demo for the duel outcome held in Common.Result: win, loss, escape or mission clear,
 * with escort variants for a VIP enemy. MissionComplete and Lose run this phase twice, because
 * getNextPhase rewrites them to MissionResult and Regret and returns Result again for the looping
 * demo. update counts time and starts the win fanfare after 3.2 seconds. isEnd ends the phase by
 * result, by elapsed time or on a skip that onGUI detects.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Common;

namespace Rebirth1.Duel
{
	public class cPhaseResult : cDuelPhase
	{
		/// <summary>
		/// True while the win BGM is still due; cleared once update or a skip plays it.
		/// </summary>
		private bool m_fanfare;
		private GameObject m_Obj;

		public cPhaseResult()
		{
			m_fanfare = false;

			if (Common.isGuiDeterrence() == false) {
				m_Skip = new cSkipIcon(eLayout.RIGHT, new Vector3(775.0f, 592.0f, -100.0f));
			}
		}

		public override void update()
		{
			m_Time += Time.deltaTime;
			if (m_fanfare && m_Time >= 3.2f){
				cBgm.Play(eBgmId.BGM_WIN_RESULT);
				m_fanfare = false;
			}
		}

		public override bool isEnd()
		{
			if (m_Skipped) {
				return true;
			}
			if (Common.Debugger == null) {
				// Outside the debugger, Win and MissionResult end after 0.5 s and Regret ends at
				// once; other results wait for m_EndTime and an idle camera.
				if (Common.Result == eBattleResult.MissionResult || Common.Result == eBattleResult.Win) {
					return m_Time > 0.5f;
				}
				else if (Common.Result == eBattleResult.Regret) {
					return true;
				}
			}
			return (m_Time >= m_EndTime) && !Common.DuelCamera.isPlaying();
		}

		public override void start()
		{
			// Restores normal game speed before any result demo plays.
			Time.timeScale = 1.0f;

			m_Skipped = false;

			Common.Support.getGameObject().SetActive(false);
			cPauseManager.enable = false;

			switch (Common.Result)
			{
				case eBattleResult.Win:
					Common.RoadCreator.m_Loop = true;
					
					m_fanfare = true;
					// An m_Time of 100 makes update start the fanfare on the first frame and lets
					// isEnd's 0.5 s check pass at once outside the debugger.
					m_Time = 100.0f;
					if (Common.Enemy.isVip()) {
						Common.playDemo(eDemoLabel.mission_escort_defeat, true, true);
					} else {
						Common.DuelCamera.playAnimation(eDemoLabel.duel_defeat_player);
						Common.Player.playAnimation(eDemoLabel.duel_defeat_player);
						Common.Enemy.getGameObject().SetActive(false);
					}
					break;
				case eBattleResult.Lose:
					// game over
					cBgm.Stop();
					if (Common.Enemy.isVip()) {
						Common.playDemo(eDemoLabel.mission_escort_lose, true, true);
					} else if (Common.Enemy.isSpecialEscape()) {
						Common.DuelCamera.playAnimation(eDemoLabel.duel_escape_player);
						Common.Player.playAnimation(eDemoLabel.duel_escape_player);
						Common.Enemy.playAnimation(eDemoLabel.duel_escape_enemy);
						Common.EffectManager.playEffectAnimation(eDemoLabel.duel_escape_player);
					} else {
						Common.playDemo(eDemoLabel.duel_lose, true, false);
					}
					break;
				case eBattleResult.Regret:
					// game over after
					if (Common.Enemy.isVip()) {
						Common.playDemo(eDemoLabel.mission_escort_lose_loop, true, true);
					} else {
						Common.playDemo(eDemoLabel.duel_lose_loop, true, false);
					}
					break;
				// Continue shares the mission-clear demo and fanfare with MissionComplete.
				case eBattleResult.Continue:
				case eBattleResult.MissionComplete:
					// mission complete
					m_fanfare = true;
					if (Common.Enemy.isVip()) {
						Common.playDemo(eDemoLabel.mission_escort_clear, true, true);
						moveRoadLast();
					} else {
						Common.playDemo(eDemoLabel.mission_clear, true, false);
						moveRoadLast();						
					}
					break;
				case eBattleResult.MissionResult:
					// mission complete
					if (Common.Enemy.isVip()) {
						Common.playDemo( eDemoLabel.mission_escort_clear_loop, true, true );
						moveRoadLast();
					} else {
						Common.playDemo(eDemoLabel.mission_clear_loop, true, false);
						moveRoadLast();
					}
					break;
				default:
					// escape
					Common.DuelCamera.playAnimation(eDemoLabel.duel_escape_player);
					Common.Player.playAnimation(eDemoLabel.duel_escape_player);
					Common.Enemy.playAnimation(eDemoLabel.duel_escape_enemy);
					Common.EffectManager.playEffectAnimation(eDemoLabel.duel_escape_player);

					mbDuelMode.preloadChaseScene(eChaseEntry.None);
					break;
			}
		}

		public override void end()
		{
			if (m_Skip != null) {
				m_Skip.Destroy();
			}
			if (m_SePlayer != null) {
				m_SePlayer.Stop();
				m_SePlayer = null;
			}
			// Debugger runs restore the main road and stop its looping.
			if (Common.Debugger != null) {
				moveRoadDefault();
				Common.RoadCreator.m_Loop = false;
			}
			if (Common.Enemy.isVip()) {
				// ENEMY退場演出でバレットが消えてしまうのでここで再表示
				if (Common.Result == eBattleResult.Regret || (Common.Result == eBattleResult.Lose && m_Time > 3.0f)) {
					Common.EffectManager.SkipReload = true;
				}
			}
		}

		public override void onGUI()
		{
			if (!m_Skipped && m_Skip != null && m_Skip.isClicked()) {
				// A skip jumps m_Time to m_EndTime and plays any pending fanfare at once.
				m_Time = m_EndTime;
				m_Skipped = true;
				if (m_fanfare) {
					cBgm.Play(eBgmId.BGM_WIN_RESULT);
					m_fanfare = false;
				}
			}
			if (Common.Debugger != null && !Common.isGuiDeterrence()) {
				cLayout.GUILayoutLeft();
				GUIStyle s = new GUIStyle(GUI.skin.label);
				s.fontSize = 16;
				s.alignment = TextAnchor.UpperLeft;
				GUI.Label(new Rect(4, 616, 128, 24), m_Time.ToString("F4") + "sec", s);
			}
		}

		public override eSequence getNextPhase()
		{
			// MissionComplete and Lose each get one more Result pass with the loop demo. After
			// that, MissionResult and Regret fall through to Finalize.
			switch (Common.Result)
			{
				case eBattleResult.MissionComplete:
					Common.Result = eBattleResult.MissionResult;
					return eSequence.Result;
				case eBattleResult.Lose:
					Common.Result = eBattleResult.Regret;
					return eSequence.Result;
			}
			return eSequence.Finalize;
		}

		/// <summary>
		/// Swaps the active road to the finish road for the clear demos; moveRoadDefault swaps it
		/// back.
		/// </summary>
		private void moveRoadLast()
		{
			Common.MainRoad.SetActive(false);
			Common.FinishRoad.SetActive(true);
		}

		private void moveRoadDefault()
		{
			Common.MainRoad.SetActive(true);
			Common.FinishRoad.SetActive(false);
		}

		private float m_Time;
		private cSkipIcon m_Skip;
		iAudioPlayer m_SePlayer;
		private bool m_Skipped;
		private float m_EndTime = 1.0f;
	}
}
