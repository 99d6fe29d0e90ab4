/*
 * Builds the limit burst panel from three parts: a circular gauge drawn as an atlas fan mesh, a
 * button that triggers a burst, and a looping glow shown while at least one burst level is stored.
 * setLimitGauge takes a rate whose integer part is the burst level and whose value also sets the
 * gauge sweep. It updates the level display every time but switches the glow only when the integer
 * level changes. The button handler rejects input while the text box blocks limit burst, while the
 * player is paralysed or not yet controlling, or during a fade. Otherwise a tap counts only during
 * the race with a rate of at least 1, and it raises isTap for the caller to read and clear.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1_Debug;

namespace Rebirth1.Chase
{
public class cPlayerLimitPanel
{
	///	----------------------------------------------------------------------
	///	定数宣言
	///	----------------------------------------------------------------------
	/// <summary>
	/// プレハブファイルのパス
	/// </summary>
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/PlayerLimitPanel/PlayerLimitPanel.prefab";

	/// <summary>
	/// 幅
	/// </summary>
	public const int			WIDTH		= 154;
		
	/// <summary>
	/// 高さ
	/// </summary>
	public const int			HEIGHT		= 154;

	/// <summary>
	/// 停止状態
	/// </summary>
	public const string			LIMIT_GAUGE1	= "limit_gauge1";

	/// <summary>
	/// リミットゲージ(背景)
	/// </summary>
	public const string			LIMIT_GAUGE2	= "limit_gauge2";

	/// <summary>
	/// リミットゲージ(表示)
	/// </summary>
	public const string			LIMIT_GAUGE3	= "limit_gauge3";

	public const string			LIMIT_GAUGE4	= "limit_gauge4";

	/// <summary>
	/// ＭＡＸ
	/// </summary>
	public const string			LIMIT_GAUGE5	= "limit_gauge5";

	public const string			LIMIT_GAUGE6	= "limit_gauge6";

	/// <summary>
	/// The fan is stepped by π/8 and ends at π/2; setGauge moves only its start angle.
	/// </summary>
	const float					GAUGE_STEP	= (Mathf.PI/8.0f);
	const float					GAUGE_TO	= (Mathf.PI/2.0f);

	///	----------------------------------------------------------------------
	///	クラス宣言
	///	----------------------------------------------------------------------
	GameObject					m_obj;
	mbPlayerLimitPanel			m_script;


	///	----------------------------------------------------------------------
	///	メンバ変数
	///	----------------------------------------------------------------------
	float						m_rate;
	/// <summary>
	/// Last integer level seen. It starts at -1, so the first setLimitGauge(0) counts as a change
	/// and sets the glow to its off state.
	/// </summary>
	int							w_level;

	bool						m_isTap;
	bool						m_isTouch;

	/// <summary>
	/// One spec is reused for every gauge redraw; setGauge changes only fanFrom before applying it.
	/// </summary>
	cAtlasMeshSpec				m_gaugeMeshSpec;

	///	----------------------------------------------------------------------
	///	プロパティ
	///	----------------------------------------------------------------------
	public GameObject			obj
	{
		get{ return m_obj; }
	}

	public bool	isTap
	{
		// Assigning any value, true included, clears the flag. The getter does not clear it, so
		// the caller resets the flag after handling a tap.
		set	{	m_isTap = false;	}
		get	{	return m_isTap;		}
	}

	public bool isTouch
	{
		// As with isTap, any assignment clears the touch flag.
		set	{	m_isTouch = false;	}
		get	{	return m_isTouch;	}
	}

	public AudioClip[]	se
	{
		get
		{
			// Index 1 plays for an accepted tap and index 2 when the glow starts, so those calls
			// need at least three clips.
			return m_script.m_Se;
		}
	}


	///	----------------------------------------------------------------------
	///	メンバ関数
	///	----------------------------------------------------------------------
	public	cPlayerLimitPanel()
	{
		m_gaugeMeshSpec	= new cAtlasMeshSpec( LIMIT_GAUGE2, eOriginIs.CENTER );
		m_gaugeMeshSpec.SetFan( 0, GAUGE_TO, GAUGE_STEP );

		///	生成
		m_obj = cMisc.CreateObj( PREFAB_PATH );

		m_script = m_obj.GetComponent<mbPlayerLimitPanel>();
		cDebug.Assert( m_script != null, "no script" );
		
		// The glow object's material is switched to animated mesh color only when the prefab has
		// one.
		if( m_script.m_backEff != null )
		{
			mbAnimMaterial.ChangeToAnimMeshColor( m_script.m_backEff );
		}
		
		///	ボタンを登録
		registButton( m_script.m_button );

		///	ゲージ値
		w_level = -1;
		setLimitGauge( 0 );

		m_isTap = false;
		m_isTouch = false;

		///	配置
		cLayout.SetPosition( m_obj.transform, eLayout.RIGHT, 766, 87 ,-100 );
		cLayout.SetScale( m_obj.transform );
	}

	///	----------------------------------------------------------------------
	///
	///	----------------------------------------------------------------------
	void	registButton( GameObject obj )
	{
		Bounds	bounds = cButtonReceiver.GetBounds( obj );
		bounds.Expand( new Vector3(10, 10, 0) );
		// Bounds grow by 10 in x and y, so the tap area extends 5 units beyond each side of the
		// button.
		cButtonReceiver.Regist( obj, bounds, onButton );
	}

	///=========================================================================
	///	デストラクタ
	///=========================================================================
	public void Destroy()
	{
		cMisc.DestroyObj( ref m_obj );
		m_script		= null;
		
	}

	///	----------------------------------------------------------------------
	///	リミットゲージ
	///	引数：rate = 
	///	戻値:なし
	///	----------------------------------------------------------------------
	public void setLimitGauge( float rate )
	{
		
		///	代入しておく
		m_rate = rate;

		///	ゲージを削る
		setGauge( rate );

		///	バーストできるスキル数を表示
		m_script.setBurstLevel( (int)rate );

		///	n個以上で点灯することとする
		int this_level = (int)rate;
		// Example: rates 1.2 then 1.8 both give level 1, so the glow and its sound start once. A
		// drop to 0.9 gives level 0 and turns the glow off.
		if( w_level != this_level )
		{
			w_level	= this_level;
			setBlink( (this_level>0) ? true : false );
		}

	}

	///	----------------------------------------------------------------------
	///	ボタン受付関数
	///	引数：info = ボタン情報
	///	戻値：
	///	----------------------------------------------------------------------
	bool onButton( cButtonInfo info )
	{
		// These early checks return false. Every input that gets past them returns true after the
		// switch.
		if( ! mbChaseTextBox.isButtonAvailable( mbChaseTextBox.ePauseMode.PAUSE_LIMIT_BURST ) )
		{
		///	リーベリオン版 限界突破できるかのチェック
			return	false;
		}

		if( ( cChasePlayer.ParalyzeCount > 0 )||( cMakeMap.PlayerNoOp() ) )
		{
		///	0秒で移動を開始する場合、多分無視して限界突破できてしまうので判定処理を追加。
			return	false;
		}
		
		if( cScreen.IsFade() )
		{
		///	フェード中は受け付けない。(おまえら本当にメモしろよ。)
			return	false;
		}

		switch( info.m_stat )
		{
			case eButtonStat.TAP:
			{
				bool is_mission = false;
				
				///	リーベリオン途中終了問題.
				///	マップにクエリしといて。
				GameObject chase	= cMakeMap.MapRoot;
				// If MapRoot or its cMakeMap is missing, is_mission stays false and the tap does
				// nothing.
				if( chase != null )
				{
					cMakeMap	makemap	= chase.GetComponent<cMakeMap>();
					if( makemap != null )
					{
						is_mission	= makemap.IsRaceStatRace();
					}
				}

				///	タイミングによっては、リミットゲージが足りても音を鳴らさない
				if( (is_mission) && (m_rate >= 1.0f) )
				{
					///	音
					cSe.PlayOneShot( m_script.m_Se[1] );

					// A rate of 1 or more means a full burst level is stored. Below that, a tap
					// plays no sound and leaves isTap false. On success the text box is also told
					// of the tap through SetTap.
					m_isTap = true;
					mbChaseTextBox.SetTap( mbChaseTextBox.ePauseMode.PAUSE_LIMIT_BURST );


				
				}
			}
			break;

		case eButtonStat.TOUCH:
			{
				// TOUCH and RELEASE only track whether the button is held, whatever the rate or
				// race state.
				m_isTouch = true;
			}
			break;

		case eButtonStat.RELEASE:
			{
				m_isTouch = false;
			}
			break;
		}
		
		return true;
	}

	///	----------------------------------------------------------------------
	///	リミットゲージ
	///	引数：rate = 割合
	///	戻値：なし
	///	----------------------------------------------------------------------
	void setGauge( float rate )
	{
		// Rates above 1 are clamped, so any stored burst level shows a full ring.
		rate = Mathf.Clamp01( rate );

		//	画像差し替え
		Mesh	gauge	= cMisc.GetMesh( m_script.m_gauge );
		if( gauge != null )
		{
			// The fan ends at π/2 and starts 2π·rate before it. Rate 0.25 gives fanFrom 0, a
			// quarter turn; rate 1 gives -3π/2, a full circle; rate 0 gives π/2, an empty fan.
			m_gaugeMeshSpec.fanFrom	= GAUGE_TO - (2.0f*Mathf.PI*rate);
			
			cChaseDuelAtlas.instance.ModifyMesh( gauge, m_gaugeMeshSpec );
		}

	}


	///	----------------------------------------------------------------------
	///	バースト設定
	///	引数：なし
	///	戻値：なし
	///	----------------------------------------------------------------------
	void	setBlink( bool f )
	{
		GameObject obj = m_script.m_backEff;
		if( f )
		{
			obj.SetActive( true );
			Animation anim = obj.GetComponentInChildren<Animation>();
			if( anim != null )
			{
				// Looped so the glow keeps playing until setBlink(false) deactivates the object.
				// The sound plays only when an Animation is found.
				anim.wrapMode = WrapMode.Loop;
				anim.Play();

				///	効果音
				cSe.PlayOneShot( m_script.m_Se[2] );
			}
		}
		else
		{
			obj.SetActive( false );
		}
	
	}

}

}	///	namespace Rebirth1.Chase
