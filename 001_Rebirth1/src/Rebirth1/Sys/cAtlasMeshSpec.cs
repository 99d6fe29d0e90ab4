using UnityEngine;

namespace Rebirth1.Sys {
/// <summary>
/// Describes one quad, tile or fan to build from an atlas entry. type is set by the tile setter or
/// SetFan, whichever runs last.
/// </summary>
public class cAtlasMeshSpec {
	public string name;
	public Vector3 org;
	public Color color;
	public eOriginIs originIs;
	public float wid;
	public float hei;
	public eMeshType type;
	public float fanFrom;
	public float fanTo;
	public float fanStep;

	public cAtlasMeshSpec(string name,  Color color, Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0, bool tile = false) {
		this.name = name;
		this.org = org;
		this.color = color;
		this.originIs = originIs;
		this.wid = wid;
		this.hei = hei;
		// Write-only setter: it only chooses between TILE and NORMAL, so calling it after SetFan
		// discards the fan type.
		this.tile = tile;
	}
	public cAtlasMeshSpec(string name,  Vector3 org, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0, bool tile = false)
		: this(  name, Color.white, org, originIs, wid, hei, tile) {}

	public cAtlasMeshSpec(string name,  Color color, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0, bool tile = false)
		: this(  name, color, Vector3.zero, originIs, wid, hei,tile) {}

	public cAtlasMeshSpec(string name, eOriginIs originIs = eOriginIs.CENTER, float wid=0, float hei=0, bool tile = false)
		: this(  name, Color.white, Vector3.zero, originIs, wid, hei, tile) {}

	public cAtlasMeshSpec(string name, float wid, float hei, bool tile = false)
		: this(  name, Color.white, Vector3.zero, eOriginIs.CENTER, wid, hei, tile) {}

	public bool tile {
		set {
			type = value ? eMeshType.TILE : eMeshType.RECT;
		}
	}

	public void SetFan(float from, float to, float step) {
		fanFrom = from;
		fanTo = to;
		fanStep = step;
		type = eMeshType.FAN;
	}
};
}
