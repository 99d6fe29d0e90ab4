/*
 * Pins this object's pose while the switch is on, by writing back a captured local rotation and
 * world position every LateUpdate, and can move the duel camera view off this camera onto the
 * other one.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Duel {
	/**
	 * カメラ制御
	 */
	public class mbAnimationKeep : MonoBehaviour
	{
		// スイッチ
		public enum FLAG {
			TRUE,
			FALSE,
		}
		
		// メンバ変数
		private FLAG m_Enable = FLAG.FALSE;
		private Quaternion m_Rotation;
		private Vector3    m_Position;
		
		// スイッチ
		public void setAnimationKeepEnable(FLAG sw) {
			// The pose is captured only on an off-to-on change, so switching on again while
			// already on keeps the first pose.
			if (sw == FLAG.TRUE && m_Enable == FLAG.FALSE) {
				m_Rotation = transform.localRotation;
				m_Position = transform.position;
			}
			m_Enable = sw;
		}
		
		// 回転を元に戻す
		void LateUpdate()
		{
			if (m_Enable == FLAG.FALSE) return;

			transform.localRotation = m_Rotation;
			transform.position      = m_Position;
		}
		
		// リリース
		public void relieveCamera()
		{
			if (Common.DuelCamera.MainCamera == this.gameObject) {
				Common.DuelCamera.changeSub();
			}
			else
			if (Common.DuelCamera.SubCamera == this.gameObject) {
				Common.DuelCamera.changeMain();
			}
		}
	}

}
