/*
 * Holds one atlas entry: the source texture's name and pixel size plus its Rect, copied into
 * serializable fields, with a copy constructor and a debug string.
 */
using System;
using UnityEngine;

namespace Rebirth1.Sys {
/*
 * アトラスのテクスチャの情報
 */

[Serializable]
public class cAtlasInfo {
	public string name;
	public float x;
	public float y;
	public float width;
	public float height;
	public int texWid;
	public int texHei;

	public cAtlasInfo(Texture2D tex, Rect r) {
		name = tex.name;
		x = r.x;
		y = r.y;
		width = r.width;
		height = r.height;
		texWid = tex.width;
		texHei = tex.height;
	}

	/// <summary>
	/// Field-by-field copy, so edits to the copy leave org unchanged.
	/// </summary>
	public cAtlasInfo(cAtlasInfo org) {
		name = org.name;
		x = org.x;
		y = org.y;
		width = org.width;
		height = org.height;
		texWid = org.texWid;
		texHei = org.texHei;
	}

	public override string ToString()
	{
		Rect r = new Rect( x, y, width, height);
		return string.Format( "\"{0}\"{1},{2},{3}", name, r.ToString(), texWid, texHei );
	}
}

}
