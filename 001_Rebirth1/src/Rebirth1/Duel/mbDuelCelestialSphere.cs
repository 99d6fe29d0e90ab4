/*
 * Tints the sky's materials, touching only the child MeshRenderer materials that use the named
 * skybox shader and setting their _Color. saveColor records each such material's current color in
 * a table keyed by material. setColor multiplies that recorded color by the given color, and
 * resetColor writes the recorded color back.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Common;

namespace Rebirth1.Duel {
public class mbDuelCelestialSphere : MonoBehaviour {
	public const string TargetShaderName = "BRASALIO/Rebirth/BackGround/SimpleSkybox";
	public const string TargetValueName  = "_Color";

	// 初期色記録
	private Dictionary<Material, Color> m_Table = new Dictionary<Material, Color>();

	// 初期化
	void Start()
	{
	}

	// 更新
	void Update()
	{
	}

	// 指定色で設定
	public void setColor(Color col) {
		MeshRenderer[] meshs = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshs) {
			if (meshRenderer == null) continue;
			var materials = meshRenderer.materials;
			foreach(Material material in materials) {
				if (material == null) continue;
				if (material.shader.name == TargetShaderName) {
					if (m_Table.ContainsKey(material)) {
						var origin = m_Table[material];
						// Component-wise product, e.g. recorded (0.8, 0.6, 1, 1) times (0.5, 0.5,
						// 0.5, 1) gives (0.4, 0.3, 0.5, 1).
						var fin    = new Color(origin.r*col.r, origin.g*col.g, origin.b*col.b, origin.a*col.a);
						material.SetColor(TargetValueName, fin);
					}
					else {
						// A material with no recorded color gets the given color as it is, not
						// scaled.
						material.SetColor(TargetValueName, col);
					}
				}
			}
		}
	}

	// 記憶してある色に戻す
	public void resetColor() {
		MeshRenderer[] meshs = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshs) {
			if (meshRenderer == null) continue;
			var materials = meshRenderer.materials;
			foreach(Material material in materials) {
				if (material == null) continue;
				if (material.shader.name == TargetShaderName) {
					// Each matching material must have been recorded by saveColor first, or the
					// dictionary lookup throws KeyNotFoundException.
					material.SetColor(TargetValueName, m_Table[material]);
				}
			}
		}
	}

	// 初期値を書き込む
	public void saveColor() {
		MeshRenderer[] meshs = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshs) {
			if (meshRenderer == null) continue;
			var materials = meshRenderer.materials;
			foreach(Material material in materials) {
				if (material == null) continue;
				if (material.shader.name == TargetShaderName) {
					m_Table[material] = material.GetColor(TargetValueName);
				}
			}
		}
	}
}

}
