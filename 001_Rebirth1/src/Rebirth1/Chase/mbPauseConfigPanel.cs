/*
 * Runs a pause config screen where the player switches the gyro sensor on or off and taps Back.
 * createObj loads the prefab and calls setup, which builds the status label and back button,
 * shifts the bars and gyro buttons, and leaves the panel hidden. start shows it, registers tap
 * handlers and draws the current gyro state, and end releases those same three buttons and hides
 * it. Taps never close the panel themselves; they only store a choice that the caller polls
 * through select.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.Custom;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	//-------------------------------------------------
    public class mbPauseConfigPanel : MonoBehaviour
    {
		public UnityEngine.GameObject m_GyroOn;
		public UnityEngine.GameObject m_GyroOff;
		public UnityEngine.GameObject m_BgmBar;
		public UnityEngine.GameObject m_SeBar;
		public UnityEngine.GameObject m_VoiceBar;
		public UnityEngine.GameObject m_Title;

		public UnityEngine.GameObject m_Back;

        public UnityEngine.AudioClip m_Se;    // 音量調整デモ用ＳＥ

		private ePauseConfig m_Select;
		private cTextObj	m_TextGen;
		private GameObject	m_Text;

		/// <summary>
		/// Read-and-clear: each get returns the stored choice and resets it to None, so one Back
		/// tap is seen by a single read only.
		/// </summary>
		public ePauseConfig select
		{
			get
			{
				ePauseConfig buf = m_Select;
				m_Select = ePauseConfig.None;
				return buf;
			}
		}

		//=============================================
		//	外部からの制御
		//=============================================

		//=============================================
		//	初期化［開始］
		//=============================================
		public void start()
		{
			base.gameObject.SetActive(true);
			m_Select = ePauseConfig.None;

			// Tapping the button for the state already in effect does nothing, not even the sound.
			// Otherwise the saved setting and the live chase input flag are changed together
			// before the buttons are redrawn.
			cButtonReceiver.Regist(m_GyroOn, (cButtonInfo info) =>
			{
				if(info.m_stat == eButtonStat.TAP)
				{
					if(!GameSetting.GyroSensor)
					{
	                    cSe.PlayOneShot(m_Se);
						GameSetting.GyroSensor = true;
						cChaseInput.GyroSensor = true;
						updateGyroButton();
					}
				}
				return true;
			});

			cButtonReceiver.Regist(m_GyroOff, (cButtonInfo info) =>
			{
				if(info.m_stat == eButtonStat.TAP)
				{
					if(GameSetting.GyroSensor)
					{
	                    cSe.PlayOneShot(m_Se);
						GameSetting.GyroSensor = false;
						cChaseInput.GyroSensor = false;
						updateGyroButton();
					}
				}
				return true;
			});

			cButtonReceiver.Regist(m_Back, (cButtonInfo info) =>
			{
				if(info.m_stat == eButtonStat.TAP)
				{
					cSe.PlayOneShot(eSeId.CANCEL);
					m_Select = ePauseConfig.ReturnPause;
				}
				return true;
			});

			updateGyroButton();;
		}

		//=============================================
		//	終了
		//=============================================
		public void end()
		{
			cButtonReceiver.Release(m_GyroOn);
			cButtonReceiver.Release(m_GyroOff);
			cButtonReceiver.Release(m_Back);
			base.gameObject.SetActive(false);
		}

		private void updateGyroButton()
		{
			// Shifts the label height by the panel's scale. With localScale.x of 2 this is (50 -
			// 25) * 0.5 = 12.5, putting the label at y 112.5. At scale 1 it is 0.
			float adjust = (50.0f - 50.0f / base.transform.localScale.x) * 0.5f;
			// The button for the active setting is drawn at 1.25 scale and the other at 0.75. The
			// label text and its x position (163 when off, -163 when on) follow the setting.
			if(!GameSetting.GyroSensor)
			{
				m_GyroOn.transform.localScale = new Vector3(0.75f,0.75f,1.0f);
				m_GyroOff.transform.localScale = new Vector3(1.25f,1.25f,1.0f);
				m_TextGen.ChangeText(m_Text, Localization.Get("TextPause_Config_NowGyroOff"), eOriginIs.CENTER);
				m_Text.transform.localPosition = new Vector3(163, 100 + adjust, 0);
			}
			else
			{
				m_GyroOff.transform.localScale = new Vector3(0.75f,0.75f,1.0f);
				m_GyroOn.transform.localScale = new Vector3(1.25f,1.25f,1.0f);
				m_TextGen.ChangeText(m_Text, Localization.Get("TextPause_Config_NowGyroOn"), eOriginIs.CENTER);
				m_Text.transform.localPosition = new Vector3(-163, 100 + adjust, 0);
			}
		}

		private void setup()
		{
			cTextObjParam param = new cTextObjParam();

			// updateGyroButton writes to this generator and text object, so setup must have run
			// before start is called.
			m_TextGen = new cTextObj(param);
			m_Text = m_TextGen.GenerateObj(string.Empty, eOriginIs.CENTER);
			m_Text.transform.parent = this.transform;
			m_Text.transform.localPosition = new Vector3(0,100,0);

			// ============================================
			// 以下、pos位置調整するためのダミー
			m_BgmBar.transform.position = m_BgmBar.transform.position + new Vector3(0,-60,0);
			m_SeBar.transform.position = m_SeBar.transform.position + new Vector3(0,-60,0);
			m_VoiceBar.transform.position = m_VoiceBar.transform.position + new Vector3(0,-60,0);

			m_GyroOn.transform.position = m_GyroOn.transform.position + new Vector3(0,-50,0);
			m_GyroOff.transform.position = m_GyroOff.transform.position + new Vector3(0,-50,0);
			// ============================================

			m_Back = cHorizontalBar.createHorizontalBar(eHorizontalBar.GreenButton, 128.0f, 64.0f, eOriginIs.CENTER);
			m_Back.name = "BackButton";
			Custom.Utility.set2D(m_Back, eLayout.RIGHT, new Vector3(773.0f, 592.0f, -850.0f), Vector3.one, base.gameObject);
			GameObject mark_back_arrow = cChaseDuelAtlas.instance.GenerateObj("back_arrow", eOriginIs.CENTER);
			mark_back_arrow.transform.parent = m_Back.transform;
			mark_back_arrow.transform.localPosition = new Vector3(0, 0, -1);
			mark_back_arrow.transform.localScale = new Vector3(1, 1, 1);

			base.gameObject.SetActive(false);
		}

		public static mbPauseConfigPanel createObj()
		{
			const string path = "Assets/ABResources/ChaseUI4c/PausePanel/PauseConfigPanel.prefab";
			GameObject src = cResources.Load(path) as GameObject;
			GameObject res = Instantiate(src) as GameObject;
			mbPauseConfigPanel mb = res.GetComponent<mbPauseConfigPanel>();
			cLayout.SetScale(res.transform);
			res.transform.localPosition = new Vector3(0, 0, -850.0f);
			// setup runs once, at creation; start and end can then pair up for each showing.
			mb.setup();
			return mb;
		}
    }
}
