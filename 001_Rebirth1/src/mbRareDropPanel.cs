/*
 * Shows a rare-drop popup at the screen position of a world point. The target and offsets must be
 * set before Start, which places the panel only once. With a pre-wait, renderers stay hidden until
 * it elapses. Start2 then plays the open animation, starts the material-colour animation and plays
 * the rare-drop sound. After m_WaitCount it calls the panel's DropStream once, and it destroys
 * itself once the animation stops playing.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbRareDropPanel : MonoBehaviour
{
	public Animation m_anim;
	public float	m_PreWaitCount;		// 登場する前に指定秒待つ（登場してさえいなければこんがらがることはない）
	public float	m_WaitCount;
	public GameObject	m_ItemObj;
	public Color	m_materialColor = Color.white;
	cAnimMaterialColor	m_animMaterialColor;

	private Transform	m_target;
	private Vector3	m_ofs3d;
	private Vector3	m_ofs2d;
	private cRareDropPanel		m_panel;

	/// <summary>
	/// Write-only setters; Start reads these values once.
	/// </summary>
	public Vector3	ofs3d{
		set{
			m_ofs3d = value;
		}
	}
	
	public Vector3	ofs2d{
		set{
			m_ofs2d = value;
		}
	}
	
	public cRareDropPanel	panel{
		set{
			m_panel = value;
		}
	}
	
	public Transform	target{
		set{
			m_target = value;
		}
	}

	void Awake()
	{
		m_animMaterialColor = new cAnimMaterialColor();
	}

	private void Start2()		// 晒される前に指定秒処理させたいのでStart2読んでる
	{
		m_animMaterialColor.Start(this);

		if (m_anim != null) {
			m_anim.Play("RareDropOpen");
		}
		GameObject	map = cMakeMap.MapRoot;
		if( map )
		{
			cMakeMap	cs = map.GetComponent< cMakeMap >();
			// The sound plays only when a map root exists.
			cSe.PlaySlot(cs.GetAC(cMakeMap.eACID.SE_SYS_RARE_DROP), false);
		}
	}
	// Use this for initialization
	void Start()
	{
		if( m_PreWaitCount == 0f )
		{
			Start2();
		}else{
			MeshRenderer[]	rendrers = this.gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach( MeshRenderer	r in rendrers )
			{
				r.enabled = false;
			}
		}

		if (m_target != null) {
			Vector3	p = m_target.position + m_ofs3d;
			Camera	cam = Camera.main;
			if (cam != null) {
				// WorldToScreenPoint gives a negative z for points behind the camera; the panel is
				// then pushed to z -10000, and otherwise to -100 plus the 2D offset's z.
				p = cam.WorldToScreenPoint(p);
				
				float	depth = p.z;
				float	s = this.transform.localScale.x;
				// The 2D offset is scaled by the panel's x scale before converting back to object
				// space.
				p = cCoordinate.ScreenToObject(new Vector3(p.x + m_ofs2d.x * s, p.y + m_ofs2d.y * s, p.z));
				if (depth < 0f) {
					p.z = -10000f;
				} else {
					p.z = -100 + m_ofs2d.z;
				}
				this.transform.position = p;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Returning early during the pre-wait matters, because the animation has not started yet
		// and the check at the end would destroy the panel.
		if( m_PreWaitCount > 0 )
		{
			m_PreWaitCount -= Time.deltaTime;
			if( m_PreWaitCount <= 0 )
			{
				m_PreWaitCount = 0;
				MeshRenderer[]	rendrers = this.gameObject.GetComponentsInChildren<MeshRenderer>();
				foreach( MeshRenderer	r in rendrers )
				{
					r.enabled = true;
				}
				Start2();
			}else{
				return;
			}
		}
		if( m_WaitCount > 0.0f )
		{
			m_WaitCount -= Time.deltaTime;
			if( m_WaitCount <= 0.0f )
			{
				// m_panel must be set whenever m_WaitCount starts above zero.
				m_panel.DropStream();
				m_WaitCount = 0.0f;
			}
		}
		if (m_anim == null || m_anim.isPlaying != true) {
			Destroy(gameObject);
			return;
		}
	}

	void LateUpdate()
	{
		if( m_PreWaitCount > 0 )
		{
			return;
		}
		m_animMaterialColor.Update(ref m_materialColor);
	}

	void OnDestroy()
	{
		if( m_animMaterialColor == null ){
			return;
		}
		// Nulling the helper makes a second OnDestroy call a no-op.
		m_animMaterialColor.OnDestroy(this);
		m_animMaterialColor = null;
	}
}
