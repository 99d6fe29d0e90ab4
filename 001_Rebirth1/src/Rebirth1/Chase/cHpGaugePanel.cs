/*
 * Keeps two lazily created HP gauges, one for the player and one for the enemy, both built from
 * the same prefab and hidden until Show. Callers place them with SetPosition and feed HP through
 * SetupHp or SetHp. ShowValue adds a numeric readout once, starting from the last stored HP.
 * Remove destroys both, so the next access builds fresh ones.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.Chase
{
/// <summary>
/// HP gauge panels of the player and the enemy, shared by the chase and the duel (wraps mbHpGaugePanel).
/// </summary>
public class cHpGaugePanel
{
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/HpGaugePanel/HpGaugePanel.prefab";

	static cHpGaugePanel		s_player;
	static cHpGaugePanel		s_enemy;

	GameObject					m_obj;
	mbHpGaugePanel				m_script;
	mbHpNumberDisp				m_HpDisp;
	bool						m_isPlayer;
	long						m_hp;
	long						m_hpMax;

	public static cHpGaugePanel	player
	{
		get{ if( s_player == null ) s_player = new cHpGaugePanel( true ); return s_player; }
	}

	public static cHpGaugePanel	enemy
	{
		get{ if( s_enemy == null ) s_enemy = new cHpGaugePanel( false ); return s_enemy; }
	}

	/// <summary>
	/// 両方のゲージを破棄
	/// </summary>
	public static void Remove()
	{
		if( s_player != null ){ s_player.Destroy(); s_player = null; }
		if( s_enemy != null ){ s_enemy.Destroy(); s_enemy = null; }
	}

	cHpGaugePanel( bool isPlayer )
	{
		m_isPlayer	= isPlayer;
		m_obj		= cMisc.CreateObj( PREFAB_PATH );
		m_script	= m_obj.GetComponent<mbHpGaugePanel>();
		cDebug.Assert( m_script != null, "no script" );
		m_obj.SetActive( false );
	}

	void Destroy()
	{
		cMisc.DestroyObj( ref m_obj );
		m_script	= null;
		m_HpDisp	= null;
	}

	/// <summary>
	/// 配置：duel = 画面上端(デュエル)、false = チェイスの位置
	/// </summary>
	public void SetPosition( bool duel = true )
	{
		// Player at x 213, enemy at x 640; the duel layout puts both at y 600 and the chase layout
		// at y 520, centered, at depth -100.
		float x = ( m_isPlayer )? 213f : 640f;
		float y = ( duel )? 600f : 520f;
		m_obj.transform.localScale = Vector3.one;
		cLayout.SetPosition( m_obj.transform, eLayout.CENTER, x, y, -100f );
		cLayout.SetScale( m_obj.transform );
	}

	public void Show( bool f = true )
	{
		m_obj.SetActive( f );
	}

	/// <summary>
	/// ＨＰ数値の表示
	/// </summary>
	public void ShowValue()
	{
		// The readout is built only once; later HP changes reach it through SetHp.
		if( m_HpDisp != null ) return;
		mbHpNumberDisp.eDispType type = ( m_isPlayer )? mbHpNumberDisp.eDispType.PlayerDuel : mbHpNumberDisp.eDispType.EnemyDuel;
		m_HpDisp = mbHpNumberDisp.createObj( type, m_script.m_panel.transform, Vector3.zero, m_hp, m_hpMax );
	}

	/// <summary>
	/// ＨＰの初期値：ゲージを即座に合わせる
	/// </summary>
	public void SetupHp( long hp, long hpMax )
	{
		SetHp( hp, hpMax );
		// Runs after SetHp, so the sub gauge jumps to the new rate instead of trailing down from
		// the old one.
		m_script.m_parts.resetSubGauge();
	}

	/// <summary>
	/// ＨＰ更新：減った分はサブゲージで遅れて減る
	/// </summary>
	public void SetHp( long hp, long hpMax )
	{
		m_hp	= hp;
		m_hpMax	= hpMax;
		// A zero or negative maximum shows an empty gauge and avoids a division by zero; 300 of
		// 1200 gives 0.25.
		float rate = ( hpMax > 0 )? (float)hp / hpMax : 0f;
		m_script.m_parts.setGauge( rate, -1.0f );
		if( m_HpDisp != null ) m_HpDisp.updateNumber( hp, hpMax );
	}

	public void AnimDamage()
	{
		m_script.AnimDamage();
	}
}

}	///	namespace Rebirth1.Chase
