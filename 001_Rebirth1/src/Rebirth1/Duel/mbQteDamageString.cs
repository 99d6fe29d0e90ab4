/*
 * Animates a damage number that counts up from a base value to a boosted value. Generate builds a
 * root object holding the base number and a transparent bonus label. Update then steps through
 * timed phases: the number stretches in, the label fades in while sliding right, the number counts
 * up as the label fades out, and then the number fades and the root destroys itself. countPhase
 * holds the per-phase durations and advances the phase.
 */
using UnityEngine;

namespace Rebirth1.Duel {
public class mbQteDamageString : MonoBehaviour {

	const float 	MAIN_TEXT_SCALE = 1.25f;
	const float 	SUB_TEXT_SCALE = 1.75f;

	int				m_SrcDmg;
	int				m_FinalDmg;
	int				m_Percent;
	
	float			m_Time;
	float         	m_EndTime = 0.25f;
	
	enum ePhase {
		Enter,
		SubEnter,
		Wait01,
		Count,
		Wait02,
		Eject,
		Max,
	};
	ePhase      	m_Phase;
	
	GameObject		m_MainText;
	GameObject		m_SubText;

	public mbQteDamageString() {
	}
	
	public static GameObject Generate(int src_dmg, float ratio, Sys.eLayout layout, Vector3 position) {
		GameObject obj = new GameObject("mbQteDamageString");
		Sys.cLayout.SetScale(obj.transform);
		
		mbQteDamageString com = obj.AddComponent<mbQteDamageString>();
		com.SrcDmg = src_dmg;
		// With src_dmg 100 and ratio 1.5, FinalDmg is 150, Percent is 150 and the label reads 50;
		// the int casts truncate toward zero.
		com.FinalDmg = (int)(src_dmg * ratio);
		com.Percent = (int)(ratio * 100f);
		
		// 数字
		com.MainText = Rebirth1.Common.cEnemyDamagePanel.createNumber(src_dmg, Sys.eOriginIs.CENTER, false, false);
		com.MainText.transform.parent = obj.transform;
		com.MainText.transform.localScale = Vector3.zero;
		Sys.cLayout.SetPosition(com.MainText.transform, layout, position.x, position.y, position.z);
		
		// プラス文字
		com.SubText = Rebirth1.Common.cCommonString.GenerateObj(Rebirth1.Common.eFont.HTECHNO1, (com.FinalDmg - com.SrcDmg).ToString(), Sys.eOriginIs.LEFT_MIDDLE);
		com.SubText.transform.parent = obj.transform;
		com.SubText.transform.localScale = Vector3.one * SUB_TEXT_SCALE;
		Sys.cLayout.SetPosition(com.SubText.transform, layout, position.x, position.y - 48f, position.z - 1f);
		// The label starts fully transparent and only fades in during SubEnter.
		cAssist.changeColor(com.SubText, Color.clear);
		return obj;
	}
	
	void Awake() {
	}
	
	void Start () {
	
	}
	
	void Update () {
		m_Time += Time.deltaTime;
		
		float rate = Mathf.Clamp01( m_Time / m_EndTime );
		switch (m_Phase) {
		case ePhase.Enter:
			m_MainText.transform.localScale = new Vector3(1, rate, 1) * MAIN_TEXT_SCALE;
			countPhase();
			break;
		case ePhase.SubEnter:
			cAssist.changeColor(m_SubText, new Color(1, 1, 1, rate));
			m_SubText.transform.position += new Vector3(Time.deltaTime * 64f, 0, 0);
			countPhase();
			break;
		case ePhase.Count:
			cAssist.changeColor(m_SubText, new Color(1, 1, 1, 1f-rate));
			// Shows the interpolated value: going from 100 to 150 at rate 0.5 displays 125. The
			// number object is rebuilt every frame and takes over the old one's parent, position
			// and scale.
			int num = (int)((m_FinalDmg - m_SrcDmg) * rate);
			GameObject node = Rebirth1.Common.cEnemyDamagePanel.createNumber(num + m_SrcDmg, Sys.eOriginIs.CENTER, false, false);
			node.transform.parent = m_MainText.transform.parent;
			node.transform.position = m_MainText.transform.position;
			node.transform.localScale = m_MainText.transform.localScale;
			Custom.Utility.destroy( ref m_MainText );
			m_MainText = node;
			countPhase();
			break;
		case ePhase.Eject:
			cAssist.changeColor(m_MainText, new Color(1, 1, 1, 1f-rate));
			countPhase();
			break;
		case ePhase.Max:
			destroy();
			break;
		default:
			countPhase();
			break;
		}
	}

	public void destroy() {
		GameObject.Destroy(gameObject);
	}

	public bool countPhase() {
		// Each entry is the duration of the phase being entered, indexed by the new phase; Enter
		// uses the field's initial 0.25. Wait01 and Wait02 only wait in the default branch, and
		// reaching Max destroys the object on the next Update.
		float[] end_time_tbl = { 0.25f, 0.15f, 0.35f, 0.45f, 0.35f, 0.25f, 0.0f };
		if (m_Time > m_EndTime) {
			// Resetting the timer makes rate restart from 0 in every phase.
			m_Time = 0;
			// next phase
			m_Phase++;
			m_EndTime = end_time_tbl[(int)m_Phase];
			return true;
		}
		return false;
	}

	public int SrcDmg {
		get { return m_SrcDmg; }
		set { m_SrcDmg = value; }
	}
		
	public int FinalDmg {
		get { return m_FinalDmg; }
		set { m_FinalDmg = value; }
	}

	public int Percent {
		get { return m_Percent; }
		set { m_Percent = value; }
	}

	public GameObject MainText {
		get { return m_MainText; }
		set { m_MainText = value; }
	}
	
	public GameObject SubText {
		get { return m_SubText; }
		set { m_SubText = value; }
	}
}

}
