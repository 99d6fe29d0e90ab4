/*
 * Keeps a panel mesh and its 2D collider in line with a requested size and colors. The color
 * setters and a size mismatch mark the panel dirty. Update then rebuilds the mesh once with the
 * stored m_Width and m_Height, and after a size change it refits the child BoxCollider2D to the
 * new mesh bounds.
 */
using UnityEngine;
using Rebirth1.Sys;

public class	cMissionPanel : MonoBehaviour
{
	public cMissionPanelObj m_Panel       = null;
	public bool				m_SizeDirty   = false;
	public bool             m_ColorDirty  = false;
	public float			m_Width       = 0.0f;
	public float			m_Height      = 0.0f;
	public BoxCollider2D	m_BoxCollider = null;

	// Use this for initialization
	void Start ()
	{
		if (m_Panel != null)
		{
			m_Width  = m_Panel.Width;
			m_Height = m_Panel.Height;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// パネルがなければ何もしない
		if (m_Panel == null)
		{
			return;
		}

		// サイズチェック
		float width  = m_Panel.Width;
		float height = m_Panel.Height;
		// Exact float comparison: any difference between the panel's size and the stored one
		// counts as a change.
		if (width != m_Width || height != m_Height)
		{
			m_SizeDirty = true;
		}
		if (m_ColorDirty || m_SizeDirty)
		{
			// サイズも変更されているならはじめから
			m_Panel.UpdateMesh(gameObject, m_Width, m_Height);
			if (m_SizeDirty)
			{
				MeshFilter mf = (MeshFilter)gameObject.GetComponent( typeof( MeshFilter ) );
				if (mf != null)
				{
					// コライダーのサイズを再計算
					BoxCollider2D c = gameObject.GetComponentInChildren<BoxCollider2D>();
					if (c != null)
					{
						Bounds b = mf.mesh.bounds;
						c.center = new Vector2(b.center.x, b.center.y);
						c.size   = new Vector2(b.size.x,   b.size.y);
					}
				}
				m_SizeDirty = false;
			}
			m_ColorDirty = false;
		}
	}

	// パネルの色を変える
	public void SetInnerColor(Color c1, Color c2, Color c3, Color c4)
	{
		if (m_Panel != null)
		{
			m_Panel.SetInnerColor(c1, c2, c3, c4);
			m_ColorDirty = true;
		}
	}

	public void SetOuterColor(Color c1, Color c2, Color c3, Color c4)
	{
		if (m_Panel != null)
		{
			m_Panel.SetOuterColor(c1, c2, c3, c4);
			m_ColorDirty = true;
		}
	}

	public void SetShadowColor(Color c2, Color c3, Color c4)
	{
		if (m_Panel != null)
		{
			m_Panel.SetShadowColor(c2, c3, c4);
			m_ColorDirty = true;
		}
	}

	/// <summary>
	/// Only stores the size; the mesh is rebuilt on the next Update if it differs from the panel's.
	/// </summary>
	public void SetSize(float width, float height)
	{
		m_Width = width;
		m_Height = height;
	}

	/// <summary>
	/// These getters don't check m_Panel and throw if it is null.
	/// </summary>
	public Color[] colors
	{
		get
		{
			return m_Panel.colors;
		}
	}

	public Color InnerColor
	{
		get
		{
			return m_Panel.InnerColor;
		}
	}

	public Color OuterColor
	{
		get
		{
			return m_Panel.OuterColor;
		}
	}
}
