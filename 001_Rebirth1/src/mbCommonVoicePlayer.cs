/*
 * Plays a random voice when its touch collider is tapped. Each frame it raycasts the touch through
 * m_camera against m_touch and counts how long the collider is held. A release after less than 0.3
 * s calls Play. Play picks a random child AudioSource, avoids repeating the last pick, and does
 * nothing while a voice is still playing.
 */
using UnityEngine;

using Rebirth1.Sys;

public class mbCommonVoicePlayer : MonoBehaviour
{
	public	GameObject			m_touch;
	public	Camera				m_camera;
	
	
	private Transform[]			m_voiceTranses;
	private AudioSource			m_playingAudio;
	private int					beforePlayNumber = -1;
	private float				m_timer;
	private bool				m_beforeTouchF;

	void Start()
	{
		// GetComponentsInChildren includes this object's own transform at index 0, so Play picks
		// from index 1 on.
		m_voiceTranses = this.transform.GetComponentsInChildren<Transform>();
	}

	void Update()
	{
		updateTouch();
	}

	public void updateTouch()
	{
		if (LoginBonus.Instance != null && LoginBonus.Instance.gameObject.activeSelf)
		{
			return;
		}
		
		if(GlobalFilter.Instance.isShowing())
		{
			return;
		}
		
		// Clears a finished voice so the next tap can play another.
		if (m_playingAudio != null && ! m_playingAudio.isPlaying ) m_playingAudio = null ;

		bool isTouchCollider = false;
		Vector3 poss;

		if (cInput.GetTouch(out poss))
		{
			Vector2 viewportPos = cCoordinate.ScreenToViewport((Vector2) poss);
			if (m_camera.rect.Contains(viewportPos))
			{
				// Maps the screen viewport into the camera's rect, e.g. rect x 0.5, width 0.5,
				// touch x 0.75 gives 0.5.
				viewportPos.x -= m_camera.rect.x;
				viewportPos.y -= m_camera.rect.y;
				viewportPos.x /= m_camera.rect.width;
				viewportPos.y /= m_camera.rect.height;
		
				Ray ray = m_camera.ViewportPointToRay((Vector3)viewportPos);
				
				RaycastHit hit;
				isTouchCollider = m_touch.collider.Raycast(ray, out hit, Mathf.Infinity);
			}
		}
		
		//掴んだかどうか.
		if (isTouchCollider)
		{
			m_timer += Time.deltaTime;
		//押してない場合.
		} else {
			
			// A tap is a release after the collider was held for less than 0.3 s; longer holds
			// play nothing.
			if( m_beforeTouchF && m_timer < 0.3f )
			{
				Play() ;
			}
			m_timer = 0.0f;
		}
		
		m_beforeTouchF = isTouchCollider;
	}



	public	void		Play( )
	{
		if ( m_playingAudio != null ) return ;

		// 再生するボイスをランダムに選出する
		int		no  = UnityEngine.Random.Range( 1, m_voiceTranses.Length )  ;

		// With only one child voice (Length 2), a repeat is allowed, so the loop cannot spin
		// forever.
		while( no == beforePlayNumber && m_voiceTranses.Length > 2 )
		{
			no =  UnityEngine.Random.Range( 1, m_voiceTranses.Length )  ;
		}

		m_playingAudio =        m_voiceTranses[ no ].gameObject.GetComponent< AudioSource >() ;
		if (m_playingAudio == null )
		{
			Logger.error( "AudioSource not found : " + m_voiceTranses[ no ].name  ) ;
			return ;
		}

		beforePlayNumber = no ;

		// 再生
		cSe.PlayOneShot( m_voiceTranses[ no ].gameObject,   m_playingAudio.clip ) ;
	}



}
