/*
 * Shows a brief "time left" banner that animates and then removes its parts. createObj makes the
 * host object and calls setup, then places the host at a fixed world position. setup builds three
 * sprites: a label, a number and a unit. It lays them out so the whole row is centred on the host,
 * chooses a colour, and starts the sequence coroutine. sequence fades the row in, enlarges it,
 * fades it out while it keeps growing, and then destroys the three child sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	public class mbHurryUp : MonoBehaviour
	{
		const string NumberAtlasPrefix = "countf_glay_";

		float m_Time;
		GameObject m_NumberTextObject;
		GameObject m_RestTextObject;
		GameObject m_UnitTextObject;
		Color m_FontColor = Color.white;

		/// <summary>
		/// The label and unit widths come from the atlas info, and the number width comes from
		/// calcLength, so the layout below stays centred for any digit count.
		/// </summary>
		void setup(float rest_seconds)
		{
			string nameText = "countf_left";
			cAtlasInfo restTextInfo = cChaseDuelAtlas.instance.GetInfo(nameText);
			GameObject restTextGameObject = cChaseDuelAtlas.instance.GenerateObj(nameText, eOriginIs.LEFT_MIDDLE, 0, 0, false);

			int columnSeconds = 0;
			bool isMinute = false;
			// Sixty seconds or more shows whole minutes rounded down; for example 150 shows 2 min.
			if (rest_seconds >= 60)
			{
				columnSeconds = (int)(rest_seconds / 60);
				if( columnSeconds == 0 )
				{
					columnSeconds = 1;
				}
				isMinute = true;
			}
			else
			{
				// Under a minute rounds to the nearest ten seconds: 44 becomes (49/10)*10 = 40, 45
				// becomes 50, and anything below 5 becomes 0.
				columnSeconds = (int)((rest_seconds + 5) / 10) * 10;
			}

			string unitText = isMinute ? "countf_min" : "countf_sec";
			cAtlasInfo unitTextInfo = cChaseDuelAtlas.instance.GetInfo(unitText);
			GameObject unitTextGameObject = cChaseDuelAtlas.instance.GenerateObj(unitText, eOriginIs.LEFT_MIDDLE, 0, 0, false);

			// 数字作成
			GameObject numberTextGameObject = cEnemyDamagePanel.createNumber(NumberAtlasPrefix, columnSeconds, eOriginIs.LEFT_MIDDLE, false, false);

			// 全長を求める
			float numberTextLength= cEnemyDamagePanel.calcLength(NumberAtlasPrefix, columnSeconds);
			// The label's left edge goes at minus half the total width, the number follows the
			// label, and the unit follows the number; with widths 100, 40 and 60 the total is 200,
			// so the parts start at -100, 0 and 40.
			float tottalLength = restTextInfo.texWid + unitTextInfo.texWid + numberTextLength;

			// スケール設定 + 実体化してオフセット設定
			restTextGameObject.transform.parent = transform;
			restTextGameObject.transform.localScale = Vector3.one;
			restTextGameObject.transform.localPosition = new Vector3(-tottalLength / 2, 0, 0);

			unitTextGameObject.transform.parent = transform;
			unitTextGameObject.transform.localScale = Vector3.one;
			unitTextGameObject.transform.localPosition = new Vector3(-tottalLength / 2 + restTextInfo.texWid + numberTextLength, 0, 0);

			numberTextGameObject.transform.parent = transform;
			numberTextGameObject.transform.localScale = Vector3.one;
			numberTextGameObject.transform.localPosition = new Vector3(-tottalLength / 2 + restTextInfo.texWid, 0, 0);

			// Only the seconds display changes colour: 10 or less is red, 11 to 30 is yellow, and
			// higher values and all minute displays stay white.
			if(!isMinute )
			{
				if( columnSeconds <= 10 ) {
					m_FontColor = Color.red;
				} else if( columnSeconds <= 30 ) {
					m_FontColor = Color.yellow;
				}
			}

			m_UnitTextObject = unitTextGameObject;
			m_RestTextObject = restTextGameObject;
			m_NumberTextObject = numberTextGameObject;

			// 再生
			StartCoroutine(sequence());
		}

		/// <summary>
		/// Each phase adds Time.deltaTime and clamps at its end time, so the last frame lands
		/// exactly on the final alpha or scale. changeColor on the host applies the colour to the
		/// child sprites.
		/// </summary>
		IEnumerator sequence()
		{
			// 現れる
			{
				float time = 0;
				const float wait = 0.15f;
				while( time<wait ) {
					time += Time.deltaTime;
					if( time>=wait ) {
						time = wait;
					}
					Color col = m_FontColor;
					col.a = time / wait;

					cAssist.changeColor(gameObject, col);

					yield return null;
				}
			}
			// 拡大
			{
				// Over one second the scale rises from 1 to 1.5, and cLayout.SetScale is reapplied
				// after every change.
				float time = 0;
				const float wait = 1.0f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time >= wait)
					{
						time = wait;
					}

					float scale = time / wait * 0.5f + 1;
					transform.localScale = new Vector3(scale, scale, 1);
					cLayout.SetScale(transform);

					yield return null;
				}
			}
			// 消える
			{
				float time = 0;
				const float wait = 0.25f;
				while (time < wait)
				{
					time += Time.deltaTime;
					if (time >= wait)
					{
						time = wait;
					}
					Color col = m_FontColor;
					col.a = 1.0f - time / wait;

					cAssist.changeColor(gameObject, col);

					// The scale continues from 1.5 at the same rate of 0.5 per second, so it
					// reaches 1.625 when the 0.25 s fade ends.
					float scale = time / 1.0f * 0.5f + 1.5f;
					transform.localScale = new Vector3(scale, scale, 1);
					cLayout.SetScale(transform);

					yield return null;
				}
			}

			// Only the three child sprites are destroyed here.
			cMisc.DestroyObj(ref m_RestTextObject);
			cMisc.DestroyObj(ref m_NumberTextObject);
			cMisc.DestroyObj(ref m_UnitTextObject);
		}

		public static mbHurryUp createObj( float rest_seconds )
		{
			GameObject obj = new GameObject("mbHurryUp");
			mbHurryUp panel = obj.AddComponent<mbHurryUp>();
			// setup runs and starts the coroutine before the host is positioned and passed to
			// cLayout.SetScale.
			panel.setup(rest_seconds);
			obj.transform.position = new Vector3(0, 100, -245);
			cLayout.SetScale(obj.transform);
			return panel;
		}
	}
}
