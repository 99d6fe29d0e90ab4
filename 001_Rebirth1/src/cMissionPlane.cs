/*
 * Switches a cMissionPlaneObj between off and on texture areas. UV or color changes only set dirty
 * flags, and Update does one mesh rebuild per frame.
 */
using UnityEngine;
using Rebirth1_Debug;

public class cMissionPlane :MonoBehaviour {

	public Rebirth1.Sys.cMissionPlaneObj m_Plane;

	public bool					m_ColorDirty;
	public bool					m_UvDirty;

 	public	BoxCollider2D		m_BoxCollider;

	/// <summary>
	/// Starts false, so the plane counts as off and a first SetUvOff does nothing.
	/// </summary>
	private bool				m_IsOn;
	private int					m_OnId;
	private int					m_OffId;

	public void SetId(int offId,int onId)
	{
		m_OnId=onId;
		m_OffId=offId;
	}

	public void SetUvOff()
	{
		if(m_Plane==null) return;
		if(!m_IsOn) return;
	
		m_Plane.SetupUv(m_OffId);
		m_IsOn=false;

		m_UvDirty=true;
	}

	/// <summary>
	/// SetupUv resets colors to white, so call SetColor after this.
	/// </summary>
	public void SetUvOn()
	{
		if(m_Plane==null) return;		
		if(m_IsOn) return;

		m_Plane.SetupUv(m_OnId);	
		m_IsOn=true;

		m_UvDirty=true;
	}

	// Use this for initialization
	void Start () 
	{	
  		m_ColorDirty=false;
	}

	// Update is called once per frame
	void Update () 
	{
		if(m_Plane==null) return;

		if(m_ColorDirty || m_UvDirty)
		{
			m_Plane.UpdateMesh(gameObject);
			m_ColorDirty=false;
			m_UvDirty=false;
		}
	}

	public void SetColor(Color c1,Color c2,Color c3,Color c4)
	{
		if(m_Plane!=null)	
		{
			m_Plane.SetColors(c1,c2,c3,c4);
			m_ColorDirty=true;
		}
	}

	// Accessor *************************************************

	public Color[] colors
	{
		get
		{
			return m_Plane.colors;
		}
	}
}
