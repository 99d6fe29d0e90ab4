/*
 * Drives a boss's attack choices during a chase race from a table of phase rows built from
 * cChaseBossEntry._data. Setup builds the table, and Update starts the BossAction coroutine once
 * the race is running and the camera and pause checks pass. The coroutine runs until the boss's HP
 * reaches zero or the race is closing. Each row holds an HP threshold, near and far attack lists
 * with per-entry chances, durations and intervals. The coroutine moves to later rows as HP falls
 * and switches between near and far modes by distance and lap time. SaveParameter and
 * ResetParameter use static fields so a saved position carries into the next BossAction run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Rebirth1.GM;

//
// Chase用のボスの思考を司る
//
public class mbChaseBossAI : MonoBehaviour
{
	const float ESCAPE_WAIT_TIME = 3;	// 倒すまでの猶予時間
	const float MINIMUM_INTERVAL_TIME = 2;	// 攻撃動作後の待機時間

	cMakeMap m_MakeMap;

	public cChaseBossEntry[]	m_Table;	// 思考テーブル
	/// <summary>
	/// One flag per table row; BossAction sets the current row's flag when resuming from a saved
	/// state.
	/// </summary>
	bool[]						m_Escaped;	// 逃げ可能

	public int m_Index;						// 思考テーブルのインデックス
	public int m_NearIndex;					// 攻撃テーブル(至近距離)のインデックス
	public int m_FarIndex;					// 攻撃テーブル(遠距離)のインデックス
	public bool m_IsNear;					// 至近距離フラグ
	public float m_HP_Rate = 1;				// HP割合（0～1.0）
	public float m_Distance = 100;			// ボスとの距離

	public cBossBehaviour.eAction m_Action;	// 実行しようとしている攻撃アクション
	public int m_Phase;						// デバック用
	public float m_LapTime;					// 同じモードの連続時間
	public float m_Interval;				// 次の攻撃までの時間

	/// <summary>
	/// Set while a BossAction coroutine is alive, so Update does not start a second one.
	/// </summary>
	bool	m_ActionRunning;				// 永久ループの判定用

	// デバック エントリ調整用 static
	static public int s_NearIndex;
	static public int s_FarIndex;
	static public float s_LapTime;
	/// <summary>
	/// Static so the values outlive this component; BossAction consumes them once and clears the
	/// flag.
	/// </summary>
	static bool	s_Saved;
	static public int s_Index = 0;

	//
	// 開始
	//
	void Start()
	{

	}

	//
	// Chase初期化 MakeMap.ChaseSetup
	//
	public void Setup()
	{
		// 初期化
		if ( m_MakeMap == null )
		{
			m_MakeMap = gameObject.GetComponent<cMakeMap>();
		}

		// ボス無なら動作しない
		if ( m_MakeMap.GetBoss() == null )
		{
			return;
		}

		// ボス戦としてのデータが無ければ動作しない
		if ( cChaseBossEntry._data == null )
		{
			m_Table = null;
			return;
		}

		// Missing or empty data leaves m_Table null, which makes Update return early and
		// IsAvailable report false.
		int num = cChaseBossEntry._data.Length;
		if ( num <= 0 )
		{
			m_Table = null;
			return;
		}

		m_Escaped = new bool[ num ];

		//　ステージ毎に変更しやすく、別のデータからコピーする
		m_Table = new cChaseBossEntry[ num ];
		for ( int i = 0; i < num; i++ )
		{
			m_Table[ i ] = new cChaseBossEntry( cChaseBossEntry._data[ i ] );
			m_Escaped[ i ] = false;
		}
	}

	//
	// 次の接近攻撃アクション
	//
	void NextNearIndex()
	{
		m_NearIndex++;
		// Wraps to the first entry: with three entries, index 2 becomes 3 and is reset to 0.
		if ( m_NearIndex >= m_Table[ m_Index ].nearTable.Length ) m_NearIndex = 0;
	}
	//
	// 次の遠距離攻撃アクション
	//
	void NextFarIndex()
	{
		m_FarIndex++;
		if ( m_FarIndex >= m_Table[ m_Index ].farTable.Length ) m_FarIndex = 0;
	}

	//
	// 経過時間と残り体力、ボスとプレイヤーの距離
	//
	void GetStatus( cBossBehaviour beh )
	{
		// 経過時間
		m_LapTime += Time.deltaTime;
		// 残り体力
		m_HP_Rate = (float)(cBattleParam.instance.enemy.hp) / (float)(cBattleParam.instance.enemy.hpMax); 
		// ボスとの距離
		m_Distance = m_MakeMap.DistanceToBoss;
		// 至近距離フラグ
		m_IsNear = m_Distance < beh.BOSS_BORDER_LINE;
	}

	//
	// ステージ終了中
	//
	bool IsBossDead()
	{
		// Treated as over both when the race is closing and when HP is exactly zero.
		if ( m_MakeMap.IsRaceStatClosing() ) return true;

		return ( cBattleParam.instance.enemy.hp == 0 );
	}

	//
	// ボスのアクションコルーチン
	//
	IEnumerator BossAction()
	{
		bool	lastNear = false;
		cBossBehaviour beh = m_MakeMap.GetBossBehaviour();
		float border = beh.BOSS_BORDER_LINE;

		m_ActionRunning = true;

		// Resumes the saved row, list positions and lap time once; otherwise starts at row 0.
		if ( s_Saved )
		{
			m_Index = s_Index;
			m_NearIndex = s_NearIndex;
			m_FarIndex = s_FarIndex;
			m_LapTime = s_LapTime;
			m_Escaped[ m_Index ] = true;
			s_Saved = false;
		}
		else
		{
			m_Index = 0;
			m_NearIndex = 0;
			m_FarIndex = 0;
			m_LapTime = 0;
		}
		m_Phase = 0;
		m_IsNear = false;

		while ( true )
		{
			m_Phase = 1;

			//　経過時間と距離
			m_LapTime += Time.deltaTime;
			GetStatus( beh );

			//　ボスがやられたパターンと実行中だったパターンがあるので要チェック
			if ( beh.IsActionBusy() )
			{
				// While the boss is still busy with an action, the coroutine only waits a frame
				// and rechecks.
				yield return 0;

				//　ボスやられていたら終了
				if ( IsBossDead() ) break;
				continue;
			}

			//　必ずしも、ボスを倒して終わるわけじゃ無い場合もあるので、その時はなにかする必要がある。
			while ( true )
			{
				//　残体力が、このステージの思考を一段下げるような比率か
				if ( m_Table[ m_Index ].hpRate <= m_HP_Rate )
				{
					// The mode flips only when it matches the mode of the last chosen attack: more
					// than nearDuration spent near forces far, and more than farDuration spent far
					// forces near, overriding the distance flag for this pick.
					if ( m_IsNear == lastNear )
					{
						if ( m_IsNear )//at near
						{
							if ( m_LapTime > m_Table[ m_Index ].nearDuration )
							{
								m_IsNear = false;
							}
						}
						else//at far
						{
							if ( m_LapTime > m_Table[ m_Index ].farDuration )
							{
								m_IsNear = true;
							}
						}
					}

					//　ボスを倒したらここで終了
					if ( IsBossDead() ) break;

					// Default gap; it is replaced by the mode's interval plus a random offset in
					// [-1, 1] and later clamped to at least MINIMUM_INTERVAL_TIME, so nearInterval
					// 2.5 with offset -0.7 gives 1.8, which becomes 2.
					float wait = MINIMUM_INTERVAL_TIME;

					//　接近攻撃か通常攻撃
					if ( m_IsNear )
					{
						while ( true )
						{
							//　待遇改善　ボスの放つリミットブレイク攻撃の攻撃力はボスが血を流しているとき（発射直後）以外は無効にする。
							bool notBossLB = true;
							// When the boss's limit break is full, BossLimitBreakAction is tried
							// first; if it returns true, this entry is skipped and the list
							// advances.
							if ( cBattleParam.instance.enemy.limitBreak >= 1.0f )
							{
								notBossLB = !m_MakeMap.BossLimitBreakAction();
							}
							if ( notBossLB )
							{
								//　ボスの攻撃選択
								int r = UnityEngine.Random.Range( 0, 100 );
								// 行動率を確率で決める
								if ( m_Table[ m_Index ].nearTable[ m_NearIndex ].rate > r )
								{
									// Random.Range(0, 100) yields 0 to 99, so rate 30 accepts 30
									// of 100 rolls, rate 100 always accepts and rate 0 never does;
									// a rejected entry advances the list and rolls again.
									cBossBehaviour.eAction act = cBossBehaviour.GetAction( m_Table[ m_Index ].nearTable[ m_NearIndex ].kind );
									m_Action = act;
									// Lap time restarts only when the chosen mode differs from the
									// last one, so durations measure time spent in a single mode.
									if ( m_IsNear != lastNear )
									{
										m_LapTime = 0;
										lastNear = m_IsNear;
									}

									// ボスの攻撃開始
									beh.SetAction( act );
									break;
								}
							}
							// 次に行動へ
							NextNearIndex();
						}

						// 次の行動までの時間をセット
						wait = m_Table[ m_Index ].nearInterval + UnityEngine.Random.Range( -1.0f, 1.0f );

						// 次に行動へ
						NextNearIndex();
					}
					else
					{
						while ( true )
						{
							//　待遇改善　ボスの放つリミットブレイク攻撃の攻撃力はボスが血を流しているとき（発射直後）以外は反映しない。
							bool notBossLB = true;
							if ( cBattleParam.instance.enemy.limitBreak >= 1.0f )
							{
								notBossLB = !m_MakeMap.BossLimitBreakAction();
							}
							if ( notBossLB )
							{
								//　ボスの攻撃選択
								int r = UnityEngine.Random.Range( 0, 100 );
								// 行動率を確率で決める
								if ( m_Table[ m_Index ].farTable[ m_FarIndex ].rate > r )
								{
									cBossBehaviour.eAction act = cBossBehaviour.GetAction( m_Table[ m_Index ].farTable[ m_FarIndex ].kind );
									m_Action = act;
									if ( m_IsNear != lastNear )
									{
										m_LapTime = 0;
										lastNear = m_IsNear;
									}

									// ボスの攻撃開始
									beh.SetAction( act );
									break;
								}
							}
							// 次に行動へ
							NextFarIndex();
						}

						// 次の行動までの時間をセット
						wait = m_Table[ m_Index ].farInterval + UnityEngine.Random.Range( -1.0f, 1.0f );

						// 次に行動へ
						NextFarIndex();
					}

					// 短時間連続動作の防止
					float LimitTime = 0.1f;
					m_Phase = 3;
					// At least 0.1 s passes before the busy check, with status refreshed every
					// frame.
					while ( LimitTime > 0 )
					{
						LimitTime -= Time.deltaTime;
						GetStatus( beh );

						yield return 0;

						//　ボスを倒したらここで終了
						if ( IsBossDead() ) break;
					}

					//　ボスを倒したらここで終了
					if ( IsBossDead() ) break;

					// Each waiting loop breaks only out of itself on death; the check after it
					// leaves the row loop.
					m_Phase = 4;

					//　攻撃動作中の判定
					while ( beh.IsActionBusy() )
					{
						GetStatus( beh );
						yield return 0;

						//　ボスを倒したらここで終了
						if ( IsBossDead() ) break;
					}

					m_Phase = 5;

					//　攻撃終了後の硬直時間に現在の経過時間を記録
					m_Action = cBossBehaviour.eAction.ACTION_RANDOM;	// ダミーにしないと最後の攻撃で終了するボスが動かない
					m_Interval = wait < MINIMUM_INTERVAL_TIME ? MINIMUM_INTERVAL_TIME : wait;

					while ( m_Interval > 0 )
					{
						m_Interval -= Time.deltaTime;
						GetStatus( beh );
						yield return 0;

						//　ボスを倒したらここで終了
						if ( IsBossDead() ) break;
					}
					m_Interval = 0;
				}
				else
				{
					//　テーブルを１つ進める
					m_Phase = 6;
					// HP has fallen below this row's hpRate (e.g. hpRate 0.5 with HP at 300 of
					// 1000), so move to the next row with both list positions reset; past the last
					// row it wraps to row 0 and leaves the row loop.
					m_Index++;
					m_NearIndex = 0;
					m_FarIndex = 0;
					if ( m_Index >= m_Table.Length )
					{
						// エンドレステーブルを最初からにループする＝エンドレス
						m_Index = 0;
						break;
					}
				}
			}

			// ボスを倒したらここで終了
			yield return 0;
			// After the table wraps, the coroutine yields once and returns to the outer loop
			// unless the boss is dead.
			if ( IsBossDead() )
			{
				break;
			}
		}

		m_Phase = 7;
		// Clearing the flag lets Update start a new BossAction while the race is running.
		m_ActionRunning = false;
		yield return 0;
	}

	//
	// Chase更新 MakeMap.ChaseMakeMap
	//
	void Update()
	{
		// 倒し終わっていれば更新無し
		if ( IsBossDead() )
		{
			return;
		}

		// ボスが居なければ更新無し
		if ( m_MakeMap.GetBoss() == null )
		{
			return;
		}

		// ボス戦としてのデータが無ければ更新無し
		if ( m_Table == null )
		{
			return;
		}

		//
		// ボスの思考
		//
		if ( m_MakeMap.ChaseCamera.SpecialCameraAction != cChaseCamera.eSpecialCameraAction.NORMAL
				|| m_MakeMap.Pause
				|| cChaseCamera.TrueCamera.camera.enabled == false
				|| m_MakeMap.updateCount <= 3
				)
		{
			// No thinking during a special camera action, while paused, while the true camera is
			// disabled, or during the first three map updates.
			return;
		}

		// ボスの動作開始
		if ( !m_ActionRunning && m_MakeMap.IsRaceStatRace() )
		{
			// Starts only while the race state is racing; the coroutine makes all later decisions.
			StartCoroutine( BossAction() );
		}
	}

	//
	// ボスの思考が可能か（MakeMap.RaceStatInit で使用してる）
	//
	public bool IsAvailable()
	{
		// True once Setup has found usable boss data.
		return ( m_Table != null );
	}

	//
	// ボスの思考とプレイ状況を保存を予約（ResultMainから呼び出し）
	//
	public void SaveParameter()
	{
		// Records the current row, list positions and lap time in static fields for the next
		// BossAction to pick up.
		s_Index = m_Index;
		s_NearIndex = m_NearIndex;
		s_FarIndex = m_FarIndex;
		s_LapTime = m_LapTime;
		s_Saved = true;
	}

	//
	// ボスの思考とプレイ状況を再開を予約（ResultMainから呼び出し）
	//
	static public void ResetParameter()
	{
		// Drops any pending saved state, so the next BossAction starts from row 0.
		s_Saved = false;
	}
}
