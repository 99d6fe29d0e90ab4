/*
 * Plays the "AttackUpOpen" animation once at a fixed centred position, then destroys its object
 * when the animation stops or if there is no animation.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1_Debug;

public class mbAttackUpPanel : MonoBehaviour
{
	public Animation m_anim;

	private void Awake()
	{
	}

	private void Start ()
	{
		if( m_anim != null )
			m_anim.Play("AttackUpOpen");
		cLayout.SetPosition(transform, eLayout.CENTER, 426, 426, -100);
		return;
	}
	
	// Update is called once per frame
	void Update () {

		// Without an Animation component, the object is destroyed on its first Update.
		if( m_anim==null || m_anim.isPlaying==false )
		{
			Destroy( gameObject );
			return;
		}
	}

	void LateUpdate()
	{
	}
}
