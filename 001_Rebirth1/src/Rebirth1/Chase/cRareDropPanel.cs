/*
 * Spawns a numbered rare-drop panel prefab and links it back to this object through its
 * mbRareDropPanel component. launchObj ties the panel to a 3D target with offsets and an enemy,
 * and hands it to cGUIRoot. launch2D instead places it at a fixed layout position with no enemy.
 * DropStream forwards the stored index to the enemy when one is set.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
public class	cRareDropPanel
{
	///	----------------------------------------------------------------------
	///	定数宣言
	///	----------------------------------------------------------------------
	///	プレハブのパス
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/RareDropPanel/RareDropPanel";

	///	----------------------------------------------------------------------
	///	メンバ変数
	///	----------------------------------------------------------------------
	public GameObject			m_Object;
	cChaseEnemy					m_Enemy;
	int							m_Index;

	///	----------------------------------------------------------------------
	///	メンバ関数
	///	----------------------------------------------------------------------
	public cRareDropPanel()
	{
	}

	public void launchObj( int id, Transform target, Vector3 ofs3d, Vector3 ofs2d, cChaseEnemy enemy, int index, float wait=0f )
	{
		// The id is written with two digits, so id 3 loads RareDropPanel03.prefab and id 12 loads
		// RareDropPanel12.prefab.
		m_Object	= cMisc.CreateObj( PREFAB_PATH + string.Format("{0:00}.prefab",id) );
		
		///	配置位置を調整
		mbRareDropPanel	panel	= m_Object.GetComponent<mbRareDropPanel>();
	
		// The target and both offsets go to the component for placement, and m_PreWaitCount
		// receives the wait passed in.
		panel.target			= target;
		panel.ofs3d				= ofs3d;
		panel.ofs2d				= ofs2d;
		panel.panel				= this;
		panel.m_PreWaitCount	= wait;

		m_Enemy					= enemy;
		m_Index					= index;

	///	スケール調整.
		cLayout.SetScale( m_Object.transform );

	///	GUIRootに渡して処理背任せよう。
		cGUIRoot.Add( m_Object );
	}

	public void launch2D( int id, eLayout layout, Vector3 pos, int index, float wait = 0f )
	{
		// Each launch overwrites m_Object, so this object tracks only its latest panel.
		m_Object = cMisc.CreateObj( PREFAB_PATH + string.Format( "{0:00}.prefab", id ) );

		///	配置位置を調整
		mbRareDropPanel panel = m_Object.GetComponent<mbRareDropPanel>();

		panel.target = null;
		panel.ofs3d = Vector3.zero;
		panel.ofs2d = Vector3.zero;
		panel.panel = this;
		panel.m_PreWaitCount = wait;

		// With no enemy set, DropStream does nothing for a panel launched this way.
		m_Enemy = null;
		m_Index = index;

		///	スケール調整.
		cLayout.SetPosition( m_Object.transform, layout, pos.x, pos.y, pos.z );
		cLayout.SetScale( m_Object.transform );
	}

	///	----------------------------------------------------------------------
	///
	///	----------------------------------------------------------------------
	public void DropStream()
	{
		if( m_Enemy != null )
		{
			m_Enemy.DropStream( m_Index );
		}
	}
}

}	///	namespace Rebirth1.Chase
