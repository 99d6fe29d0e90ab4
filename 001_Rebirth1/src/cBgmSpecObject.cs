/*
 * Asset holding the BGM directories and track list read by cBgm.Init.
 */
using UnityEngine;
using Rebirth1.Sys;

// BGM用のデータ
public class cBgmSpecObject : ScriptableObject 
{
	public string m_resourceDir1;
	public string m_resourceDir2;
	public cBgmSpec[] m_spec;
}
