/*
 * Plays the bonus-point gauge animation on the roulette result screen and reports completion
 * through its phase. createObj builds the frame, bar, flash and counter sprites and reads the
 * current, maximum and added bonus points from mbRouletteManager.RouletteData. The caller then
 * hands over the rank icon, the effects and the caption holder with setup, and runs start. The
 * sequence coroutine breaks the rank icon, then counts the addition down while the bar fills; on
 * overflow it flashes, empties the bar and, after play is called, refills it with the remainder.
 * Update speeds all of this up by raising Time.timeScale, which destroy puts back to 1.
 */
using UnityEngine;
using System.Collections;
using static Rebirth1.Model.Mission;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.Custom;
using Rebirth1.GM;

namespace Rebirth1.Duel
{
	public class mbRouletteBonusGauge : MonoBehaviour
	{
		GameObject		m_Frame;			// Backフレーム
		GameObject		m_Bar;				// Barの画像
		GameObject		m_Flash;			// 描画中
		GameObject		m_CurrentNumber;	// 現在値
		GameObject 		m_RankIcon;			// ミッションランクアイコン
		GameObject		m_AdditionNumber;	// 加算値
		/// <summary>
		/// Caption and fade holder passed to setup; when it is set, sequence fades through it and
		/// destroy also destroys its GameObject.
		/// </summary>
		mbResultThrough	m_ThroughScript;
		
		// 演出用
		GameObject		m_WispPrefab;		// 魂演出用Wisp
		/// <summary>
		/// Empty object under the bar that wisps home toward; UpdateGauge keeps it a little ahead
		/// of the filled edge.
		/// </summary>
		GameObject		m_WispTarget;		// コインスタック用
		GameObject		m_BreakEffect;		// ランクブレーク演出
		GameObject		m_GaugeEffect;		// ゲージ演出
		
		public enum ePhase
		{
			None,
			Open,
			BreakRank,	// ランクを守る黄色い物体を壊す
			Gauge,		// ぎゃりぎゃり回る
			Flash,		// ぎゃりぎゃり，getのところを匂わせて点滅
			Bonus,		// Get!!
			ReGauge,	// 溜まったゲージ分だけが戻り
			End,
		}

		/// <summary>
		/// Set when the current pass fills the bar to the maximum, which selects the flash, empty
		/// and refill branch of sequence.
		/// </summary>
		bool			m_IsBonus;

		ePhase			m_Phase = ePhase.None;	// シーケンスフェイズ
		/// <summary>
		/// Pause flag raised on reaching the bonus; sequence waits on it before a refill pass and
		/// before ending, and only play clears it.
		/// </summary>
		bool			m_Wait;
		/// <summary>
		/// Latched on the first touch or click so that Update keeps the faster time scale after
		/// release.
		/// </summary>
		bool			m_Touched;
		bool			m_SkipMode;
		
		int				m_CurrentValue;		// 最後に更新したゲージ値
		int				m_PrevValue;		// ゲージ演出開始前の値
		int				m_MaxValue;
		/// <summary>
		/// Points added in this pass; lowered by the first pass's share when an overflow forces a
		/// second pass.
		/// </summary>
		int				m_AdditionValue;
		/// <summary>
		/// Amount still shown beside the rank icon, counting down toward zero as the gauge fills.
		/// </summary>
		int				m_CurrentAdditionValue;
		
		cTextObj		m_SmallTextGen;
		/// <summary>
		/// Bar mesh UVs as first read, kept so each UpdateGauge works from the full texture span
		/// rather than from UVs it already narrowed.
		/// </summary>
		Vector2[]		m_DefaultUVs;
		
		public ePhase getPhase() { return m_Phase; }
		public bool isEnd() { return m_Phase == ePhase.End; }
		
		//-----------------------------------------------
		// シーケンスを自動で進める
		//-----------------------------------------------
		public void start()
		{
			// Call after setup, because the sequence uses the break effect and the rank icon
			// without checking them for null.
			StartCoroutine(sequence());
		}
		
		//-----------------------------------------------
		// シーケンスをスキップする
		//-----------------------------------------------
		public void skip()
		{
			// Only clears the overlays held by the through script; the running sequence keeps
			// going.
			if (m_ThroughScript != null)
			{
				// 字幕が掛かっていたら消す
				m_ThroughScript.closeCaption();
				
				// フェードが掛かっていたら消す
				if (m_ThroughScript.m_Fade != null)
				{
					m_ThroughScript.m_Fade.fadeSet(Color.white, 0.0f);
				}
				
				// ミッションランクも消す
				if (m_ThroughScript.m_MissionRank != null)
				{
					m_ThroughScript.m_MissionRank.gameObject.SetActive(false);
				}
			}
		}
		
		//-----------------------------------------------
		// スキップモードのON/OFF
		//-----------------------------------------------
		public bool IsSkipMode
		{
			set
			{
				// Turning skip mode on hides every gauge part and effect, and turning it off shows
				// them again; parts not yet created are passed over.
				m_SkipMode = value;
				
				if (m_Frame!=null)	m_Frame.SetActive(!value);
				if (m_Bar!=null) m_Bar.SetActive(!value);
				if (m_Flash!=null) m_Flash.SetActive(!value);
				if (m_CurrentNumber!=null) m_CurrentNumber.SetActive(!value);
				if (m_RankIcon!=null) m_RankIcon.SetActive(!value);
				if (m_AdditionNumber!=null) m_AdditionNumber.SetActive(!value);
				if (m_WispPrefab!=null) m_WispPrefab.SetActive(!value);
				if (m_WispTarget!=null) m_WispTarget.SetActive(!value);
				if (m_BreakEffect!=null) m_BreakEffect.SetActive(!value);
				if (m_GaugeEffect!=null) m_GaugeEffect.SetActive(!value);
			}
			get
			{
				return m_SkipMode;
			}
		}

		//-----------------------------------------------
		// 一時停止分の解除
		//-----------------------------------------------
		public void play()
		{
			// Releases the pause set at the bonus, so sequence can start the refill pass or
			// finish.
			m_Wait = false;
		}
		
		//-----------------------------------------------
		// ミッションランク，BreakEffectはマイナスするので適切なエフェクトを渡して下さい
		// 字幕掛けるならResultThroughを的確なエフェクトをアタッチして渡すと良いでしょう
		//-----------------------------------------------
		public void setup(mbResultThrough through_script, GameObject break_effect, GameObject wisp_effect, GameObject gauge_effect)
		{
			// ミッションランクが無い => RankIcon作ります
			// wisp_effect => Wisp演出
			// through_script=>ResultThrough互換のデータから、字幕とフェードなどを設定
			if (through_script != null)
			{
				m_ThroughScript = through_script;

				// ミッションランクの描画位置を手前に調整
				m_RankIcon = through_script.m_MissionRank;
				if (m_RankIcon != null)
				{
					float z = -50;
					Vector3 pos = m_RankIcon.transform.position;
					pos.z = z;
					m_RankIcon.transform.position = pos;
				}
				
				// フェードの描画位置も調整
				if (m_ThroughScript.m_Fade != null)
				{
					float z = -49;
					Vector3 pos = m_ThroughScript.m_Fade.obj.transform.position;
					pos.z = z;
					m_ThroughScript.m_Fade.obj.transform.position = pos;
				}
			}
			
			m_BreakEffect = break_effect;
			m_WispPrefab = wisp_effect;
			m_GaugeEffect = gauge_effect;

			// ミッションランクが渡されなかった場合
			if (m_RankIcon == null)
			{
				GameEnum.ClearRank rank = GameEnum.ClearRank.C;
				if (cRouletteRestart.isRestart)
				{
					rank = cBattleParam.getMissionClearRank();
				}
				string rankTexture = cDuelResultView.GetRankTextureName(rank);
				m_RankIcon = cChaseDuelAtlas.instance.GenerateObj(rankTexture, eOriginIs.CENTER, 0, 0, false);
				m_RankIcon.transform.parent = transform;
				m_RankIcon.transform.localPosition = new Vector3(0f, -117f, -50f);
				m_RankIcon.transform.localScale = Vector3.one;
			}
			
			if (m_BreakEffect != null)
			{
				m_BreakEffect.transform.parent = transform;
				m_BreakEffect.transform.localScale = Vector3.one;
				// Places the break effect 30 units nearer than the rank icon along z, over the
				// icon.
				m_BreakEffect.transform.position = m_RankIcon.transform.position + new Vector3(0, 0, -30);
			}
			
			if (m_GaugeEffect != null)
			{
				// The bar must already exist, which createObj ensures through initialize.
				// Parenting the effect to the bar lets UpdateGauge move it to the filled edge in
				// bar-local coordinates.
				m_GaugeEffect.transform.parent = m_Bar.transform;
				m_GaugeEffect.transform.localPosition = Vector3.zero;
				m_GaugeEffect.transform.localScale = Vector3.one;
			}
		}
		
		//-----------------------------------------------
		// 破棄
		//-----------------------------------------------
		public void destroy()
		{
			if (m_ThroughScript != null)
			{
				Destroy(m_ThroughScript.gameObject);
				m_ThroughScript = null;
			}
			
			Destroy(gameObject);
			
			// Update raises the time scale every frame, so it is put back to normal here.
			Time.timeScale = 1.0f;
		}
		
		//-----------------------------------------------
		// シーケンス部
		//-----------------------------------------------
		IEnumerator sequence()
		{
			// フェードがあったら、フェードを描画する
			if (m_ThroughScript != null)
			{
				m_ThroughScript.m_Fade.fadeStart(Color.black, 0.0f, 0.25f);
			}

			// 開始フェーズ
			m_Phase = ePhase.BreakRank;
			m_BreakEffect.SetActive(true);

			// Every wait and deltaTime here runs in scaled time, so Update's 4x or 8x time scale
			// shortens them: 1.35 seconds lasts about 0.34 seconds at 4x.
			yield return new WaitForSeconds(1.35f);
			if (m_ThroughScript != null)
			{
				m_ThroughScript.closeCaption();
			}
			m_RankIcon.SetActive(false);
			
			// 音鳴らす
			mbRouletteManager.AudioStore.playOneShot("se_sys_result_burst_rank");
			
			yield return new WaitForSeconds(0.5f);
			UpdateAdditionNumber();
			cAssist.addDance(m_AdditionNumber, 1.0f, Color.white, true);

			yield return new WaitForSeconds(0.5f);
			// add1 is the amount this pass adds and add2 the remainder for a second pass; an add2
			// of -1 later marks that second pass.
			int add1 = m_AdditionValue;
			int add2 = 0;
			m_IsBonus = false;

			bool restart;
			do
			{
				restart = false;
				
				m_Phase = ePhase.Gauge;
				
				bool loop = true;
				
				// 溢れる場合
				if (add1 + m_PrevValue >= m_MaxValue && add2 != -1)
				{
					add1 = m_MaxValue - m_PrevValue;
					add2 = m_AdditionValue - add1;
					m_IsBonus = true;
				}
				
				// 増加トータル時間
				float margin_time	= 0.5f;
				// Fill time scales with the share of the maximum being added, so 20 of 100 takes 1
				// second and a full bar takes 5. Adding 0 gives 0, and the loop ends on its first
				// frame.
				float end_time		= add1 / (float) m_MaxValue * 5;
				
				// カウンタ
				float t1 = 0;
				float t2 = 0;
				float t_wisp = 0;
				
				if (m_GaugeEffect != null) m_GaugeEffect.SetActive(true);
				
				while(loop)
				{
					// margin_timeを超えたら、ゲージは溜まり始めて良い
					if (t1 < margin_time) t2 = 0;
					
					if (t1 >= end_time) t1 = end_time;
						
					if (t2 >= end_time)
					{
						t2 = end_time;
						loop = false;
					}
					
					// 更新
					int current1 = end_time > 0 ? (int) ((t1 / end_time) * add1) : 0;
					m_CurrentAdditionValue = m_AdditionValue - current1;
					
					int current2 = end_time > 0 ? (int) ((t2 / end_time) * add1) : 0;
					m_CurrentValue = m_PrevValue + current2;
					
					UpdateAdditionNumber();
					
					// ゲージ更新
					UpdateGauge(m_CurrentValue);
						
					// タイマー更新
					t_wisp -= Time.deltaTime;
					
					// A wisp flies from this object toward the wisp target every 0.1 seconds while
					// the countdown runs; the sound is skipped on the very first frame.
					if (t1 < end_time && t_wisp < 0)
					{
						t_wisp += 0.1f;
						EmitLifeStream(gameObject, Vector3.zero, 1, 0);

						if (t1 > 0)
						{
							// 音鳴らす
							mbRouletteManager.AudioStore.playOneShot("se_sys_result_light_orbit");
						}
					}
					
					yield return null;
					
					t1 += Time.deltaTime;
					t2 += Time.deltaTime;
				}
				
				// 蕩ける時間
				yield return new WaitForSeconds(0.5f);
				
				if (m_GaugeEffect != null) m_GaugeEffect.SetActive(false);

				// Both branches move the break effect to z 1000 and wait 0.5 seconds, only in
				// opposite order.
				if (m_IsBonus == true)
				{
					yield return new WaitForSeconds(0.5f);
					m_BreakEffect.transform.position = new Vector3(0, 0, 1000);
				}
				else
				{
					m_BreakEffect.transform.position = new Vector3(0, 0, 1000);
					yield return new WaitForSeconds(0.5f);
				}
				
				//　最後に達していたら、点滅する
				if (m_IsBonus == true)
				{
					m_Flash.SetActive(true);
					
					GameObject flashObj = new GameObject();
					mb2dExpand ex = flashObj.AddComponent<mb2dExpand>();
					string atlasName	= "roulette_flash";
					cAtlasInfo info			= cChaseDuelAtlas.instance.GetInfo(atlasName);
					// Offsets the expanding flash from the left-aligned m_Flash by half the flash
					// texture width.
					ex.transform.position = new Vector3(m_Flash.transform.position.x + info.texWid * 0.5f, m_Flash.transform.position.y, m_Flash.transform.position.z);
					cLayout.SetScale(ex.transform);
					ex.createAtlas(atlasName, new Vector3(0, 9.5f, 0));
					ex.start();
					
					m_Phase = ePhase.Bonus;
					// From here the sequence needs play before it can refill or end.
					m_Wait = true;
					m_AdditionNumber.SetActive(false);
					
					yield return new WaitForSeconds(1.0f);
					
					// Over 0.5 seconds the flash and bar fade out while the counter runs from 000
					// up to the maximum.
					float time = 0;
					float wait = 0.5f;
					while(time < wait)
					{
						time += Time.deltaTime;
						if (time > wait) time = wait;
						
						Color bCol = new Color(1,1,1,1-(time/wait));
						cAssist.changeColor(m_Flash,bCol);
						cAssist.changeColor(m_Bar,bCol);
						
						int current = (int)((float)m_MaxValue*(time/wait));
						m_SmallTextGen.ChangeText(m_CurrentNumber,current.ToString("d3")+"/"+m_MaxValue.ToString("d3"),eOriginIs.LEFT_MIDDLE);
						yield return null;
					}
					
					cAssist.changeColor(m_Flash,Color.white);
					cAssist.changeColor(m_Bar,Color.white);
					
					m_Flash.SetActive(false);
					
					// Empties the bar before any refill pass.
					UpdateGauge(0);
					
					// 更にあるならループ
					if (add2 > 0)
					{
						while(m_Wait)
						{
							yield return null;
						}
						
						m_AdditionNumber.SetActive(false);
						// In the example above, the refill pass starts from 0 and adds the
						// remaining 30. An add2 of -1 keeps the overflow split from running again,
						// while UpdateGauge still clamps the bar at the maximum.
						m_AdditionValue			-= add1;
						m_CurrentValue			= m_PrevValue = 0;
						m_IsBonus				= false;
						add1					= add2;
						add2					= -1;
						
						// Puts the break effect back over the rank icon for the refill pass.
						m_BreakEffect.transform.position = m_RankIcon.transform.position + new Vector3(0, 0, -30);
						restart = true;
					}
				}
			} while (restart);
			
			// ミッションランクも含めてフェードアウト
			float time_wisp_fade = 0;
			float wait_wisp_fade = 0.25f;
			
			// Fades this object and its children out over 0.25 seconds.
			while(time_wisp_fade < wait_wisp_fade)
			{
				time_wisp_fade += Time.deltaTime;
				if (time_wisp_fade > wait_wisp_fade) time_wisp_fade = wait_wisp_fade;
				
				Color bCol = new Color(1,1,1,1-(time_wisp_fade/wait_wisp_fade));
				cAssist.changeColor(gameObject,bCol);
				
				yield return null;
			}
			
			// 一時停止が解除されるまで待つ
			while(m_Wait) yield return null;

			m_BreakEffect.SetActive(false);
			
			yield return null;

			// isEnd turns true only from this point.
			m_Phase = ePhase.End;
		}

		//-----------------------------------------------
		// 初期化部
		//-----------------------------------------------
		void initialize()
		{
			cAtlasInfo info;
			
			// Frame, bar and flash share one parent, placed so the frame is centred horizontally;
			// the frame sits 1 behind the bar and the flash 1 in front.
			GameObject parentObj = new GameObject("Gauge");
			
			// Frame
			m_Frame	= cChaseDuelAtlas.instance.GenerateObj("roulette_guage_frame", eOriginIs.LEFT_MIDDLE, 0, 0, false);
			// Bar
			m_Bar	= cChaseDuelAtlas.instance.GenerateObj("roulette_guage", eOriginIs.LEFT_MIDDLE, 0, 0, false);
			// Flash
			m_Flash	= cChaseDuelAtlas.instance.GenerateObj("roulette_flash", eOriginIs.LEFT_MIDDLE, 0, 0, false);

			info = cChaseDuelAtlas.instance.GetInfo("roulette_guage_frame");
			float x = -info.texWid * 0.5f;
			float y = -240;
			
			parentObj.transform.parent = transform;
			parentObj.transform.localScale = Vector3.one;
			parentObj.transform.localPosition = new Vector3(x,y,-100);

			m_Frame.transform.parent = parentObj.transform;
			m_Frame.transform.localPosition = new Vector3(0, 0, 1);
			m_Frame.transform.localScale = Vector3.one;
			
			m_Bar.transform.parent = parentObj.transform;
			m_Bar.transform.localPosition = Vector3.zero;
			m_Bar.transform.localScale = Vector3.one;
			
			m_Flash.transform.parent = parentObj.transform;
			m_Flash.transform.localPosition = new Vector3(0,0,-1);
			m_Flash.transform.localScale = Vector3.one;
			m_Flash.SetActive(false);
			
			m_WispTarget = new GameObject("WispTarget");
			m_WispTarget.layer = eLayer.GUI3D;
			m_WispTarget.transform.parent = m_Bar.transform;
			m_WispTarget.transform.localScale = Vector3.one;
			m_WispTarget.transform.eulerAngles = new Vector3(0,0,0);
			
			cTextObjParam param		= new cTextObjParam();
			param.fontSize			= 24;
			
			m_SmallTextGen			= new cTextObj(param);
			m_CurrentNumber			= m_SmallTextGen.GenerateObj(" ",eOriginIs.RIGHT_MIDDLE);
			m_CurrentNumber.transform.parent = transform;
			m_CurrentNumber.transform.localScale = Vector3.one;
			m_CurrentNumber.transform.localPosition = new Vector3(260,y-10,-100);
			
			// ゲージの値を取得する
			m_CurrentValue = m_PrevValue = mbRouletteManager.RouletteData.CurrentBonusPoint;
			m_MaxValue = mbRouletteManager.RouletteData.MaxBonusPoint;
			
			m_CurrentAdditionValue = m_AdditionValue = mbRouletteManager.RouletteData.AdditionBonusPoint;
			
			UpdateGauge(m_CurrentValue);
		}
		
		/// <summary>
		/// Draws a gauge value clamped to 0..max, both as text such as 045/100 and as a bar mesh
		/// cut to that length.
		/// </summary>
		void UpdateGauge(int current)
		{
			// 範囲制限
			current = Mathf.Clamp(current,0,m_MaxValue);
			
			// テキスト更新
			m_SmallTextGen.ChangeText(m_CurrentNumber,current.ToString("d3")+"/"+m_MaxValue.ToString("d3"),eOriginIs.LEFT_MIDDLE);
			
			// メッシュ更新
			Mesh mesh = cMisc.GetMesh( m_Bar );
			if (mesh != null)
			{
				if (m_DefaultUVs == null)
				{
					m_DefaultUVs = mesh.uv.Clone() as Vector2[];
				}
				
				// VertexとUV
				float ratio = current / (float)m_MaxValue;
				float len = 427.0f;
				float val = len * ratio + 89;
				Vector3[] vertices	= mesh.vertices;
				Vector2[] uvs		= mesh.uv;
				vertices[1].x = val;
				vertices[2].x = val;
				
				float wid		= m_DefaultUVs[1].x - m_DefaultUVs[0].x;
				float uvWid		= wid * (427f / 605f);
				float uvOffset	= wid * (89f / 605f);
				uvs[1].x = m_DefaultUVs[0].x + uvWid * ratio + uvOffset;
				uvs[2].x = uvs[1].x;
				uvs[0].x = uvs[3].x = m_DefaultUVs[0].x + uvOffset;
				
				vertices[0].x = vertices[3].x = 89;
				
				// 反映
				cMisc.updateMesh( mesh, vertices, uvs, mesh.triangles, mesh.colors );
				
				// ここでゲージエフェクトの場所を決定しますか
				if (m_GaugeEffect != null)
				{
					m_GaugeEffect.transform.localPosition = new Vector3(val, -12, -100);
				}
				
				// The wisp target leads the edge by a tenth of the span, capped at the end: 50 of
				// 100 puts it at ratio 0.6, x 345.2.
				if (ratio > 0) ratio += 0.1f;
				if (ratio > 1) ratio = 1;
				val = len * ratio + 89;
				m_WispTarget.transform.localPosition = new Vector3(val, -12, -100);
			}
		}
		
		/// <summary>
		/// Rebuilds the number object on every call instead of changing its text, and places it 64
		/// units right of the rank icon, so setup must have set the rank icon.
		/// </summary>
		void UpdateAdditionNumber()
		{
			Utility.destroy(ref m_AdditionNumber);
			m_AdditionNumber = cEnemyDamagePanel.createNumber (m_CurrentAdditionValue, eOriginIs.RIGHT_MIDDLE, true, false);
			m_AdditionNumber.transform.parent = transform;
			m_AdditionNumber.transform.localScale = Vector3.one;
			m_AdditionNumber.transform.position = new Vector3(m_RankIcon.transform.position.x + 64, m_RankIcon.transform.position.y, -300);
			m_AdditionNumber.layer = eLayer.GUI3D;
		}
		
		// hpは使ってないが一応
		public void EmitLifeStream(GameObject emitter, Vector3 offset, int num, int hp)
		{
			if (m_WispPrefab == null) {
				return;
			}
			
			if (emitter == null) {
				return;
			}
			
			if (num == 0) {
				return;
			}
			
			for (int index = 0 ; index < num ; index++) {
				GameObject instance = (GameObject)Instantiate(m_WispPrefab, emitter.transform.position, emitter.transform.rotation);
				if (instance == null) {
					return;
				}
				
				instance.SetActive(true);
				instance.transform.parent = transform;
				instance.transform.localScale = Vector3.one;
				
				cChaseHoming2D homing2d = instance.GetComponentInChildren<cChaseHoming2D>();
				if (homing2d == null) {
					Logger.info("HOMING 2D null");
				}
				
				homing2d.Setup2D(m_AdditionNumber, m_WispTarget, -200, cChaseHoming2D.eAFTER.NONE);
			}
		}

		/// <summary>
		/// Runs every frame the gauge exists: time runs at 4x, and at 8x from the first touch or
		/// left click on.
		/// </summary>
		void Update()
		{
			// 毎フレームSkipじゃない
			bool isTouching = false;
			if (Application.isEditor) {
				isTouching = Input.GetMouseButton(0);
			} else {
				isTouching = Input.touchCount > 0;
			}
			
			if (isTouching || m_Touched)
			{
				Time.timeScale = 8.0f;
				m_Touched = true;
			}
			else
			{
				Time.timeScale = 4.0f;
			}
		}
		
		//-----------------------------------------------
		// インスタンスの生成
		//-----------------------------------------------
		public static mbRouletteBonusGauge createObj()
		{
			GameObject inner_obj				= new GameObject("mbRouletteBonusGauge");
			mbRouletteBonusGauge inner_script	= inner_obj.AddComponent<mbRouletteBonusGauge>();
			inner_script.initialize();
			cLayout.SetScale(inner_obj.transform);
			
			return inner_script;
		}
	}
}
