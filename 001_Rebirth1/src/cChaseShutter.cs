/*
 * Slides this object from its starting local position toward m_MaxPos according to the closest
 * distance to a reference object seen so far. Movement starts only after a delay of m_Delay
 * seconds. Child cChaseCollision objects are pinned to their starting local positions each frame.
 */
using UnityEngine;
using System.Collections;

public class cChaseShutter : MonoBehaviour {
	public GameObject	m_ReferObject;
	public Vector3		m_MaxPos = new Vector3(0,0,0);
	public float		m_MaxLen = 2f;
	public float		m_MinLen = 1f;
	private Vector3		m_Offset;
	private	Vector3		m_OffsetPos = new Vector3(0,0,0);
	public float		m_DistanceMin = 10000f;
	
	cChaseCollision[]	m_ccs;
	Vector3[]			m_poss;
	public float m_Delay = 0.2f;
	bool	m_UpdateOk;
	
	private Vector3	m_posOfs;

	IEnumerator WaitUpdate(){
		yield return new WaitForSeconds(m_Delay);
		
		// Update stays idle until this flag is set.
		m_UpdateOk = true;
	}

	// Use this for initialization
	void Start () {
		m_OffsetPos = transform.localPosition;
		m_DistanceMin = 10000;
		// These limits keep m_MinLen at least 1 and m_MaxLen above m_MinLen, so the division in
		// Update never divides by zero.
		if( m_MinLen<=1 ) m_MinLen = 1;
		if( m_MaxLen<=m_MinLen ) m_MaxLen = m_MinLen + 1;
		
		m_ccs = GetComponentsInChildren<cChaseCollision>();
		if( m_ccs.Length>0 ){
			m_poss = new Vector3[m_ccs.Length];
			for(int dd=0;dd<m_ccs.Length;dd++)
				m_poss[dd] = m_ccs[dd].transform.localPosition;
		}
		
		m_UpdateOk = false;
		
		StartCoroutine(WaitUpdate());
	}
	
	// Update is called once per frame
	void Update () {
		if( !m_UpdateOk ) return;
		
		if( m_ReferObject==null )
			return;
		
		float distance = Vector3.Distance(m_ReferObject.transform.position,transform.position);
	
		// The distance only ever shrinks, so the object never moves back when the reference object
		// moves away.
		if( m_DistanceMin > distance )
			m_DistanceMin = distance;
		else
			distance = m_DistanceMin;

		float fv = 0;

		if( distance < m_MinLen )
			fv = 0;
		else if( distance < m_MaxLen )
			fv = (distance-m_MinLen) / (m_MaxLen - m_MinLen);
		else
			fv = 1;			

		transform.localPosition = m_OffsetPos + m_MaxPos * fv;
		
		// This restores each child's local position captured in Start, overriding any change made
		// elsewhere.
		if( m_ccs.Length>0){
			for (int d = 0; d < m_ccs.Length;d++)
				m_ccs[d].transform.localPosition = m_poss[d];
		}

	}
	
	void OnDestroy(){
		m_poss = null;
	}
	

}
