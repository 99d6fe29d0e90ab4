/*
 * Builds the pause menu with a retire button, a config button and a mission goal view, and turns
 * their input on and off together with visibility. A tap is stored as an ePauseMenu value. The
 * select property hands that value out once and resets it to NONE, so the caller polls select
 * while the menu is shown.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
public class cPauseMenuPanel
{
	///	----------------------------------------------------------------------
	///	定数宣言
	///	----------------------------------------------------------------------
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/PausePanel/PauseMenuPanel.prefab";

	///	----------------------------------------------------------------------
	///	クラス宣言
	///	----------------------------------------------------------------------
	GameObject					m_obj;
	mbPauseMenuPanel			m_script;
	mbMissionGoalView			m_GoalView;

	///	----------------------------------------------------------------------
	///	プロパティ
	///	----------------------------------------------------------------------
	public GameObject			obj
	{
		get{ return m_obj; }
	}
	
	///	----------------------------------------------------------------------
	///	メンバ変数
	///	----------------------------------------------------------------------
	ePauseMenu					m_select;
	bool						m_visible;

	///	----------------------------------------------------------------------
	///	メンバ関数
	///	----------------------------------------------------------------------
	public	cPauseMenuPanel()
	{
		///	生成
		m_obj = cMisc.CreateObj( PREFAB_PATH );
		m_script = m_obj.GetComponent<mbPauseMenuPanel>();

		///	配置コンポーネントを取得
		cLayout.SetScale( m_obj.transform );
		m_obj.transform.localPosition = new Vector3( 0, 0, -850 );
		// The retire button is detached before positioning so SetPosition lays it out against the
		// right edge on its own terms. It is then reattached so it moves and hides with the panel.
		m_script.m_retireButton.transform.parent = null;
		cLayout.SetPosition( m_script.m_retireButton.transform, eLayout.RIGHT, 709, 50 ,-850 );
		m_script.m_retireButton.transform.parent = m_obj.transform;

		// Forcing the flag to true lets the change check in setVisible pass, so the new panel
		// really starts inactive and its buttons are released.
		m_visible = true;	//	ここで強制的に設定しなおすと消えない！
		setVisible( false );

		m_select = ePauseMenu.NONE;
	}

	///=========================================================================
	///	デストラクタ
	///=========================================================================
	public void Destroy()
	{
		cMisc.DestroyObj( ref m_obj );
		
	}
	///	----------------------------------------------------------------------
	///	表示・非表示
	///	----------------------------------------------------------------------
	public void	setVisible( bool f )
	{
		if( m_visible != f )
		{
			m_visible = f;
			m_obj.SetActive( f );

			///	ボタンの登録・解除
			if( f )
			{
				// The goal view is built lazily on the first show and then kept, raised 20 units
				// from where createObj placed it. Every show, the first included, refreshes it
				// with updateNorma.
				if( m_GoalView == null )
				{
					m_GoalView = mbMissionGoalView.createObj( m_obj, cMakeMap.m_MissionGoal, cMakeMap.m_GoalEnemy, GM.cBattleParam.GetDuelBoss(), 0 );
					m_GoalView.setPauseMode();

					Vector3 pos = m_GoalView.transform.localPosition;
					pos.y += 20;
					m_GoalView.transform.localPosition = pos;
				}
				m_GoalView.updateNorma();
				// Re-enabled on every show because a forced tutorial deactivates it below, and a
				// later show outside the tutorial must bring it back.
				m_script.m_retireButton.SetActive( true );

				cButtonReceiver.Regist( m_script.m_retireButton, onButton );
				cButtonReceiver.Regist( m_script.m_configButton, onButton );

				if( GM.cBattleParam.IsTutorialForce() )
				{
					m_script.m_retireButton.SetActive( false );
				}
			}
			else
			{
				cButtonReceiver.Release( m_script.m_retireButton );
				cButtonReceiver.Release( m_script.m_configButton );
			}
		}
	}

	///	----------------------------------------------------------------------
	///	ボタン受付関数
	///	----------------------------------------------------------------------
	bool onButton( cButtonInfo info )
	{
		if( info.m_stat == eButtonStat.TAP )
		{
			// Both buttons share this handler. info.m_obj tells which one fired, and states other
			// than TAP leave m_select unchanged.
			if( info.m_obj == m_script.m_retireButton )
			{
				m_select = ePauseMenu.RETIRE;
			}

			if( info.m_obj == m_script.m_configButton )
			{
				m_select	= ePauseMenu.CONFIG;
			}


		}
		return true;
	}

	///	----------------------------------------------------------------------
	///	プロパティ
	///	----------------------------------------------------------------------
	public ePauseMenu	select
	{
		get
		{
			// Consuming read: the value is reset to NONE, so one tap gives one result.
			ePauseMenu	n = m_select;
			m_select = ePauseMenu.NONE;
			return n;
		}
	}
}

}	///	namespace Rebirth1.Chase
