/*
 * Runs a single tap quick-time action. A cyan ring scales between full size and zero over the
 * action time, while a fixed ring marks the target size. One tap is graded by how close the moving
 * ring is to that target. The constructor builds and hides every visual, startAction shows them
 * and opens input, and updateAction animates the ring each frame, grades the first accepted tap
 * and turns an untapped timeout into a Miss. The grade adjusts the damage ratio through addRatio,
 * and clear destroys all created objects once the action ends.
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
public class cQuickTimeActionTap : cQuickTimeAction {
	//========================================================
	// const
	//--------------------------------------------------------
	const float JUST_FONT_SIZE = 400f;
	const float MAX_FONT_SIZE = 1500f;
	const float MIN_FONT_SIZE = 100f;

	const float MAX_SCALE = 1f;
	const float MIN_SCALE = 0f;

	//========================================================
	// members
	//--------------------------------------------------------

	private bool			m_InputAccept;
	private GameObject 		m_ActiveCircle;
	private GameObject 		m_FixedCircle;
	private GameObject 		m_HitEffect;
	private GameObject 		m_JustEffect;
	private GameObject 		m_TapMark;

	/// <summary>
	/// Target ring scale, set per side in the constructor: 0.35 when the player attacks, 0.55
	/// otherwise; calcResult grades against it.
	/// </summary>
	private float			JUST_SCALE = 0.35f;
	
	//========================================================
	// constructor
	//--------------------------------------------------------

	public cQuickTimeActionTap(eQteType type) {
		setType( type );
		// Seconds the ring takes to sweep its full scale range; updateAction and calcResult divide
		// elapsed time by this.
		m_ActionTime = 1.5f;

		GameObject prefab;

		prefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_ring_00.prefab") as GameObject;
		m_ActiveCircle = GameObject.Instantiate( prefab ) as GameObject;
		mbQteRing active =  m_ActiveCircle.GetComponent<mbQteRing>();
		if (active != null)
		{
			active.setOfficialMode();
		}
		
		prefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_ring_01.prefab") as GameObject;
		m_FixedCircle = GameObject.Instantiate( prefab ) as GameObject;
		mbQteRing fix =  m_FixedCircle.GetComponent<mbQteRing>();
		if (fix != null)
		{
			fix.setOfficialMode();
		}

		prefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_reaction_00.prefab") as GameObject;
		m_HitEffect = GameObject.Instantiate( prefab ) as GameObject;

		mbQteRing hit =  m_HitEffect.GetComponent<mbQteRing>();
		if (hit != null)
		{
			hit.setOfficialMode();
		}

		prefab = cResources.Load("Assets/Fixdata/Alfa/GUIEffect/Prefab/Qte/Eff_qte_reaction_01.prefab") as GameObject;
		m_JustEffect = GameObject.Instantiate( prefab ) as GameObject;

		mbQteRing just =  m_JustEffect.GetComponent<mbQteRing>();
		if (just != null)
		{
			just.setOfficialMode();
		}

		prefab = cResources.Load("Assets/ABResources/Duel/qte/qte2dTap.prefab") as GameObject;
		m_TapMark = GameObject.Instantiate( prefab ) as GameObject;
		cLayout.SetPosition(m_TapMark.transform, eLayout.CENTER, 426f, 320f, -100f);		
		cLayout.SetScale(m_TapMark.transform);
		m_TapMark.SetActive(false);

		// On player attack the ring starts at full size and shrinks; otherwise it starts at zero
		// and grows, matching the direction updateAction animates it.
		if (isPlayerAttack()) {
			m_ActiveCircle.transform.localScale = Vector3.one * MAX_SCALE;
			cLayout.SetScale(m_ActiveCircle.transform);
			JUST_SCALE = 0.35f;
		} else {
			m_ActiveCircle.transform.localScale = Vector3.one * MIN_SCALE;
			cLayout.SetScale(m_ActiveCircle.transform);
			JUST_SCALE = 0.55f;
		}
		cAssist.changeColorByMaterial(m_ActiveCircle, Color.cyan);

		// The fixed ring sits at the target scale so the player can see where the moving ring must
		// be at the moment of the tap.
		m_FixedCircle.transform.localScale = Vector3.one * JUST_SCALE;
		cLayout.SetScale(m_FixedCircle.transform);
		cAssist.changeColorByMaterial(m_FixedCircle, new Color(0.3f, 0.3f, 1f, 1f));

		m_HitEffect.transform.localScale = Vector3.one*0.6f*0.75f;
		cLayout.SetScale(m_HitEffect.transform);
		
		m_JustEffect.transform.localScale = Vector3.one*0.6f*3.5f;
		cLayout.SetScale(m_JustEffect.transform);

		m_ActiveCircle.SetActive(false);
		m_FixedCircle.SetActive(false);
		m_HitEffect.SetActive(false);
		m_JustEffect.SetActive(false);
	}

	//========================================================
	// process
	//--------------------------------------------------------

	protected override void startAction() {
		// 反映受付中
		m_InputAccept = true;
		
		cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_interaction.wav");
		
		m_ActiveCircle.SetActive(true);
		m_FixedCircle.SetActive(true);
		m_TapMark.SetActive(true);

		// 開始時にクリック済みの場合は受け付けない
		Common.clearClickDown();
	}
	
	protected override void updateAction() {
		//_/_/_/_/_/_/_/_/_/_/_/_/
		if (m_Time > m_EndTime) {
			// Timing out while input is still open is the only way this method sets Miss; after a
			// tap m_InputAccept is false and the action simply ends.
			m_ActionEnd = true;
			if (m_InputAccept) {
				cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_miss.wav");
				m_Result = AR.Miss;
				popupCompliment(m_Result, eLayout.CENTER, new Vector3(426f, 320f, -600f));

				m_TapMark.SetActive(false);
			}
			return;
		}
		//_/_/_/_/_/_/_/_/_/_/_/_/
		float elapse = (m_Time - m_StartTime) / m_ActionTime;
		if (isPlayerAttack()) {
			elapse = 1f - elapse;
		}
		// 円スケール計算
		m_ActiveCircle.transform.localScale = Vector3.one * (elapse*MAX_SCALE + (1f-elapse)*MIN_SCALE);
		cLayout.SetScale(m_ActiveCircle.transform);
			// Before a tap, the ring is tinted to preview the grade it would get right now, so it
			// turns the fixed ring's blue inside the Perfect window; after a tap the stored result
			// is used.
			switch ( m_Result != AR.None ? m_Result : calcResult() ) {
				case AR.Miss:
					cAssist.changeColorByMaterial(m_ActiveCircle, new Color(1f, 1f, 1f, 1f));
					break;
				case AR.Good:
					cAssist.changeColorByMaterial(m_ActiveCircle, new Color(1f, 1f, 1f, 1f));
					break;
				case AR.Perfect:
					cAssist.changeColorByMaterial(m_ActiveCircle, new Color(0.3f, 0.3f, 1f, 1f));
					break;
			}
		
		//_/_/_/_/_/_/_/_/_/_/_/_/
		// タップ処理
		if (!m_InputAccept) {
			return;
		}

		if (cPauseManager.isPause) {
			return;
		}

		Vector2 lastDownPos;
		// A press on the pause icon is not counted as an answer.
		if ( Common.anywhereClickDown(out lastDownPos) && !cPauseManager.IsTouchPauseIcon(lastDownPos) ) {

			m_TapMark.SetActive(false);
			
			m_Result = calcResult();
			m_HitEffect.SetActive(true);

			switch (m_Result) {
			case AR.Good:
				cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_good.wav");
				break;
			case AR.Perfect:
				cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_perfect.wav");
				m_JustEffect.SetActive(true);
				break;
			case AR.Miss:
				cSe.PlayOneShot("Assets/ABResources/Sound/Se/sys/se_sys_miss.wav");
				break;
			}

			m_ActiveCircle.SetActive(false);
			m_FixedCircle.SetActive(false);
			m_TapMark.SetActive(false);
			
			// Closing input makes this the only graded tap and keeps the timeout branch from
			// overwriting the result.
			m_InputAccept = false;

			popupCompliment(m_Result, eLayout.CENTER, new Vector3(426f, 416f, -600f));

			// ダメージ加算率加算
			if(isPlayerAttack()){
				addRatio( getAdditionRatio(m_Result) );
			} else {
				addRatio( -getAdditionRatio(m_Result) );
			}
		}	
	}
	
	protected override void updateEnd() {
		clear();
	}
	
	/// <summary>
	/// Each object is nulled after destruction, so a second call to clear does nothing.
	/// </summary>
	public override void clear() {
		if (m_ActiveCircle != null) {
			Object.Destroy(m_ActiveCircle);
			m_ActiveCircle = null;
		}
		if (m_FixedCircle != null) {
			Object.Destroy(m_FixedCircle);
			m_FixedCircle = null;
		}
		if (m_JustEffect != null) {
			Object.Destroy(m_JustEffect);
			m_JustEffect = null;
		}
		if (m_HitEffect != null) {
			Object.Destroy(m_HitEffect);
			m_HitEffect = null;
		}
		if (m_TapMark != null) {
			Object.Destroy(m_TapMark);
			m_TapMark = null;
		}
	}
	
	public override void onGUI() {
		if (Common.isGuiDeterrence()) {
			return;
		}
		if (Application.isEditor) {
			if (m_Phase != cQuickTimeAction.ePhase.End) {
				cLayout.GUILayout(eLayout.LEFT);
				GUI.Label(new Rect(0, 608, 256, 48), m_Time.ToString());
			}
		}
	}

	/// <summary>
	/// Returns only Perfect or Good. For both sides, elapse here is one minus the moving ring's
	/// scale and justRate is one minus the target scale, so Perfect means the ring is within 0.0735
	/// of JUST_SCALE. On player attack, JUST_SCALE 0.35 gives justRate 0.65, so Perfect needs
	/// elapse between 0.5765 and 0.7235, about 0.865 to 1.085 seconds into the 1.5-second action.
	/// </summary>
	AR calcResult() {
		float elapse = (m_Time - m_StartTime) / m_ActionTime;
		if (!isPlayerAttack()) {
			elapse = 1f - elapse;
		}
		float justRate = JUST_SCALE / MAX_SCALE;
		justRate = 1f - justRate;
		if (elapse > justRate - 0.0735f && elapse < justRate + 0.0735f) {
			return AR.Perfect;
		}
		return AR.Good;
	}

	public float getAdditionRatio(AR result)
	{
		// Turns the damage coefficient for a grade into a bonus; for example, a coefficient of 1.2
		// gives 0.2 to add or subtract.
		return cBattleParam.GetDmgCoefficientQte(result) - 1;
	}
}

}
