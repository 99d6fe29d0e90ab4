/*
 * Gathers the material instances of every renderer under a component at Start. Update pushes a
 * colour to all of them only when it differs from the last one pushed, and OnDestroy destroys
 * those instances. The cache starts as Color.clear, so passing a clear colour to the first Update
 * changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Rebirth1.Common {
[Serializable]
public class cAnimMaterialColor {
	private Color w_materialColor;
	private Material[] m_materials;

	public void Start(Component comp) {
		w_materialColor = Color.clear;

		var materialList = new List<Material>();
		Renderer[] renderers = comp.GetComponentsInChildren<Renderer>();

		foreach(var r in renderers) {
			if(null == r) {
				continue;
			}
			// Reading Renderer.materials gives this renderer its own material copies, so colour
			// changes here do not reach other objects that share the asset.
			foreach(var material in r.materials) {
				if(null != material) {
					materialList.Add(material);
				}
			}
		}
		m_materials = materialList.ToArray();
	}

	public void Update(ref Color materialColor) {
		if(w_materialColor != materialColor) {
			w_materialColor = materialColor;
			foreach(var material in m_materials) {
				material.color = materialColor;
			}
		}
	}

	public void OnDestroy(Component comp) {
		Renderer[] renderers = comp.GetComponentsInChildren<Renderer>(true);
		foreach(var r in renderers) {
			for(int i=0; i<r.materials.Length; ++i) {
				UnityEngine.Object.Destroy(r.materials[i]);
				r.materials[i] = null;
			}
		}
		m_materials = null;
	}
}
}
