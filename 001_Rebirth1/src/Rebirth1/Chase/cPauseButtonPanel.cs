/*
 * Builds the in-play pause button and a play-icon alternative under one empty root object, and
 * shows at most one of them at a time. Each shown object is registered with cButtonReceiver using
 * enlarged bounds. Taps are recorded in flags that isTap and isBackTap return once and then clear.
 * setVisible and setBackVisible hide each other, so the caller switches between button and icon by
 * showing the one it wants. isTouch tests a point against whichever of the two is shown.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Chase
{
public class cPauseButtonPanel
{
	///	----------------------------------------------------------------------
	///	定数宣言
	///	----------------------------------------------------------------------
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/PausePanel/PauseButtonPanel.prefab";

	const int					ICON_W = 124;
	const int					ICON_H = 64;

	///	----------------------------------------------------------------------
	///	クラス宣言
	///	----------------------------------------------------------------------
	GameObject					m_dummy;
	GameObject					m_obj;


	/// <summary>
	/// Icon taken from the shared atlas and placed at the same left-anchored layout position (80,
	/// 50, -900) as m_obj, so switching between the two keeps the control in one spot.
	/// </summary>
	GameObject					m_back;

	///	----------------------------------------------------------------------
	///	プロパティ
	///	----------------------------------------------------------------------
	public GameObject			obj
	{
		// Returns the empty root rather than the button, so a caller moving or parenting it
		// carries both the button and the icon.
		get{ return m_dummy; }
	}

	///	----------------------------------------------------------------------
	///	メンバ変数
	///	----------------------------------------------------------------------
	bool						m_isTap;
	bool						m_visible;

	bool						m_backVisible;
	bool						m_backTap;

	///	----------------------------------------------------------------------
	///	メンバ関数
	///	----------------------------------------------------------------------
	public	cPauseButtonPanel()
	{
		m_dummy = new GameObject( "cPauseButtonPanel" );

		///	生成
		m_obj = cMisc.CreateObj( PREFAB_PATH );

		///	配置コンポーネントを取得
		cLayout.SetPosition( m_obj.transform, eLayout.LEFT, 80, 50, -900 );
		cLayout.SetScale( m_obj.transform );

		///	ダミーオブジェクトの子供に
		m_obj.transform.parent = m_dummy.transform;

		///	背景オブジェクトを生成
		m_back = cChaseDuelAtlas.instance.GenerateObj( "ic_play", eOriginIs.CENTER, 0, 0, false );
		cLayout.SetPosition( m_back.transform, eLayout.LEFT, 80, 50, -900 );
		cLayout.SetScale( m_back.transform );

		///	まず消去
		m_back.SetActive( false );

		///	ダミーオブジェクトの子供に
		m_back.transform.parent = m_dummy.transform;

		// The prefab is active when created. Forcing the flag to true lets the change check in
		// setVisible pass, so the call really deactivates the button and skips registering it.
		m_visible = true;	//	ここで強制的に設定しなおすと消えない！
		setVisible( false );

		m_isTap	= false;
	}

	///=========================================================================
	///	デストラクタ
	///=========================================================================
	public void Destroy()
	{
		cMisc.DestroyObj( ref m_obj );
		cMisc.DestroyObj( ref m_back );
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
				Bounds	bounds = cButtonReceiver.GetBounds( m_obj );
				// Bounds.Expand grows the size by the given amount, so the tap area reaches 24
				// units beyond each side of the button in x and y.
				bounds.Expand( new Vector3( 48, 48, 0 ) );

				cButtonReceiver.Regist( m_obj, bounds, onButton );

				///	背景ものをダミーにする
				if( m_backVisible )
				{
					// Showing the button hides the icon. Cross-calls only ever pass false, which
					// never calls back, so the two methods cannot recurse into each other.
					setBackVisible( false );
				}

			}
			else
			{
				cButtonReceiver.Release( m_obj );
			}
		}
	}

	///	----------------------------------------------------------------------
	///	表示・非表示
	///	----------------------------------------------------------------------
	public void setBackVisible( bool f )
	{
		if( m_backVisible != f )
		{
			m_backVisible = f;
			m_back.SetActive( f );

			///	ボタンの登録・解除
			if( f )
			{
				Bounds	bounds = cButtonReceiver.GetBounds( m_back );
				bounds.Expand( new Vector3( 48, 48, 0 ) );

				cButtonReceiver.Regist( m_back, bounds, delegate( cButtonInfo info )
				{
					if( info.m_stat == eButtonStat.TAP )
					{
						// Only a TAP sets the flag. Every button state returns true, the same as
						// onButton.
						m_backTap	= true;
						return true;
					}
					return true;
				}
				);

				///	背景ものをダミーにする
				if( m_visible )
				{
					setVisible( false );
				}

			}
			else
			{
				cButtonReceiver.Release( m_back );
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
			m_isTap = true;
		}
		return true;
	}

	///	----------------------------------------------------------------------
	///	プロパティ
	///	----------------------------------------------------------------------
	public bool isTap
	{
		get
		{
			bool	t	= m_isTap;
			// Reading consumes the tap, so a second read returns false until another tap arrives.
			m_isTap = false;
			return t;
		}

	}

	public bool	isTouch( Vector2 pos )
	{
		// The button is checked before the icon. With neither shown, no hit test is made and the
		// result is false.
		if( m_visible )
		{
			return cButtonReceiver.IsContain( m_obj, pos );
		}
		else if( m_backVisible )
		{
			return cButtonReceiver.IsContain( m_back, pos );
		}
		return false;
	}

	///	----------------------------------------------------------------------
	///	プロパティ
	///	----------------------------------------------------------------------
	public bool isBackTap
	{
		get
		{
			bool	t	= m_backTap;
			m_backTap = false;
			return t;
		}

	}

}

}	///	namespace Rebirth1.Chase
