/*
 * Runs the mission opening demo as the steps Enemy, Player and optionally Support, ending at
 * m_EndStep. start chooses the end step and plays the enemy intro, an escort demo for a VIP enemy,
 * or the support attack straight away when mission start is skipped. update moves to the next step
 * whenever the duel camera stops, and starts a 0.25-second fade near the end or after a skip click
 * detected by onGUI. isEnd waits for that fade or the final camera animation. end shows the hidden
 * characters again and destroys the 2D objects and caption.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Chase;

namespace Rebirth1.Duel
{
	public class cPhaseMissionStart : cDuelPhase
	{
		/// <summary>
		/// Declared in play order; m_CurrentStep defaults to Enemy, the first member.
		/// </summary>
		private enum eStep
		{
			Enemy,
			Player,
			Support
		}

		public cPhaseMissionStart()
		{
			if (Common.isGuiDeterrence() == false) {
				// With GUI deterred there is no skip icon, so m_Skip stays null and is checked
				// before each use.
				m_Skip = new cSkipIcon(eLayout.RIGHT, new Vector3(775.0f, 592.0f, -100.0f));
			}

			m_Player2D = null;
			m_Enemy2D= null;

			cBattleParam.TutorialLogging(GameEnum.TutorialLogValue.PrologueMissionFirstPlay);
		}

		public override void update()
		{
			m_Time += Time.deltaTime;

			// Once the enemy intro camera stops, the step becomes Player. The player intro plays
			// only in debugger runs or on stage 1; otherwise the camera stays idle.
			if (m_CurrentStep == eStep.Enemy && !Common.DuelCamera.isPlaying()) {
				m_CurrentStep = eStep.Player;

				if (Common.Debugger != null || cBattleParam.IsStage1st()) {
					if (m_Enemy2D != null) {
						m_Enemy2D.SetActive(false);
					}
					if(m_Player2D != null) {
						m_Player2D.SetActive(true);
						for(int iWork = 0; iWork < m_Player2D.transform.childCount; iWork++ ){
							m_Player2D.transform.GetChild(iWork).gameObject.SetActive(true);
						}
						Animator[] myCtrl = m_Player2D.GetComponentsInChildren<Animator>();
						foreach(Animator myAnim in myCtrl){
							myAnim.Play("Action");
						}
					}
					Common.Player.getGameObject().SetActive(true);
					Common.Enemy.getGameObject().SetActive(false);
					Common.DuelCamera.playAnimation(eDemoLabel.mission_start_player);
					Common.Player.playAnimation(eDemoLabel.mission_start_player);
					Common.EffectManager.playEffectAnimation(eDemoLabel.mission_start_player);
				}
			}

			// The camera is idle after a Player step that finished or played nothing, so a Support
			// end step starts the support demo here.
			if (!Common.DuelCamera.isPlaying() && m_CurrentStep == eStep.Player && m_EndStep != eStep.Player) {
				playSupport();
			}

			if (!m_Fading) {
				float time = Common.DuelCamera.getAnimationTime(eDemoLabel.mission_start_player.ToString());
				float length = Common.DuelCamera.getAnimationLength(eDemoLabel.mission_start_player.ToString());
				// Fading starts on a skip, or at the end step once the mission_start_player camera
				// clip is within 0.3 s of its end, e.g. at 3.7 s of a 4.0 s clip.
				if (m_Skipped || (m_CurrentStep == m_EndStep && time + 0.3f >= length)) {
					m_Fading = true;
					cScreen.FadeOut(0.25f);
				}
			}
		}

		public override bool isEnd()
		{
			// While fading, the phase ends only after the fade finishes. Without a fade, it needs
			// the end step reached and the camera idle.
			if (m_Fading) {
				if (cScreen.IsFadeExec()) {
					return false;
				}
				else if (cScreen.IsFade()) {
					return true;
				}
			}
			if (m_CurrentStep != m_EndStep) {
				return false;
			}
			return !Common.DuelCamera.isPlaying();
		}

		public override void start()
		{
			// A support demo after mission start extends the sequence to the Support step.
			if (cBattleParam.checkSupportDemo(eSupportDemoTiming.AfterPlayerMissionStart)) {
				m_EndStep = eStep.Support;
			}
			// Skipping mission start plays the support attack at once, so the phase ends after
			// that camera animation.
			if (mbDuelMode.Settings.SkipMissionStart) {
				m_EndStep = eStep.Support;
				playSupport();
			}
			else {
				// A VIP enemy uses the escort demo and starts at the Player step, which passes
				// over the enemy intro.
				if (Common.Enemy.isVip()) {
					Common.playDemo( eDemoLabel.mission_escort_start, true, true );
					m_CurrentStep = eStep.Player;
				}
				else {
					Common.DuelCamera.playAnimation(eDemoLabel.mission_start_enemy);
					Common.Enemy.playAnimation(eDemoLabel.mission_start_enemy);
					Common.EffectManager.playEffectAnimation(eDemoLabel.mission_start_enemy);
					Common.Player.getGameObject().SetActive(false);
				}
				Common.Support.getGameObject().SetActive(false);
			}
			if (m_Enemy2D != null) {
				m_Enemy2D.SetActive(true);
				for(int iWork = 0; iWork < m_Enemy2D.transform.childCount; iWork++ ){
					m_Enemy2D.transform.GetChild(iWork).gameObject.SetActive(true);
				}
				Animator[] myCtrl = m_Enemy2D.GetComponentsInChildren<Animator>();
				foreach(Animator myAnim in myCtrl){
					myAnim.Play("Action");
				}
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
			// Characters hidden during the intro steps are shown again for the next phase.
			Common.Enemy.getGameObject().SetActive(true);
			Common.Player.getGameObject().SetActive(true);

			if( m_Player2D != null ) {
				GameObject.Destroy(m_Player2D);
			}
			if( m_Enemy2D != null ) {
				GameObject.Destroy(m_Enemy2D);
			}
			if (Common.Debugger != null) {
				cScreen.FadeSet(0.0f);
			}
			Custom.Utility.destroy(ref m_Caption);
		}

		public override void onGUI()
		{
			if (Common.Debugger != null && !Common.isGuiDeterrence()) {
				cLayout.GUILayoutLeft();
				GUIStyle s = new GUIStyle(GUI.skin.label);
				s.fontSize = 16;
				s.alignment = TextAnchor.UpperLeft;
				GUI.Label(new Rect(4, 616, 128, 24), m_Time.ToString("F4") + "sec", s);
			}
			if (!m_Skipped && m_Skip != null && m_Skip.isClicked()) {
				m_Skipped = true;
			}
		}

		public override eSequence getNextPhase()
		{
			return eSequence.Finalize;
		}

		private void playSupport()
		{
			// Hides the enemy, shows the support and plays the support union's attack on the
			// effect, camera, player and support. A caption appears only if its localized text
			// exists.
			m_CurrentStep = eStep.Support;

			Common.Enemy.getGameObject().SetActive(false);
			Common.Support.getGameObject().SetActive(true);
			string attackName = Common.Support.getUnion().getAttack().ToString();
			Common.EffectManager.playEffectAnimationExtension("duel_attack_" + attackName);
			Common.DuelCamera.playAnimationExtension("duel_attack_" + attackName);
			Common.Player.playAnimationExtension("duel_attack_" + attackName);
			Common.Support.playAnimationExtension("duel_attack_" + attackName);

			{
				string key = "DuelAttack_" + attackName;
				string text = Localization.Get(key);

				if (text != key) {		// キャプションが存在する
					Vector2 pos = new Vector2( 426.5f, 140.0f );
					if( Common.DemoParamSupport != null ) {
						pos = Common.DemoParamSupport.CaptionPosition;
					}
					m_Caption = mbActionPanel.create(text, null);
					cLayout.SetPosition( m_Caption.transform, eLayout.CENTER, pos.x, pos.y, -220.0f );
				}
			}
		}

		private eStep m_CurrentStep;
		private eStep m_EndStep = eStep.Player;
		private float m_Time;
		private cSkipIcon m_Skip;
		private bool m_Skipped;
		private bool m_Fading;
		iAudioPlayer m_SePlayer;
		GameObject m_Player2D;
		GameObject m_Enemy2D;		
		GameObject m_Caption;
	}
}
