/*
 * Shows a tutorial finger animation when the chase reaches a set distance and freezes the game
 * until the player does the gesture shown. Update watches cMakeMap.TotalDistance and, on the frame
 * it passes m_Distance - m_CheckLength, switches CurrentType to the reserved gesture and starts
 * coroutineWait. That coroutine sets Time.timeScale to 0, pauses sound effects and pause handling,
 * and calls updateManual each frame, which advances the animation and input on real time. When the
 * matching jump, slide or floor tap is seen, it hides the finger and restores every saved setting.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	public class mbTutorialFinger : MonoBehaviour
	{
		public static string		PrefabPath = "Assets/Fixdata/Alfa/GUIEffect/Prefab/Tutorial/Tutorial_FingerAction.prefab";

		/// <summary>
		/// Values other than None index m_Objects, so it needs the SwipeUp, SwipeDown and Tap
		/// objects at 0, 1 and 2.
		/// </summary>
		public enum eFingerType
		{
			None = -1,
			SwipeUp,
			SwipeDown,
			Tap,
		}

		public GameObject[]			m_Objects;
		public eFingerType			m_ReserveType	= eFingerType.None;
		public float				m_Distance;
		public float				m_CheckLength;
		public cMakeMap				m_MakeMap;
		public int					m_Position;
		public bool					m_Pause			= false;
		public float				m_LifeTime		= 5.0f;

		private eFingerType			m_Type			= eFingerType.None;
		private cChaseInput			m_Input;
		private float				m_LastDistance;
		private float				m_Time;
		private float				m_PrevTime;

		void Start()
		{
			m_Input = new cChaseInput();
			m_Input.isNeglectPlayerMode = true;
		}

		/// <summary>
		/// Switching deactivates the old gesture object, activates the new one and restarts the
		/// animation clock; setting the same type again changes nothing, not even the clock.
		/// </summary>
		public eFingerType CurrentType
		{
			set {
				if (m_Type == value)
					return;

				if (m_Type != eFingerType.None) {
					m_Objects[(int)m_Type].SetActive(false);
				}

				m_Type = value;

				if (m_Type != eFingerType.None) {
					m_Objects[(int)m_Type].SetActive(true);
				}

				m_Time = 0.0f;
				m_PrevTime = Time.realtimeSinceStartup;
			}
			get {
				return m_Type;
			}
		}

		/// <summary> 常にUpdateし、アニメーションは常に時間で動くようにする。 </summary>
		public void updateManual()
		{
			// Uses real time because coroutineWait sets Time.timeScale to 0, which makes
			// Time.deltaTime 0.
			float time = Time.realtimeSinceStartup;
			float delta = time - m_PrevTime;
			m_PrevTime = time;
			m_Time += delta;

			if (m_Input != null) {
				m_Input.Update(delta);
			}

			if (m_Type == eFingerType.Tap && m_MakeMap != null) {
				cChaseCamera cam = m_MakeMap.ChaseCamera;
				Vector2 pos;
				// During a Tap prompt, when _anywhereClickDown reports true its position becomes a
				// ray handed to the chase camera's floor test; coroutineWait ends once
				// ChasePlayer.TappedFloor is true.
				if ((cam != null) && Duel.Common._anywhereClickDown( out pos ) ){
					Ray ray = cChaseCamera.TrueCamera.camera.ScreenPointToRay( new Vector3(pos.x, pos.y, 0.0f) );
					cam.GetFloorPosition( ray, true );
				}
			}

			if (m_Type == eFingerType.None) {
				return;
			}

			GameObject obj = m_Objects[(int)m_Type];
			Animation anim = obj.animation;
			if (anim != null) {
				foreach (AnimationState state in anim) {
					AnimationClip clip = state.clip;
					if (clip != null) {
						float anim_length = clip.length;
						// Wraps by one clip length per call: with a 1.0 s clip, m_Time 1.2 becomes
						// 0.2 before being applied.
						if (m_Time > anim_length) {
							m_Time -= anim_length;
						}
						state.time = m_Time;
					}
				}
			}
		}

		private IEnumerator coroutineWait()
		{
			bool pmEnable = cPauseManager.enable;
			cPauseManager.enable = false;

			transform.localScale = Vector3.one;
			cLayout.SetScale( gameObject.transform );
			cLayout.SetPosition( transform, eLayout.CENTER, 426.5f, 320.0f, -500.0f );

			mbChaseTextBox.ePauseMode button_mode = mbChaseTextBox.m_PauseMode;
			mbChaseTextBox.m_PauseMode = mbChaseTextBox.ePauseMode.PAUSE_OTHER;
			// One frame passes with the new pause mode before sound effects are paused and time is
			// stopped.
			yield return null;
			mbChaseAudioPause.PauseSeAll( m_MakeMap.gameObject );
			cChaseSe.PlaySlot( m_MakeMap.GetAC(cMakeMap.eACID.SE_SYS_INFO), false );
			float ts = Time.timeScale;
			// The old time scale is kept in ts and put back once the gesture is done.
			Time.timeScale = 0.0f;
			bool loop = true;
			while (loop) {
				updateManual();

				bool error = false;
				switch (m_Type) {
				case eFingerType.SwipeUp:
					if (m_Input == null) {
						error = true;
						break;
					}
					loop = !m_Input.isJump;
					if (!loop && m_MakeMap != null) {
						m_MakeMap.InputJump = true;
					}
					break;
				case eFingerType.SwipeDown:
					if (m_Input == null) {
						error = true;
						break;
					}
					loop = !m_Input.isSlide;
					if (!loop && m_MakeMap != null) {
						m_MakeMap.InputSlide = true;
					}
					break;
				case eFingerType.Tap:
					if (m_Input == null || m_MakeMap == null) {
						error = true;
						break;
					}
					loop = !m_MakeMap.ChasePlayer.TappedFloor;
					break;
				default:
					error = true;
					break;
				}

				// With no input, no map or an unexpected type, the wait falls back to ending on
				// any click.
				if (error) {
					loop = !Duel.Common.anywhereClick();
				}
				yield return null;
			}

			// For Tap the finger stays one extra frame before it is hidden.
			if (CurrentType == eFingerType.Tap) {
				yield return null;
			}
			CurrentType = eFingerType.None;

			mbChaseAudioPause.ResumeSeAll( m_MakeMap.gameObject );
			Time.timeScale = ts;
			cPauseManager.enable = pmEnable;
			mbChaseTextBox.m_PauseMode = button_mode;
		}

		public void Update()
		{
			if (m_ReserveType == eFingerType.None) {
				return;
			}

			if (m_MakeMap == null)
			{
				return;
			}

			// Fires only on the frame the distance crosses the threshold: with m_Distance 500 and
			// m_CheckLength 50, a move from 440 to 455 passes 450 and starts the prompt. Since
			// m_LastDistance starts at 0, a threshold of 0 or less never fires.
			float check = m_Distance - m_CheckLength;
			float current = m_MakeMap.TotalDistance;
			if( check > m_LastDistance && check <= current )
			{
				CurrentType = m_ReserveType;
				if (m_ReserveType == eFingerType.Tap) {
					// Cleared so a tap registered before the prompt does not end the wait at once.
					m_MakeMap.ChasePlayer.TappedFloor = false;
				}
				// Reset so each reservation shows only once.
				m_ReserveType = eFingerType.None;
				StartCoroutine( coroutineWait() );
			}
			m_LastDistance = current;
		}
	}
}
