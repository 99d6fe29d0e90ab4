/*
 * Pops up a result text that stretches open vertically, holds, then collapses and destroys itself
 * after one second; Generate builds the text and attaches this component to drive it.
 */
using UnityEngine;

namespace Rebirth1.Duel {
public class mbQteResultString : MonoBehaviour {
	const float		SCALE_TIME = 0.25f;
	const float		END_TIME = 1;
	
	float			m_Time;
	float			m_MaxRatio = 1.5f;
	
	public mbQteResultString() {
	}
	
	public static GameObject Generate(string str, Sys.eLayout layout, Vector3 position) {
		GameObject obj = Rebirth1.Common.cCommonString.GenerateObj(Rebirth1.Common.eFont.NRODIN1, str, Sys.eOriginIs.CENTER);
		
		Sys.cLayout.SetPosition( obj.transform, layout, position.x, position.y, position.z);
		obj.transform.localScale = Vector3.zero;
		Sys.cLayout.SetScale( obj.transform );
		
		obj.AddComponent<mbQteResultString>();
		obj.name = "mbQteResultString";

		return obj;
	}

	void Awake() {
	}

	void Start () {
	}
	
	void Update () {
		m_Time += Time.deltaTime;
		float rate = 1;
		if (m_Time < SCALE_TIME) {
			rate = Mathf.Clamp01( m_Time / SCALE_TIME );
		}
		// The closing uses 1, which equals END_TIME here; at m_Time 0.9 the height rate is 0.1 /
		// 0.25 = 0.4.
		if (m_Time > END_TIME-SCALE_TIME) {
			rate = Mathf.Clamp01((1f - m_Time) / SCALE_TIME);
		}
		transform.localScale = new Vector3(m_MaxRatio, rate * m_MaxRatio, 1);
		Sys.cLayout.SetScale( transform );

		if (m_Time >= END_TIME) {
			destroy();
		}
	}

	public void destroy() {
		GameObject.Destroy(gameObject);
	}
}

}
