/*
 * Wraps a boss HP gauge prefab whose mbBossGaugePanel script follows the given target and offset,
 * with an attack-progress gauge and floating damage numbers from cEnemyDamagePanel. Only the
 * slot-0 panel registers a press handler; it latches taps and touches in m_isTap and m_isTouch for
 * the caller to poll and clear. Limit break is open only while SetIsBreak(true) and a break level
 * above zero both hold. Any change to either of these, or to the assigned limitLink, runs
 * updateLink again.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1_Debug;

namespace Rebirth1.Chase
{
/// <summary>
/// Boss HP gauge that follows its boss (wraps mbBossGaugePanel); the slot-0 gauge is also the
/// limit-break button and the end of the limit link.
/// </summary>
public class cBossGaugePanel
{
	const string				PREFAB_PATH = "Assets/ABResources/ChaseUI4c/BossGaugePanel/BossGaugePanel.prefab";

	GameObject					m_obj;
	mbBossGaugePanel			m_script;
	cEnemyDamagePanel			m_enemyDamagePanel;
	cLimitLink					m_limitLink;
	int							m_slot;
	int							m_breakLevel;
	bool						m_isBreak;
	bool						m_isTap;
	bool						m_isTouch;

	public GameObject			obj
	{
		get{ return m_obj; }
	}

	public Transform			target
	{
		// Both setters write straight to m_script, so they need a panel that has not been
		// destroyed.
		set{ m_script.target = value; }
	}

	public Vector3				offset
	{
		set{ m_script.offset = value; }
	}

	public cLimitLink			limitLink
	{
		// Assigning a link brings it in line with the current break state at once.
		set{ m_limitLink = value; updateLink(); }
	}

	/// <summary>
	/// Any write clears the flag, whatever value is assigned.
	/// </summary>
	public bool	isTap
	{
		// The caller consumes a tap by assigning to isTap; onButton is the only place that sets it
		// to true.
		set	{	m_isTap = false;	}
		get	{	return m_isTap;		}
	}

	public bool isTouch
	{
		// Same rule as isTap: any assignment clears it, and a RELEASE press clears it too.
		set	{	m_isTouch = false;	}
		get	{	return m_isTouch;	}
	}

	public cBossGaugePanel( int slot )
	{
		m_slot		= slot;
		m_obj		= cMisc.CreateObj( PREFAB_PATH );
		m_script	= m_obj.GetComponent<mbBossGaugePanel>();
		cDebug.Assert( m_script != null, "no script" );
		m_script.panel = this;
		m_enemyDamagePanel = new cEnemyDamagePanel();
		cLayout.SetScale( m_obj.transform );

		// 押せるのはスロット0のゲージだけ
		if( m_slot == 0 && m_script.m_touch != null )
		{
			Bounds	bounds = cButtonReceiver.GetBounds( m_script.m_touch );
			// Presses on m_touch are routed to onButton; gauges in other slots never receive
			// presses.
			cButtonReceiver.Regist( m_script.m_touch, bounds, onButton );
		}
		// -1 so the first SetBreakLevel always reaches the script
		m_breakLevel	= -1;
		m_isBreak		= false;
		m_isTap			= false;
		m_isTouch		= false;
	}

	public void Destroy()
	{
		// Clearing m_limitLink also makes any later updateLink return early.
		cMisc.DestroyObj( ref m_obj );
		m_script	= null;
		m_limitLink	= null;
	}

	bool onButton( cButtonInfo info )
	{
		// Each of these blocks returns false, so the press counts as unhandled; past them, true is
		// returned even for press states the switch ignores.
		if( ! mbChaseTextBox.isButtonAvailable( mbChaseTextBox.ePauseMode.PAUSE_OTHER ) )	return false;
		if( ( cChasePlayer.ParalyzeCount > 0 )||( cMakeMap.PlayerNoOp() ) )	return false;
		if( cScreen.IsFade() )	return false;

		switch( info.m_stat )
		{
		case eButtonStat.TAP:
			// 射程内でリミットが溜まっている時だけ限界突破
			if( m_isBreak && m_breakLevel > 0 )
			{
				// Same condition that turns the link on in updateLink, so a tap counts only while
				// the link is shown.
				m_isTap = true;
				mbChaseTextBox.SetTap( mbChaseTextBox.ePauseMode.PAUSE_OTHER );
			}
			break;
		case eButtonStat.TOUCH:
			// Touch and release track holding, whatever the break state.
			m_isTouch = true;
			break;
		case eButtonStat.RELEASE:
			m_isTouch = false;
			break;
		}
		return true;
	}

	/// <summary>
	/// ＨＰゲージ：rate2 < 0 は疑似ダメージ無し
	/// </summary>
	public void SetHpGauge( float rate1, float rate2 )
	{
		setParts( m_script.m_hpGauge, rate1, rate2 );
	}

	/// <summary>
	/// 攻撃進捗ゲージ
	/// </summary>
	public void SetAttackGauge( float rate )
	{
		// -1 asks for no pseudo-damage part, by the same rule as SetHpGauge.
		setParts( m_script.m_atkGauge, rate, -1.0f );
	}

	void setParts( GameObject root, float rate1, float rate2 )
	{
		if( m_script == null || root == null )	return;
		// The parts component is searched for among the root's children, so it may be nested below
		// the root.
		mbHpGaugeParts parts = root.GetComponentInChildren<mbHpGaugeParts>();
		if( parts != null )
		{
			parts.setGauge( rate1, rate2 );
		}
	}

	public void SetEscort( bool f )
	{
		m_script.SetEscort( f );
	}

	/// <summary>
	/// プレイヤーのリミットレベル：1以上でタッチ表示とリンク
	/// </summary>
	public void SetBreakLevel( int level )
	{
		// An unchanged level skips both the script update and the link update.
		if( m_breakLevel == level )	return;
		m_breakLevel = level;
		m_script.setBreakLevel( level );
		updateLink();
	}

	/// <summary>
	/// ボスが限界突破の射程内か
	/// </summary>
	public void SetIsBreak( bool f )
	{
		if( m_isBreak == f )	return;
		m_isBreak = f;
		updateLink();
	}

	void updateLink()
	{
		if( m_limitLink == null )	return;
		if( m_isBreak && m_breakLevel > 0 )
		{
			// Example: SetIsBreak(true) with level 0 keeps the link off; a later SetBreakLevel(2)
			// reaches this branch and turns it on.
			m_limitLink.LinkOn( true );
		}
		else
		{
			m_limitLink.LinkOff();
		}
	}

	public void SetDamage( int damage, Vector3 pos, bool isFullPow, cChaseAttackInfo.eEffectType damageType )
	{
		// The caller's depth is always replaced by -101.
		pos.z = -101;
		m_enemyDamagePanel.generateObj( damage, pos, isFullPow, damageType );
	}
}

}	///	namespace Rebirth1.Chase
