/*
 * Asset that carries one table for cAssetBundleAccessTable.load.
 */
using UnityEngine;
using Rebirth1.Sys;

public class cAccessTableObject : ScriptableObject 
{
	public cAssetBundleAccessTable m_accessTable;
}
