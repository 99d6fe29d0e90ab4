using UnityEngine;
using Rebirth1.Common;

/// <summary>
/// Applies an animated colour to this object's material; after ChangeToAnimMeshColor the colour
/// goes into the vertex colours of the meshes below it instead.
/// </summary>
public class mbAnimMaterialColor : MonoBehaviour
{
	public Color m_color = Color.white;

	private cAnimMeshColor m_meshColor = null;

	public static void ChangeToAnimMeshColor(GameObject obj)
	{
		foreach(mbAnimMaterialColor script in obj.GetComponentsInChildren<mbAnimMaterialColor>(true))
		{
			script.ChangeToAnimMeshColor();
		}
	}

	public void ChangeToAnimMeshColor()
	{
		if(m_meshColor == null)
		{
			m_meshColor = new cAnimMeshColor();
			m_meshColor.Start(this);
		}
	}

	void Update()
	{
		if(m_meshColor != null)
		{
			m_meshColor.Update(ref m_color);
		}
		else if(renderer != null)
		{
			renderer.material.color = m_color;
		}
	}

	void OnDestroy()
	{
		if(m_meshColor != null)
		{
			m_meshColor.OnDestroy(this);
		}
	}
}
