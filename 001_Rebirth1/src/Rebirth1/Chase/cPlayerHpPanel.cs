/*
 * Builds the player HP panel. It loads the prefab, attaches a point-polygon HP number display,
 * rebuilds the bar background mesh from the atlas, and places the panel at center layout (426,
 * 566, -100). Afterwards the chase code drives it through setters that forward gauge rates, HP
 * numbers, speed meter levels and damage shakes to the prefab's mbPlayerHpPanel script and the
 * number display. After Destroy both references are null. setHpNumber and updateSpeedMeter check
 * for that, while the other setters call the script directly.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1_Debug;

namespace Rebirth1.Chase
{
public class cPlayerHpPanel
{
	///	----------------------------------------------------------------------
	///	定数宣言
	///	----------------------------------------------------------------------
	/// <summary>
	/// プレハブファイルのパス
	/// </summary>
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/PlayerHpPanel/PlayerHpPanel.prefab";
	
	
	/// <summary>
	/// スピードメーター用(60000閾値の時)
	/// </summary>
	public const string			WINC_STATUS1 = "winc_status1";
	
	/// <summary>
	/// スピードメーター用(80000閾値の時)
	/// </summary>
	public const string			WINC_STATUS2 = "winc_status2";
	
	/// <summary>
	/// スピードメーター用(100000閾値の時)
	/// </summary>
	public const string			WINC_STATUS3 = "winc_status3";
	
	///	----------------------------------------------------------------------
	///	クラス宣言
	///	----------------------------------------------------------------------
	GameObject					m_obj;
	mbPlayerHpPanel				m_script;
	mbHpNumberDisp				m_HpDisp;





	///	----------------------------------------------------------------------
	///	プロパティ
	///	----------------------------------------------------------------------
	public GameObject			obj
	{
		get{ return m_obj; }
	}

	///	----------------------------------------------------------------------
	///	メンバ関数
	///	----------------------------------------------------------------------
	public	cPlayerHpPanel()
	{
		///	生成
		m_obj = cMisc.CreateObj( PREFAB_PATH );
		
		m_script = m_obj.GetComponent<mbPlayerHpPanel>();
		cDebug.Assert( m_script != null, "no script" );

		///	新HP表示(Point Polygon)
		m_HpDisp	= mbHpNumberDisp.createObj( mbHpNumberDisp.eDispType.PlayerChase, m_obj.transform, new Vector3(7f, -17f,0f), -1, -1);
	
		///	最初から背景の画像差し替えできないかやってみよう
		setExpandBack();

		
		// Layout and scale are applied last, after the number display and the background mesh are
		// set up.
		eLayout	layout = eLayout.CENTER;
		float ofs_x = 426;
		float ofs_y = 566;
		float ofs_z = -100;

		///	配置
		cLayout.SetPosition( m_obj.transform, layout, ofs_x, ofs_y, ofs_z );
		cLayout.SetScale( m_obj.transform );

	}
	
	///=========================================================================
	///	デストラクタ
	///=========================================================================
	public void Destroy()
	{
		// Only m_obj is destroyed. Clearing the two references makes setHpNumber and
		// updateSpeedMeter return without touching destroyed objects.
		cMisc.DestroyObj( ref m_obj );
		m_script	= null;
		m_HpDisp	= null;
	}
	
	///	----------------------------------------------------------------------
	///	ＨＰゲージ
	///	引数：rate = 
	///	戻値:なし
	///	----------------------------------------------------------------------
	public void	setHpGauge( float rate1, float rate2 )
	{
		// Both rates are passed straight to the script with no clamping here.
		m_script.setHpGauge( rate1, rate2 );
	}

	///	----------------------------------------------------------------------
	///	ＨＰ数値
	///	引数：rate = 
	///	戻値:なし
	///	----------------------------------------------------------------------
	public void	setHpNumber( long hp, long max )
	{
		// Guards calls made after Destroy, which sets m_HpDisp to null.
		if( m_HpDisp != null )
		{
			m_HpDisp.updateNumber( hp, max );
		}
	}

	///	----------------------------------------------------------------------
	///	ＨＰ数値のサブゲージコールバック
	///	引数：rate = 
	///	戻値:なし
	///	----------------------------------------------------------------------
	public void resetSubGauge()
	{
		m_script.resetSubGauge();
	}

	///	----------------------------------------------------------------------
	///	グラフィック設定：メーター背景
	///	引数：なし
	///	戻値：なし
	///	----------------------------------------------------------------------
	void	setExpandBack()
	{
		// Rewrites the mesh of m_bar_back in place with the BarExpand atlas image, laid out by
		// SetAround over x from -35 to 35 and y from -4 to 4. The parent and local position are
		// saved before ModifyMesh and written back after it, so the background keeps the place the
		// prefab gave it.
		cChaseDuelAtlas atlas = cChaseDuelAtlas.instance;
		
		///	背景
		int verNum					= 4;
		float ofs_length_x			= 35;
		float ofs_length_y			= 4;

		///	エクスパンド
		Mesh mesh					= cMisc.GetMesh( m_script.m_bar_back );

		cAtlasMeshSpec	meshSpec	= new cAtlasMeshSpec( atlas.m_BarExpand );
		
		Transform parent	= m_script.m_bar_back.transform.parent;
		Vector3 pos			= m_script.m_bar_back.transform.localPosition;
		
		meshSpec.SetAround( verNum, -ofs_length_x, ofs_length_x, -ofs_length_y, ofs_length_y, 5 );
		//	アトラス置き換え！
		atlas.ModifyMesh( mesh, meshSpec );
		m_script.m_bar_back.transform.parent		= parent;
		m_script.m_bar_back.transform.localPosition	= pos;

		
		
		
	}

	///	----------------------------------------------------------------------
	///	スピードメーター
	///	引数：_level = スピードレベル
	///	引数：_charge = チャージ
	///	引数：_level_up = レベルアップ時のエフェクト有り無し
	///	戻値:なし
	///	----------------------------------------------------------------------
	public void updateSpeedMeter( int level, float charge, bool level_up )
	{
		if( m_script == null )
			return;
		
		// Also returns quietly when the prefab has no speed meter, not only after Destroy.
		if( m_script.m_speedMeter == null )
			return;
		
		m_script.m_speedMeter.updateGauge( level, charge );
		
		
		// level_up only adds the effect on top; the gauge itself is updated on every call.
		if( level_up )
		{
			///	レベルアップ演出
			m_script.m_speedMeter.levelUp( level );
		}
		
	}
	
	///	----------------------------------------------------------------------
	///	被ダメージ集中線
	///	引数：_hp = ＨＰに対する揺らし
	///	引数：_speed = スピード、盛り上がりメーターに対する揺らし
	///	戻値:なし
	///	----------------------------------------------------------------------
	public void	SetDamageShake( bool hp, bool speed )
	{
		if( hp )
		{
			m_script.m_hpGauge.AnimDamage();
		}
		
		if( speed )
		{
			///	盛り上がりが上限まで行っていた場合に、HPに動きを追従させる
			m_script.m_speedMeter.AnimDamage( ( hp )?m_script.m_hpGauge:null );
		}
	}
}

}	///	namespace Rebirth1.Chase
