/*
 * Wraps an instantiated weapon-model prefab and forwards id, loading and camera queries to its
 * mbWeaponModel component. Static helpers build the asset bundle name and the prefab path for a
 * weapon id.
 */
using UnityEngine;
using Rebirth1_Debug;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Common
{
public class cWeaponModel
{
	/**
	 * static function  
	 */
	/* ---------- -------- */
	public static string GetAssetBundleName( eWeapon id ){
		// Uses the enum member's name, so a member named X gives "Duel_X", and GetPrefabPath gives
		// ".../model_prefab/X.prefab".
		return "Duel_" + id;
	}

	public static string GetPrefabPath( eWeapon id ){
		return "Assets/Fixdata/Duel/model_prefab/" + id + ".prefab";
	}

	/**
	 * member variables
	 */
	/* ---------- -------- */
	private const string PREFAB_PATH = "Assets/ABResources/Old/WeaponModel/WeaponModel.prefab";

    private GameObject      m_obj;
	private mbWeaponModel	m_script;

	/**
	 * constructor
	 */
	/* ---------- -------- */
	public cWeaponModel()
	{
		m_obj    = cMisc.CreateObj( PREFAB_PATH );
		cDebug.Assert( m_obj    != null, "no obj"    );
		m_script = m_obj.GetComponent<mbWeaponModel>();
		cDebug.Assert( m_script != null, "no script" );
	}

	/**
	 * public functions 
	 */
	/* ---------- -------- */
	public void			SetId   ( eWeapon id )	{ m_script.SetId(id); }
    /// <summary>
    /// Each accessor goes straight to m_script, which the constructor asserts is present.
    /// </summary>
    public eWeapon		GetNowId(            )	{ return m_script.GetNowId(); }
    public bool			IsLoading(           )	{ return m_script.IsLoading(); }
    public void			Clear   (            )	{ m_script.Clear(); }
    public Camera		localCamera				{ get{ return m_script.GetLocalCamera(); } }
    public GameObject	localObj				{ get{ return m_script.GetLocalObj(); } }
    public GameObject	obj						{ get{ return m_obj; } }

}
}
