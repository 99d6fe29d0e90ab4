/*
 * Plays a countdown of four number sprites, countf_3 down to countf_0, one each second, then
 * removes them two seconds after the last. createObj builds the object, applies the layout scale
 * and calls setup, which starts sequence. Each popup call makes a sprite from cChaseDuelAtlas and
 * starts its own popupSequence to fade it in, grow it and fade it out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.Duel;


namespace Rebirth1.Chase
{
	public class mbTimeUpCountDown : MonoBehaviour
	{
		/// <summary>
		/// Next number to show and also its slot in m_CountObjects; popup lowers it after each use,
		/// so it reaches -1 after the fourth.
		/// </summary>
		int m_Count = 3;

		GameObject[] m_CountObjects = new GameObject[4];


		/*=============================================================================*/
		/*! 初期化
		 */
		/*=============================================================================*/
		void setup()
		{
			StartCoroutine(sequence());
		}

		private IEnumerator sequence()
		{
			popup();
			// WaitForSeconds uses scaled time. Each sprite's own animation takes 0.15 + 0.8 + 0.25
			// = 1.2 s, so it overlaps the next number's by 0.2 s.
			yield return new WaitForSeconds(1.0f);
			popup();
			yield return new WaitForSeconds(1.0f);
			popup();
			yield return new WaitForSeconds(1.0f);
			popup();
			// The last sprite finishes at about 4.2 s, so by the cleanup at 5 s every sprite has
			// faded out.
			yield return new WaitForSeconds(2.0f);
			for (int i = 0; i < m_CountObjects.Length; i++) {
				if (m_CountObjects[i] != null) {
					GameObject.Destroy(m_CountObjects[i]);
					m_CountObjects[i] = null;
				}
			}
		}

		private void popup()
		{
			GameObject cnt = cChaseDuelAtlas.instance.GenerateObj("countf_" + m_Count.ToString(), eOriginIs.CENTER, 0, 0, false);
			cnt.transform.parent = transform;
			// Each later number gets a z one lower: 3 sits at -7 and 0 at -10.
			cnt.transform.localPosition = new Vector3(0f, 0.0f,-10+m_Count);
			cnt.transform.localScale = Vector3.one;
			m_CountObjects[m_Count] = cnt;

			// Starts fully transparent so popupSequence can fade it in.
			cAssist.changeColor(cnt, Color.clear);
			m_Count -= 1;
			StartCoroutine(popupSequence(cnt));
		}

		private IEnumerator popupSequence(GameObject obj)
		{
			{	// 表示
				float time = 0;
				const float wait = 0.15f;
				while (time < wait) {
					time += Time.deltaTime;
					// Clamping time makes the last frame of each stage land exactly on its end
					// value.
					if (time >= wait) time = wait;
					Color col = Color.white;
					col.a = time/wait;
					cAssist.changeColor(obj, col);
					yield return null;
				}
			}

			{	// 拡がる
				float time = 0.0f;
				const float wait = 0.8f;
				while (time < wait) {
					time += Time.deltaTime;
					if (time >= wait) time = wait;
					// Scale grows linearly from 1 to 2 over 0.8 s.
					float scale = time/wait + 1.0f;
					obj.transform.localScale = new Vector3(scale, scale, 1.0f);
					yield return null;
				}
			}
			{	// 消えていく
				float time = 0.0f;
				const float wait = 0.25f;
				while (time < wait) {
					time += Time.deltaTime;
					if (time >= wait) time = wait;
					Color col = Color.white;
					col.a = 1.0f - time/wait;
					cAssist.changeColor(obj, col);
					// Keeps growing at the previous stage's rate, from 2 to 2 + 0.25 / 0.8 =
					// 2.3125, while alpha drops to 0.
					float scale = time/0.8f + 2.0f;
					obj.transform.localScale = new Vector3(scale, scale, 1.0f);
					yield return null;
				}
			}
		}

		/*=============================================================================*/
		/*! 生成
		 */
		/*=============================================================================*/
		public static mbTimeUpCountDown createObj()
		{
			GameObject obj = new GameObject("mbTimeUpCountDown");
			mbTimeUpCountDown script = obj.AddComponent<mbTimeUpCountDown>();

			obj.transform.position = new Vector3( 0, 100, -245.0f );

			// レイアウト設定
			cLayout.SetScale( obj.transform );

            // setup starts the countdown right away, so it begins on creation without waiting for
            // Start.
            script.setup();

			return script;
		}
	}
}
