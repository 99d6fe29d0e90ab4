/*
 * Counts m_KillTime down each frame and destroys this GameObject once it drops below zero.
 */
using UnityEngine;

public class cChaseAutoKill : MonoBehaviour {
	public float m_KillTime=0f;
	void Start () {	
		
	}

	void Update() {
		// Zero or less means no countdown.
		if( m_KillTime > 0 ) {
			m_KillTime -= Time.deltaTime;
			if( m_KillTime < 0 ) {
				Destroy( gameObject );	
			}
		}
		
	}
	
}
