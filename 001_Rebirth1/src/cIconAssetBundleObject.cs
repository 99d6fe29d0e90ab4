/*
 * Holds a serializable table of icon specs, each pairing an eIcon value with an asset directory
 * and a prefab string array.
 */
using UnityEngine;

public class cIconAssetBundleObject : ScriptableObject {
    [System.Serializable]
    public class cIconSpec {
	public Rebirth1.Sys.eIcon	icon;
	public string			assetDir;
	public string[]			prefab;

	public cIconSpec( Rebirth1.Sys.eIcon icon, string assetDir, string[] prefab ) {
	    this.icon		= icon;
	    this.assetDir	= assetDir;
	    this.prefab		= prefab;
	}
    }

    public cIconSpec[]	m_table;
}
