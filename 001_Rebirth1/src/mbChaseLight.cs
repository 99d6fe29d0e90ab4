/*
 * Colors a light by XZ distance from m_Target. Within half of m_Refer2's world X scale it uses
 * m_Color2, and within half of m_Refer1's it uses m_Color1; otherwise it is off. The light starts
 * black, waits m_Wait seconds, lights for m_LifeTime seconds, then stays off.
 */
using UnityEngine;

//--------------------------------------------------------------
// ライト
//--------------------------------------------------------------
public class mbChaseLight : MonoBehaviour
{
	public Color			m_Color1 = Color.white;
	public Color			m_Color2 = Color.white;
	public float			m_Intensity = 1f;
	public GameObject		m_Target = null;
	public GameObject		m_Refer1 = null;
	public GameObject		m_Refer2 = null;
	public float			m_Wait = 0.05f;
	public float			m_LifeTime = 3f;

	private Light			m_Light = null;

	void Start()
	{
		m_Light = gameObject.GetComponent<Light>();
		m_Light.color = Color.black;
		m_Light.intensity = 0f;
	}

	void Update()
	{
		// The range follows half the parent's local X scale every frame, even while waiting, so a
		// parent is required.
		m_Light.range = transform.parent.localScale.x * 0.5f;

		// 色決定して、最後にもどること
		if( m_Wait > 0f )
		{
			m_Wait -= Time.deltaTime;
			return;
		}
		if( m_Target == null || m_Refer1 == null || m_Refer2 == null )
		{
			return;
		}

		if( m_LifeTime > 0f )
		{
			m_LifeTime -= Time.deltaTime;
			if( m_LifeTime <= 0f )
			{
				m_LifeTime = 0f;
				m_Light.intensity = 0f;
				return;
			}
		}
		else
		{
			return;
		}

		Vector3		ppos = m_Target.transform.position;
		Vector3		ePos = gameObject.transform.position;
		Vector2		pe = new Vector2( ppos.x - ePos.x, ppos.z - ePos.z );
		float		dist = pe.magnitude;

		float		wid1 = m_Refer1.transform.lossyScale.x * 0.5f;
		float		wid2 = m_Refer2.transform.lossyScale.x * 0.5f;
		
		// m_Refer2 is tested first, so it acts as the inner band when its radius is smaller.
		if( dist < wid2 )
		{
			// 色2
			m_Light.color = m_Color2;
			m_Light.intensity = m_Intensity;
		}
		else
		if( dist < wid1 )
		{
			// 色1
			m_Light.color = m_Color1;
			m_Light.intensity = m_Intensity;
		}
		else
		{
			m_Light.intensity = 0;
		}
	}
}
