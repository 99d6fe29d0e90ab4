/*
 * Runs a guard quick-time prompt in slow motion. Start divides Time.timeScale by 8, and every
 * frame's delta is multiplied back by 8, so the timings here count in pre-slowdown seconds. After
 * a short delay, a ring grows and matches the fixed ring at JUST_TIME. A tap near that moment is
 * Perfect, any other tap is a Miss, and no tap by END_TIME is also a Miss. The saved time scale is
 * written back on tap, on end or in destroy, and callers poll isEnd, getResult and getDamageRatio.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Duel {
//============================================================
// definition
//------------------------------------------------------------
using AR = cQuickTimeAction.eResult;

//============================================================
// class
//------------------------------------------------------------
public class mbQteGuard : MonoBehaviour {
	//========================================================
	// const
	//--------------------------------------------------------
	public const float JUST_TIME = 0.8f; 
	/// <summary>
	/// Perfect window around JUST_TIME: from 0.7 to 1.2 in this component's time.
	/// </summary>
	const float JUST_BEFORE_TIME = 0.1f;
	const float JUST_AFTER_TIME = 0.4f;
	const float END_TIME = 1.25f; 

	GameObject 	m_ActiveCircle;
	GameObject 	m_FixedCircle;
	GameObject 	m_HitEffect;
	GameObject 	m_JustEffect;
	GameObject	m_TapText;
	
	bool		m_End = false;
	bool		m_Tapped;
	bool		m_EffectShown;
	AR			m_Result;
	float		m_Time;
	float		m_DelayTime;
	bool		m_JustText = true;
	bool		m_LateText = true;
	/// <summary>
	/// Time scale in effect before Start slowed it down.
	/// </summary>
	float		m_ReturnTimeScale = 1f;
	
	
	void Awake() {
		transform.localScale = Vector3.one;
		Sys.cLayout.SetScale(transform);
		
		GameObject prefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_guard_interaction_01.prefab") as GameObject;
		m_ActiveCircle = GameObject.Instantiate( prefab ) as GameObject;
		m_ActiveCircle.transform.parent = this.transform;
		m_ActiveCircle.transform.localScale = Vector3.one;
		m_ActiveCircle.SetActive(false);

		prefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_guard_interaction_00.prefab") as GameObject;
		m_FixedCircle = GameObject.Instantiate( prefab ) as GameObject;
		m_FixedCircle.transform.parent = this.transform;
		m_FixedCircle.transform.localScale = Vector3.one;
		m_FixedCircle.SetActive(false);

		prefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_reaction_00.prefab") as GameObject;
		m_HitEffect = GameObject.Instantiate( prefab ) as GameObject;

		mbQteRing hit =  m_HitEffect.GetComponent<mbQteRing>();
		if (hit != null)
		{
			hit.setOfficialMode();
		}

		m_HitEffect.transform.parent = this.transform;
		m_HitEffect.transform.localScale = Vector3.one*0.5f/1.35f;
		m_HitEffect.SetActive(false);

		prefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_reaction_01.prefab") as GameObject;
		m_JustEffect = GameObject.Instantiate( prefab ) as GameObject;

		mbQteRing just =  m_JustEffect.GetComponent<mbQteRing>();
		if (just != null)
		{
			just.setOfficialMode();
		}
		m_JustEffect.transform.parent = this.transform;
		m_JustEffect.transform.localScale = Vector3.one*2f/1.35f;
		m_JustEffect.SetActive(false);

		//========
		m_TapText = Rebirth1.Common.cCommonString.GenerateObj(Rebirth1.Common.eFont.HTECHNO2, "READY", Sys.eOriginIs.CENTER );
		cLayout.SetPosition(m_TapText.transform, eLayout.CENTER, 426f, 320f, -100f);
		// Parented to the fixed ring so it shows, hides and is destroyed along with it.
		m_TapText.transform.parent = m_FixedCircle.transform;
		m_TapText.transform.localScale = Vector3.one*1f;

	}
	
	void Start() {

		// 時間経過を遅くする
		m_ReturnTimeScale = Time.timeScale;
		Time.timeScale /= 8;
		
		// Half a second of compensated time before the rings appear and taps are read.
		m_DelayTime = 0.5f;
		
		// 開始時にクリック済みの場合は受け付けない
		Common.clearClickDown();
		
	}
	
	void Update() {

		if (Sys.cPauseManager.isPause) {
			return;
		}

		// Delayのためのプロセス
		if (m_DelayTime > 0f) {
			// Until this delay runs out the method returns early, so no tap is read.
			m_DelayTime -= Time.deltaTime * 8;
			if (m_DelayTime <= 0f) {
				cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_interaction.wav");
				m_ActiveCircle.SetActive(true);
				m_FixedCircle.SetActive(true);
			} else {
				return;
			}
		}
		
		m_Time += Time.deltaTime * 8;
		float elapse = m_Time / JUST_TIME;
		// Scale equals m_Time / JUST_TIME, so the ring matches the fixed ring at JUST_TIME and
		// keeps growing after it.
		m_ActiveCircle.transform.localScale = Vector3.one * elapse;
		
		// 反映を受け付け中
		if (m_Tapped) {

			// 当たりエフェクトを出す為のプロセス
			if (!m_EffectShown && m_Time >= JUST_TIME-0.1f) {
				// Runs once. An early tap waits until 0.1 before JUST_TIME to show its effect; a
				// later tap shows it on the next frame.
				m_EffectShown = true;
				if (m_Result == AR.Perfect) {
					m_JustEffect.SetActive(true);
				}
				
				m_HitEffect.SetActive(true);

				m_FixedCircle.SetActive(false);
				m_ActiveCircle.SetActive(false);
			}

		} else if (!m_End && cPauseManager.isPause == false ) {

			// ポーズ中でなく終わって無い場合は反映待ち

			Vector2 pos;
			m_Tapped = Common.anywhereClickDown(out pos) && !cPauseManager.IsTouchPauseIcon(pos);
			if (m_Tapped) {
			
				// A tap at m_Time 0.75 falls within 0.7 to 1.2 and is Perfect, while a tap at 0.5
				// is a Miss; only Perfect or Miss is assigned here.
				if (m_Time >= JUST_TIME-JUST_BEFORE_TIME && m_Time <= JUST_TIME+JUST_AFTER_TIME) {
					cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_perfect.wav");
					m_Result = AR.Perfect;

					mbQteResultString.Generate("GUARD SUCCESS", Sys.eLayout.CENTER, new Vector3(426, 200, -100));
				} else {
					cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_miss.wav");
					m_Result = AR.Miss;
				}

				cQuickTimeAction.popupCompliment(m_Result, Sys.eLayout.CENTER, new Vector3(426f, 400f, -600f));
				
				// 元に戻す
				Time.timeScale = m_ReturnTimeScale;
			
			// モタモタしてたら
			} else if (m_Time >= END_TIME) {

			
				// No tap by END_TIME: the prompt becomes a Miss and ends, and the rings are hidden
				// at once since no hit effect follows.
				m_Result = AR.Miss;
				m_End = true;
				
				// 元に戻す
				Time.timeScale = m_ReturnTimeScale;
				m_FixedCircle.SetActive(false);
				m_ActiveCircle.SetActive(false);
				
				cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_miss.wav");

				cQuickTimeAction.popupCompliment(m_Result, Sys.eLayout.CENTER, new Vector3(426f, 400f, -600f));
			}
		}
		
		// Each prompt text change happens at most once and only while untapped; the old text
		// object is destroyed before the new one is built.
		if (m_Time >= JUST_TIME-JUST_BEFORE_TIME && m_JustText && !m_Tapped) {
			m_JustText = false;
			Custom.Utility.destroy(ref m_TapText);
			m_TapText = Rebirth1.Common.cCommonString.GenerateObj(Rebirth1.Common.eFont.HTECHNO2, "[c黄]TAP", Sys.eOriginIs.CENTER );
			m_TapText.transform.parent = m_FixedCircle.transform;
			m_TapText.transform.localScale = Vector3.one*1.5f;
		}
		if (m_Time > JUST_TIME+JUST_AFTER_TIME && m_LateText && !m_Tapped) {
			m_LateText = false;
			Custom.Utility.destroy(ref m_TapText);
			m_TapText = Rebirth1.Common.cCommonString.GenerateObj(Rebirth1.Common.eFont.HTECHNO2, "[e白]LATE", Sys.eOriginIs.CENTER );
			m_TapText.transform.parent = m_FixedCircle.transform;
			m_TapText.transform.localScale = Vector3.one*1f;
		}
		
		// 終了
		if (!m_End && m_Time >= END_TIME) {
			// This ends a tapped prompt at END_TIME; an untapped one was already ended above.
			m_End = true;

			// 元に戻す
			Time.timeScale = m_ReturnTimeScale;
		}

	}

	//========================================================
	// process
	//--------------------------------------------------------
	public void destroy() {
		Custom.Utility.destroy(ref m_ActiveCircle);
		Custom.Utility.destroy(ref m_FixedCircle);
		Custom.Utility.destroy(ref m_HitEffect);
		Custom.Utility.destroy(ref m_JustEffect);
		GameObject.Destroy(gameObject);
		// 元に戻す
		if (!m_End) {
			// The time scale is restored only if Update has not already done so.
			Time.timeScale = m_ReturnTimeScale;
		}
	}
	public bool isEnd() {
		return m_End;
	}
	public AR getResult() {
		return m_Result;
	}
	/// <summary>
	/// Good and Perfect take the guard coefficient; Miss or no result leaves damage unchanged at 1.
	/// </summary>
	public float getDamageRatio() {
		switch (m_Result) {
		case AR.Good:
		case AR.Perfect:
			return cBattleParam.dmgCoefficientQteGuard;
		default:
			return 1f;
		}
	}

    /// <summary>
    /// Replaces the shader on every child renderer's material with the one found by name, skipping
    /// a null object, renderer or material; reading Renderer.material gives each renderer its own
    /// material instance.
    /// </summary>
    void resetShader(GameObject obj, string shader_name) {
		if ( obj == null ) {
			return;
		}
		Renderer[] node_temp = obj.GetComponentsInChildren<Renderer>();
		if ( node_temp == null || node_temp.Length == 0 ) {
			return;
		}
		
		foreach ( Renderer node in node_temp ) {
			if ( node == null ) {
				continue;
			}
			if ( node.material == null ) {
				continue;
			}
			node.material.shader = Shader.Find(shader_name);
		}
	}
	
}
}
