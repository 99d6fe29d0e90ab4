/*
 * Shows a hint finger that moves back and forth along one screen direction and removes itself
 * after m_LifeTime seconds. Start places it with cLayout, optionally flips it vertically, applies
 * the layout scale and starts FingerAction. That coroutine moves it each frame until the lifetime
 * runs out, then destroys it. Because the class is marked ExecuteInEditMode, Awake also sets up
 * cLayout in the editor when no instance exists yet.
 */
using UnityEngine;
using Rebirth1.Sys;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class mbFingerActionPanel : MonoBehaviour {
    public enum eDirection {
        DIR_NONE = 0,
        DIR_RIGHT,
        DIR_DOWN,
        DIR_LEFT,
        DIR_UP,
    }

    public Vector3  m_Pos;
    public eDirection m_Direction;
    public bool     m_FlipY;
    public float    m_LifeTime = 2;
    public float    m_BlinkSpeed = 15;
    public float    m_MoveLength = 20;
    public eLayout  m_Layout = eLayout.CENTER;

    void Awake() {
        if( cLayout.instance == null ) {
            cLayout.Setup();
        }
    }

    IEnumerator FingerAction() {
        float time0 = Time.realtimeSinceStartup;
        cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInQuad);

        float gameTime = 0.0f;

        while( true ) {
            float time1 = Time.realtimeSinceStartup;
            // pi grows with real time, so the motion keeps running even when timeScale is 0.
            float lapTime = time1 + time0;

            float dt = Time.deltaTime;
            float ts = Time.timeScale;
            if( ts == 0.0f ) {
                dt = 0.0f;
            }

            // The lifetime counts scaled delta and is held while timeScale is 0, so a paused
            // finger keeps moving without expiring.
            gameTime += dt;
            if( gameTime > m_LifeTime ) {
                break;
            }

            float pi = lapTime * m_BlinkSpeed;

            // r0 is pi wrapped into [0, PI). Example: for pi = 7.0, floor(7.0 / PI) = 2, so r0 is
            // about 0.717.
            float r0 = Mathf.Floor( ( pi / Mathf.PI ) );
            r0 = pi - r0 * Mathf.PI;

            // The fraction r0 / PI in [0, 1) is passed to the EaseInQuad function along with
            // m_MoveLength and -m_MoveLength. The offset repeats each time pi advances by PI,
            // which is about every 0.21 s of real time at the default m_BlinkSpeed of 15.
            float r2 = ease( m_MoveLength, -m_MoveLength, ( r0 / Mathf.PI ), 1.0f );

            // RIGHT and DOWN add the offset, LEFT and UP subtract it; DIR_NONE leaves the position
            // untouched.
            switch( m_Direction ) {
                case eDirection.DIR_RIGHT: {
                    cLayout.SetPosition( transform, m_Layout, ( m_Pos.x + r2 ), m_Pos.y, m_Pos.z );
                }
                break;
                case eDirection.DIR_DOWN: {
                    cLayout.SetPosition( transform, m_Layout, m_Pos.x, ( m_Pos.y + r2 ), m_Pos.z );
                }
                break;
                case eDirection.DIR_LEFT: {
                    cLayout.SetPosition( transform, m_Layout, ( m_Pos.x - r2 ), m_Pos.y, m_Pos.z );
                }
                break;
                case eDirection.DIR_UP: {
                    cLayout.SetPosition( transform, m_Layout, m_Pos.x, ( m_Pos.y - r2 ), m_Pos.z );
                }
                break;
            }

            yield return 0;
        }

        // --- //
        Destroy( gameObject );
    }

	void Start() {
        // Start uses a z of -100; the coroutine later places the finger at m_Pos.z.
        cLayout.SetPosition( transform, m_Layout, m_Pos.x, m_Pos.y, -100.0f );
        // Negating the Y scale before cLayout.SetScale mirrors the finger vertically.
        if( m_FlipY == true ) {
            {
                Vector3 scale = transform.localScale;
                transform.localScale = new Vector3( scale.x, -scale.y, scale.z );
            }
        }

        cLayout.SetScale( transform );

        StartCoroutine( FingerAction() );
	}	
}
