/*
 * Wraps the mesh of every MeshFilter under a component, inactive children included, in a cMesh.
 * Update recolours and refreshes those meshes only when the colour changes, and OnDestroy destroys
 * the mesh instances.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Rebirth1.Sys;

namespace Rebirth1.Common {
[Serializable]
public class cAnimMeshColor {
	private Color w_materialColor;
	private cMesh[] m_meshes;

	public void Start(Component comp) {
		// Components above 1 cannot come from a normal colour, so this seed makes the first Update
		// with any ordinary colour apply.
		w_materialColor = new Color(2f, 3f, 4f, 0f);

		var meshList = new List<cMesh>();
		MeshFilter[] meshFilters = comp.GetComponentsInChildren<MeshFilter>(true);

		foreach(var r in meshFilters) {
			if(null == r || null == r.sharedMesh) {
				continue;
			}
			// MeshFilter.mesh gives this filter its own copy of the shared mesh, so recolouring
			// does not alter the shared asset.
			meshList.Add(new cMesh(r.mesh));
		}
		m_meshes = meshList.ToArray();
	}

	public void Update(ref Color materialColor) {
		if(w_materialColor != materialColor) {
			w_materialColor = materialColor;
			foreach(var m in m_meshes) {
				m.SetColor(materialColor);
				m.Update();
			}
		}
	}

	public void OnDestroy(Component comp) {
		MeshFilter[] meshFilters = comp.GetComponentsInChildren<MeshFilter>();
		foreach(var r in meshFilters) {
			if(null == r || null == r.mesh) {
				continue;
			}
			UnityEngine.Object.Destroy(r.mesh);
			r.sharedMesh = null;
		}
		m_meshes = null;
	}
}
}
