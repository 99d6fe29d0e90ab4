/*
 * Builds the retire confirmation dialog with cancel and decide buttons, centered at layout (426,
 * 320, -850). Showing it registers both buttons with cButtonReceiver, and hiding it releases them.
 * A tap is stored as an ePauseRetire value that select returns once and then resets to NONE.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
public class cPauseRetirePanel
{
	///	----------------------------------------------------------------------
	///	定数宣言
	///	----------------------------------------------------------------------
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/PausePanel/PauseRetirePanel.prefab";

	///	----------------------------------------------------------------------
	///	クラス宣言
	///	----------------------------------------------------------------------
	GameObject					m_obj;
	mbPauseRetirePanel			m_script;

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
	ePauseRetire				m_select;
	bool						m_visible;

	///	----------------------------------------------------------------------
	///	メンバ関数
	///	----------------------------------------------------------------------
	public	cPauseRetirePanel()
	{
		///	生成
		m_obj = cMisc.CreateObj( PREFAB_PATH );
		m_script = m_obj.GetComponent<mbPauseRetirePanel>();
		
		///	配置コンポーネントを取得
		cLayout.SetPosition( m_obj.transform, eLayout.CENTER, 426, 320 , -850 );
		cLayout.SetScale( m_obj.transform );

		// Setting the flag to true first lets setVisible(false) pass its change check, so the new
		// dialog starts inactive with its buttons released.
		m_visible = true;	//	ここで強制的に設定しなおすと消えない！
		setVisible( false );

		m_select = ePauseRetire.NONE;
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
		// Calls with the current value do nothing, so a button is not registered again while
		// already shown.
		if( m_visible != f )
		{
			m_visible = f;
			m_obj.SetActive( f );

			///	ボタンの登録・解除
			if( f )
			{
				cButtonReceiver.Regist( m_script.m_cancelButton, onButton );
				cButtonReceiver.Regist( m_script.m_decideButton, onButton );
			}
			else
			{
				cButtonReceiver.Release( m_script.m_cancelButton );
				cButtonReceiver.Release( m_script.m_decideButton );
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
			// The tapped object decides the result. States other than TAP leave m_select
			// unchanged.
			if( info.m_obj == m_script.m_cancelButton )
			{
				m_select = ePauseRetire.CANCEL;
			}

			if( info.m_obj == m_script.m_decideButton )
			{
				m_select	= ePauseRetire.DECIDE;
			}


		}
		return true;
	}

	///	----------------------------------------------------------------------
	///	プロパティ
	///	----------------------------------------------------------------------
	public ePauseRetire	select
	{
		get
		{
			// Clearing to NONE after the read means each tap is reported once.
			ePauseRetire	n = m_select;
			m_select = ePauseRetire.NONE;
			return n;
		}
	}

}

}	///	namespace Rebirth1.Chase
