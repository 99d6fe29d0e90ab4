/*
 * Keeps a screen-space goal mark over a world Transform. Update destroys the mark when its
 * cGoalMarkPanel reports isDestroy or when an assigned target has been destroyed; otherwise it
 * projects the target plus offset through the main camera into object space. SetVisible toggles
 * the renderers cached in Awake, and Kill only deactivates the mark.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbGoalMarkPanel : MonoBehaviour {
    private Transform           m_target;
    private Vector3             m_offset;
    
    private cGoalMarkPanel      m_panel;
    private Renderer[]          m_renderer;

    public Transform target {
        set { m_target = value; }
    }

    public Vector3 offset {
        set { m_offset = value; }
    }

    public cGoalMarkPanel panel {
        set { m_panel = value; }
    }

    void Awake() {
        m_target = null;
        m_panel = null;

        // Only renderers present at Awake are cached, and SetVisible acts on just these.
        m_renderer = gameObject.GetComponentsInChildren<Renderer>();
    }

	void Update() {
        if( m_panel != null ) {
            if( m_panel.isDestroy == true ) {
                Destroy( gameObject );
                return;
            }
        }

        // The cast to object checks whether a target was ever assigned. Unity's overloaded bool
        // check then detects a target that has since been destroyed, so an unassigned mark stays
        // in place while an orphaned one removes itself.
        if( (object)m_target != null ) {
            if( !m_target ) {
                Destroy( gameObject );
                return;
            }

            updatePosition();
        }
	}

    void updatePosition() {
        if( m_target != null ) {
            Camera cam = Camera.main;
            if( cam == null ) {
                return;
            }
        
            Vector3 pos = m_target.position + m_offset;
            pos = cam.WorldToScreenPoint( pos ); //pos is a screen position in pixles from (0,0) to (Screen.Width, Screen.Height).

            float z = pos.z;
            pos = cCoordinate.ScreenToObject( pos );

            // A negative screen z means the point is behind the camera, and the mark is then given
            // z -10000 instead of -100.
            if( z < 0.0f ) {
                pos.z = -10000.0f;
            } else {
                pos.z = -100.0f;
            }

            transform.position = pos;
        }
    }

    /// <summary>
    /// Enables or disables every cached renderer; the mark keeps updating its position either way.
    /// </summary>
    public void SetVisible( bool f ) {
        if( m_renderer != null ) {
            foreach( var item in m_renderer ) {
                item.enabled = f;
            }
        }
    }

    public void Kill() {
        gameObject.SetActive( false );
    }
}
