using UnityEngine;

namespace Rebirth1.Sys {
/// <summary>
/// Describes one quad, tile or fan to build from an atlas entry. type is set by the tile setter,
/// SetFan or SetAround, whichever runs last.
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

	// Takes the entry's own pixel size as wid and hei, so SetAround has a size to stretch.
	public cAtlasMeshSpec(cAtlasInfo info)
		: this(  info.name, Color.white, Vector3.zero, eOriginIs.CENTER, info.texWid, info.texHei, false) {}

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

	/// <summary>
	/// Stretches the image by the offsets on each side (min to the left and bottom, max to the right
	/// and top), keeping the unstretched image's originIs point (an eOriginIs value) where it was; wid
	/// and hei must already hold the size. Four vertices make one quad, more a fan of verNum around.
	/// </summary>
	public void SetAround(int verNum, float minX, float maxX, float minY, float maxY, int originIs) {
		eOriginIs origin = (eOriginIs)originIs;
		float newWid = wid + maxX - minX;
		float newHei = hei + maxY - minY;
		org.x += cMisc.GetLeft( wid, origin ) + minX - cMisc.GetLeft( newWid, origin );
		org.y += cMisc.GetTop( hei, origin ) + maxY - cMisc.GetTop( newHei, origin );
		wid = newWid;
		hei = newHei;
		this.originIs = origin;
		if( verNum <= 4 ){
			type = eMeshType.RECT;
		}else{
			SetFan( 0, Mathf.PI*2, Mathf.PI*2/verNum );
		}
	}
};
}
