/*
 * Plays a named animation on an enemy damage number and fades the material alpha of every child
 * renderer over the clip's last m_FadeTime seconds. The object is deactivated, not destroyed, once
 * the animation is missing or stopped.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbEnemyDamagePanel : MonoBehaviour {
	public GameObject		m_numA;
	public GameObject		m_numB;
	public Animation		m_anim;
	private string			m_AnimName;

	private float			m_FadeTime = 0.2f;

	public void playAnim( string name ) {
		m_AnimName = name;
		m_anim.Play( name );
	}

	// ---------------------------------------- //
	void Awake() {
	}

	// -------------------- //
	void Start() {
	}

	// -------------------- //
	void Update() {
		if( ( m_anim != null ) && ( string.IsNullOrEmpty( m_AnimName ) == false ) && ( m_FadeTime > 0.0f ) ) {
			AnimationState anim = m_anim[ m_AnimName ];

			float time = anim.time;
			float length = anim.length;

			if( time > ( length - m_FadeTime ) ) {
				// Alpha falls linearly from 1 to 0 across the fade window. Example: for a clip of
				// length 1.0 at time 0.9, a = 1 - 0.1 / 0.2 = 0.5.
				float a = 1.0f - ( ( time - ( length - m_FadeTime ) ) / m_FadeTime );

				Renderer[] list = gameObject.GetComponentsInChildren<Renderer>();
				if( list != null ) {
					foreach( var item in list ) {
						if( item == null ) {
							continue;
						}
						if( item.material == null ) {
							continue;
						}

						Color c = item.material.color;
						c.a = a;
						item.material.color = c;
					}
				}
			}
		}

		// アニメーションが終了したら削除
		if( m_anim == null || m_anim.isPlaying == false ) {
			// This check also runs before playAnim has ever been called, so the object is
			// deactivated on any frame when no animation is playing.
			gameObject.SetActive( false );
			return;
		}
	}

	// -------------------- //
	void LateUpdate() {
	}

	// -------------------- //
	void OnDestroy() {
	}
}
