/*
 * Keeps a popup over a moving target by projecting the target plus an offset to the screen every
 * frame, and destroys itself once its cRarePopPanel reports isDestroy. SetVisible toggles the
 * renderers cached in Awake, and Kill only deactivates the object.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbRarePopPanel : MonoBehaviour
{
	private Transform	m_target;
	private Vector3	m_offset;
	private cRarePopPanel		m_panel;
	private GameObject	m_targetObj;
	private Renderer[] m_renderer;
	
	public Transform target{
		set{
			m_target = value;
			if( null != m_target )
			{
				// The GameObject is cached, and Update moves the panel only while it is set.
				m_targetObj = m_target.gameObject;
			}
		}
	}
	
	public Vector3 offset{
		set{
			m_offset = value;
		}
	}
	
	public cRarePopPanel panel{
		set{
			m_panel = value;
		}
	}


	void Awake()
	{
		m_target = null;
		m_targetObj = null;
		m_panel = null;
		// Only renderers present at Awake are cached for SetVisible.
		m_renderer = GetComponentsInChildren<Renderer>();
	}
	// Update is called once per frame
	void Update()
	{
		if( m_panel != null && m_panel.isDestroy )
		{
			Destroy(gameObject);
			return;
		}
		if( null != m_targetObj ){
			if( false == m_targetObj ){
				Destroy(gameObject);
				return;
			}
			updatePosition();
		}
	}

	private void updatePosition()
	{
		if (m_target != null) {
			Camera	cam = Camera.main;
			if (cam == null) {
				return;
			}

			Vector3	p = m_target.position + m_offset;
			p = cam.WorldToScreenPoint(p);
			float	depth = p.z;
			p = cCoordinate.ScreenToObject(p);
			// Points behind the camera are sent to z -10000, and visible ones to a fixed -100.
			if (depth < 0f) {
				p.z = -10000f;
			} else {
				p.z = -100;
			}
			this.transform.position = p;
		}
	}
	public void SetVisible(bool f)
	{
		if( m_renderer != null ){
			foreach(Renderer r in m_renderer ){
				r.enabled = f;
			}
		}
	}
	public void Kill()
	{
		this.gameObject.SetActive(false);
	}
}
