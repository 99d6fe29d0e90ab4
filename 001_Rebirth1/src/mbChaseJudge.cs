/*
 * Tracks whether the player dodged one obstacle and reports the result to cMakeMap. Update runs
 * only during the race, and cancels the judgement and removes the component if the player is hit,
 * shielded, slipping or breaking a barricade. Gimmicks are judged once the object falls behind the
 * player; other obstacles are judged when m_Wait runs out. OnDestroy calls Judge again, so Judge
 * must disarm itself after counting.
 */
using UnityEngine;
using Rebirth1.Chase;
using GM = Rebirth1.GM;

//--------------------------------
// ギミック回避スクリプト
//--------------------------------
public class mbChaseJudge : MonoBehaviour
{
	//--------------------------------
	// 定数
	//--------------------------------
	public float		GIMIC_PASS_Z = -2f;

	//--------------------------------
	// メンバー
	//--------------------------------
	public int					m_Judge;
	public bool					m_Gimic = false;
	public	cMakeMap			m_MakeMap;
	public	GameObject			m_Object;
	public	cChaseCollision.eType m_Type;
	public	float				m_Wait;
	public	bool				m_Jumped;
	public	bool				m_Slided;
	public	int					m_HitId;
	public	bool				m_Stop;

	private bool				m_SemiAuto = false;			// 半自動ON
				
	//--------------------------------
	// Messages
	//--------------------------------
	void Awake()
	{
		m_Jumped   = false;
		m_Slided   = false;
		m_Judge    = 0;
		m_HitId    = 0;
	}

	void Start()
	{
	}

	/// <summary>
	/// Counts a dodge only for m_Judge 1 or 2. The first argument of incNiceDodgeCount is true only
	/// for 2, and only when semi-auto input was never seen during this component's life.
	/// </summary>
	void Judge()
	{
		// 成功なら回避カウント
		if( m_Judge == 1 || m_Judge == 2 )
		{
			if( m_Object != null && m_Gimic )
			{
				// ギミック回避
				m_MakeMap.incNiceDodgeCount( ( m_Judge == 2 && !m_SemiAuto ), true );

				// Fence-hit gimmicks also add to the jump or slide tally, but only when UpdateSub
				// saw the matching action.
				cChaseAttackInfo		info = cMakeMap.GetAttackInfo( m_Object.transform );

				if( info != null )
				{
					if( info.m_Kind == cChaseStageParam.eStageParamKind.FENCE_HIT )
					{
						switch( m_Type )
						{
							case cChaseCollision.eType.TYPE_JUMP:
								if( m_Jumped ) GM.cBattleParam.instance.gimicJumpCount++;
								break;
							case cChaseCollision.eType.TYPE_SLIDE:
								if( m_Slided ) GM.cBattleParam.instance.gimicSlideCount++;
								break;
							default:
								break;
						}
					}
				}
				else
				{
					Logger.info( "NULL cChaseAttackInfo" );
				}
			}
			else
			{
				m_MakeMap.incNiceDodgeCount( ( m_Judge == 2 && !m_SemiAuto ), false );
			}
			// Setting -1 turns later calls, including the one from OnDestroy, into no-ops, so each
			// obstacle counts at most once.
			m_Judge    = -1;
		}
	}

	/// <summary>
	/// Moves m_Judge up to m_HitId. For a jump or a slide, the first detected action latches a
	/// flag, and after that m_Judge no longer follows m_HitId.
	/// </summary>
	void UpdateSub()
	{
		switch( m_Type )
		{
			case cChaseCollision.eType.TYPE_MOVE:
				// 移動避けならヒットしてたらリミットカウントスタートなので、すぐにセットする
				m_Judge = m_HitId;
				break;
			case cChaseCollision.eType.TYPE_JUMP:
				// ジャンプ避けならジャンプ中でジャンプ回避開始
				if( !m_Jumped )
				{
					if( m_MakeMap.IsJumping() )
					{
						m_Jumped = true;
						m_Judge  = m_HitId;
					}
					// Before any jump, m_Judge is still raised to at least m_HitId, so a hit ID
					// set later still takes effect.
					if( m_Judge < m_HitId ) m_Judge = m_HitId;
				}
				break;
			case cChaseCollision.eType.TYPE_SLIDE:
				// スライド避けならスライド中でスライド回避開始
				if( !m_Slided )
				{
					if( m_MakeMap.IsSliding() )
					{
						m_Slided = true;
						m_Judge  = m_HitId;
					}
					if( m_Judge < m_HitId ) m_Judge = m_HitId;
				}
				break;
			default:
				// ギミックはやる事なし
				break;
		}
	}

	void Update()
	{
		if( m_Stop )	return;

		// A gimmick whose m_Judge is negative has already been judged or cancelled.
		if( m_MakeMap == null ||
			( m_Gimic && m_Judge < 0 ) )	return;

		// マップ移動中なら何もしない
		GameObject		root = cMakeMap.MapRoot;
		if( root == null )	return;

		// カメラアニメ中なら何もしない
		if( !m_MakeMap.IsRaceStatRace() ) return;

		// 半自動チェック
		if( m_MakeMap.InputSemiAuto ) m_SemiAuto = true;

		// 回避主体の行動、たとえば被弾、ダメージモーション、バリアアクション、スリップ、バリケードブレイクで回避判定を消す
		if( m_MakeMap.ChasePlayer.DamageWaitCount > 0f  ||
			m_MakeMap.ChasePlayer.BarrierWaitCount > 0f ||
			m_MakeMap.ChasePlayer.SlipWaitCount    > 0f ||
			m_MakeMap.ChasePlayer.IsBarricadeBreak()  )
		{
			// Clearing m_Judge before Destroy keeps the Judge call in OnDestroy from counting this
			// dodge.
			m_Judge = -1;
			Destroy( this );
			return;
		}

		if( m_Gimic )
		{
			UpdateSub();

			// 相対位置が指定をこえたらジャッジ
			Transform		playerTr = m_MakeMap.GetPlayer().transform;
			// In the player's local space, a z below GIMIC_PASS_Z (-2) means the object is more
			// than 2 units behind the player.
			if( playerTr.InverseTransformPoint( transform.position ).z < GIMIC_PASS_Z )
			{
				// 通り過ぎたらジャッジ
				Judge();
				Destroy( this );
			}
		}
		else
		{
			// Update only judges while m_Wait is positive; if it starts at zero or below, only
			// OnDestroy can judge.
			if( m_Wait > 0f )
			{
				UpdateSub();

				m_Wait  -= Time.deltaTime;
				if( m_Wait < 0f )
				{
					// 無敵時間が過ぎたらジャッジ
					m_Wait = 0f;
					Judge();
					Destroy( this );
				}
			}
		}
	}

	/// <summary>
	/// Judges on destruction during a live race with a race view, unless m_Stop is set.
	/// </summary>
	void OnDestroy()
	{
		if( m_Stop )	return;

		if( m_MakeMap == null ) return;

		if( !m_MakeMap.IsRaceStatRace() ) return;

		if( m_MakeMap.raceView == null )	return;

		Judge();
	}
}
