/*
 * Runs one enemy of kind 88 in the chase stage, built like enemy 84 but with the per-kind setup
 * moved into setEntryParameter. A static preload caches the body prefab plus a hit effect and a
 * fade-out effect. EntryEnemy accepts only ENEMY_088_01: it clones the prefab, copies target[1] to
 * target[4] into the mbChaseEnemy088 behaviour, places the 2D collision and finds the shadow
 * child. Each frame UpdateEnemy runs the fall, kill and death checks and copies the behaviour's
 * position back. SetDead parents its effects to the body, and the death animation is triggered
 * through the behaviour in both SetDead and ExecDamage.
 */
using System;
using System.Collections;
using System.Timers;
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    /// <summary>
    /// 敵[玉殺都ミーコ]
    /// 敵のAI
    /// </summary>
    public class cChaseEnemy088 : cChaseEnemy
    {
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne022_001/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		// 比較行動用
		private mbChaseEnemy088 m_Beh = null;
		
		private static UnityEngine.GameObject	s_EnemyOrg = null;
		private static UnityEngine.GameObject	s_HitEffect02Org = null;
		/// <summary>
		/// Cloned on every death, whatever its cause, as the parting effect.
		/// </summary>
		private static UnityEngine.GameObject	s_OutEffect00Org = null;

		private float m_Drop;

		/// <summary>
		/// Passed to SetupAlphaShader as the body root name.
		/// </summary>
		private string BODY_ROOT = "mdl_all";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public cChaseEnemy088(UnityEngine.GameObject obj ) : base( obj )
		{
			// Loads the shared prefabs before the first EntryEnemy; later calls return at once.
			preload();

			// 敵ＩＤ
			m_EnemyId = 88;
			// 大きさ
			IllSize = 1;
		}

		// プリロード
		private static bool m_loaded = false;

		// 死亡アニメーション名
		private string STATE_DEATH	{ get { return m_Beh.STATE_DEATH; } }
		// ダメージアニメーション名
		private string STATE_DAMAGE	{ get { return m_Beh.STATE_DAMAGE; } }

		/// <summary>
		/// SE:HIT
		/// </summary>
		private string SE_SWORD_HIT { get { return m_Beh.SE_SWORD_HIT; } }

		/// <summary>
		/// limit of z-position
		/// </summary>
		private float POS_Z_LIMIT   { get { return m_Beh.POS_Z_LIMIT; } }

		/// <summary>
		/// プリロード
		/// </summary>
		public static void preload()
		{
			// Early return keeps the prefabs from loading twice; unload resets the flag.
			if( m_loaded ) {
				return;
			}

			string PATH = "Assets/ABResources/Chase/";
			// 敵.本体
			s_EnemyOrg = cResources.Load( PATH + "Enemy/enemy088.prefab" ) as GameObject;
			// エフェクト
			s_HitEffect02Org = cResources.Load( COMPATH + "Hit/" + "Eff_KnockHit_Demo_00.prefab" ) as GameObject;
			// Both effects come from the shared boss common folder.
			s_OutEffect00Org = cResources.Load( COMPATH + "Eff_Fade_00/" + "Eff_AnimalEnemyFadeOut_S_00.prefab" ) as GameObject;

			mbChaseEnemy088.preload();

			m_loaded = true;
		}

		/// <summary>
		/// クリア
		/// </summary>
		public static void unload()
		{
			// Unity側のオブジェクトなので、アンロード出来ない。
			s_EnemyOrg = null;
			s_HitEffect02Org = null;
			// Dropping only the references makes EntryEnemy fail until preload runs again.
			s_OutEffect00Org = null;

			mbChaseEnemy088.unload();

			m_loaded = false;
		}
		
		/// <summary>
		/// デストラクタ
		/// </summary>
		~cChaseEnemy088()
		{
		}

		/// <summary>
		/// 出現指示
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="kind"></param>
		/// <param name="posX"></param>
		/// <param name="group"></param>
		/// <param name="delay"></param>
		/// <param name="target"></param>
		/// <returns></returns>
		public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target )
		{
			// Both checks use short-circuit evaluation, so ExistFloor is never called on a null
			// map.
			if ( m_MakeMap == null ||          //マップが無ければ失敗
				! m_MakeMap.ExistFloor(10) ) { //足場が無ければ失敗
				return null;
			}

			m_MateriaHitOffsetY = 1.0f;

			// 防御率を設定
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_088_DEFENSE);

			// 体力も特定方式にするかも
			m_IsGroup = group;		// グループキャラに

			m_X = ( posX - 2 );		// X位置
			m_Z = 0.0f;

			m_Object = null;

			// 識別変数登録
			m_Kind = kind;

			// 表示オブジェクト作成
			m_Object = UnityEngine.GameObject.Instantiate(
				s_EnemyOrg,s_EnemyOrg.transform.position, s_EnemyOrg.transform.rotation )
				as UnityEngine.GameObject;

			// Stops if the clone failed, before any of its components are touched.
			if( m_Object == null ) {
				return null;
			}

			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy088>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;	// ゲームマップの参照を登録

			// 種類毎の設定
			if( !setEntryParameter( kind, ref target ) ) {
				UnityEngine.Object.Destroy( m_Object );
				return null;
			}

			// Same scaling as enemy 84. For example posX 25 and target[0] 3 give m_X = 0.5 and m_Z
			// = player offset + 1.0.
			m_X = ( posX - 20 ) * 0.1f;		// X位置
			m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;	// Z位置 ターゲットはレーン本数
			m_Object.transform.parent = parent;

			// 走るアニメーション開始
			m_State = eAIState.AI_STATE_RUN;

			// Unlike enemy 84, this passes the caller's delay through.
			SetEntry( delay, "Hips", 0.6f, 1.0f );

			m_Rigidbody2D.mass = 1.0f;

			// 壁が近い事に反応する。
			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit  = m_Beh.WALL_ATTACK_LIMIT;

			// 中央へ向かう
			m_Xadd = m_X > 0 ? -0.5f : 0.5f;

			// Lane units are scaled to 2D world units; UpdateA divides by the same factors.
			m_Collision2D.transform.position = new UnityEngine.Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0 );
			m_Collision2D.layer = cMakeMap.LAYER_HIT2D_0;
			SetupAlphaShader( "dummy", BODY_ROOT );	// ルート名をずらして表示しない

			m_MakeMap.SetCollisionLayer( m_Object, -1, UnityEngine.RigidbodyInterpolation.Interpolate, UnityEngine.CollisionDetectionMode.Continuous );
			m_MakeMap.SetModelLayer( m_Object,  cMakeMap.LAYER_MDL_ENEMY );

			GetObjControl();     // スクリプト参照

			// 影の登録
			for ( int i = 0; i < m_Object.transform.childCount; i ++ ) {
				UnityEngine.Transform child = m_Object.transform.GetChild(i);
				if ( child == null ) {
					continue;
				}
				if ( child.name == "shadow" ) {
					m_ShadowObj = child.gameObject;
					break;
				}
			}

			// 比較行動で移動
			m_Beh.m_X = m_X;
			// From here on the behaviour owns the position, and UpdateEnemy reads it back every
			// frame.
			m_Beh.m_Z = m_Z;

			return m_Object;            // オブジェクト
		}

		/// <summary>
		/// エンタリーパラメータ配置。毎回書いてあるのでswithcだけにしたら。
		/// </summary>
		/// <param name="kind">アイテムの種類</param>
		/// <param name="target">target0-target6 7個分の配列</param>
		/// <returns></returns>
		private bool setEntryParameter( cChaseItem.eItemKind kind, ref int[] target )
		{
			// This is the single place where supported kinds are listed; adding a kind means
			// adding a case that returns true.
			switch(kind) {
			default:
				return false;       //未対応
				
			case cChaseItem.eItemKind.ENEMY_088_01:
				return setAttack1EntryParameter( ref target );
			}
		}

		/// <summary>
		/// No fallback is applied here, so zero or negative entries pass straight into the
		/// behaviour. For example, target[1] 5 gives a side speed of 0.5.
		/// </summary>
		private bool setAttack1EntryParameter( ref int[] target )
		{
			//行動登録
			m_Type = eAIType.AI_PATTERN1;

			// 横移動スピード
			m_Beh.ATK01_MOVE_SPD = target [1] * 0.1f;
			// まいぱたん。ダメージアクションで、ダメージから復帰するが、攻撃位置修正したらタイミングで吸い込みが起こってしまう。
			// ジャンプ縦移動量
			m_Beh.ATK01_JUMP_DIST_Z = target[2] * 0.1f;
			// ジャンプスピード
			m_Beh.ATK01_JUMP_SPD = target[3] * 0.1f;
			// ジャンプ移動量
			m_Beh.ATK01_JUMP_DIST = target[4] * 0.1f;

			// オブジェクト名
			m_Object.name = "enemy088_01";

			return true;
		}

		/// <summary>
		/// 死亡指せる。
		/// </summary>
		/// <param name="deadType"></param>
		private void SetDead( cChaseEnemy.eCauseOfDeath deadType )
		{
			// Collision goes off first so no further hits arrive during the death sequence.
			SetCollision2D(false);		// あたり判定を解除する。
			RemoveCollision();			// あたり判定解除。ここで、

			m_CauseOfDeath = deadType;
			// このフレームで走行中なら思い出させる。
			if ( m_Running && m_ObjControl != null ) {
				if( m_ObjControl.audio != null ) {			// 音を止める
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}

			// Plays the hit sound for every cause of death.
			playAudio(SE_SWORD_HIT);

			m_State = eAIState.AI_STATE_DEAD;
			// とりあえず死んだので、不透明にしておく。
			m_Alpha = 1.0f;
			avt = 0;  // 出現即ヒットすると、イベントを始めるため、死亡指定して少し後で判定。

			UnityEngine.GameObject o = null;
			// Fence and gimmick deaths get the knock-hit effect. It is parented to the body, so it
			// moves with it and goes away with it.
			if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON) {
				//ヒットエフェクト
				o = UnityEngine.Object.Instantiate( s_HitEffect02Org, m_Object.transform.position,m_Object.transform.rotation )	as UnityEngine.GameObject;
				o.transform.parent = m_Object.transform;	// これでいいのかな？
			}

			//おわかれエフェクト開始
			o = UnityEngine.Object.Instantiate( s_OutEffect00Org, m_Object.transform.position,m_Object.transform.rotation )	as UnityEngine.GameObject;
			o.transform.parent = m_Object.transform;	// これでいいのかな？

			if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE)
			{
				// ライフを吸い出す
				int particle = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_088_PARTICLE);

				// The numeric enemy id, 88, is cast to the enum to look up the limit.
				float val = cBattleParam.GetLimitPointOfEnemyDead( (eChaseEnemy)m_EnemyId );

				EmitLifeStream(m_Object, 0, particle, val);
			}

			// アニメーション
			setAnimationParameter( STATE_DEATH, true );

			ExecDead();
		}

		/// <summary>
		/// ダメージ処理
		/// </summary>
		/// <param name="damageValue"></param>
		protected override void ExecDamage( long damageValue, int flag )
		{
			// Unlike enemy 84, a hit is also ignored during a forced kill.
			if( m_State == eAIState.AI_STATE_DEAD || m_State == eAIState.AI_STATE_KILL ) {
				// 死亡してるよ。
				return;
			}

			// Zero or negative damage causes no reaction here, but still reaches base.ExecDamage
			// below.
			if ( damageValue <= 0 ) {
				//ダメージと認めない
			} else if ( avt <= 0 ) {	// 一撃死ダメージ。
				avt = 0;
				if (flag == 0) { // ビームの時はキャンセル。）
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
				}
				m_State = eAIState.AI_STATE_DEAD;
				SetUniqueFadeIn(false);
				SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);
				setAnimationParameter( STATE_DEATH, true );

				DestroyLockOn();
			} else {
				if (flag == 0) { // ビームの時はキャンセル。）
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
				}
				// A hit that does not kill sets the damage animation flag on the behaviour.
				setAnimationParameter( STATE_DAMAGE, true );
			}
			base.ExecDamage( damageValue, flag );
		}

		/// <summary>
		/// なんらかの障害物にあたったか
		/// </summary>
		/// <returns></returns>
		private void CheckDead()
		{
			if ( m_MakeMap == null ) {				//マップが無ければ失敗
				return;
			}
			if ( m_Object == null ) {				//オブジェクト配置
				return;
			}
			if ( m_State != eAIState.AI_STATE_RUN ) {		//通常の移動中出なければ当たらない
				return;
			}

			// The list is shared with the map; the matching entry is removed and the loop returns
			// at once, since the index is no longer valid after removal.
			System.Collections.ArrayList fenceHit = m_MakeMap.GetEnemyFenceHit();		// bossフェンスが生成され始めると当たられる
			for ( int i = 0; i < fenceHit.Count; i ++ ) {
				UnityEngine.GameObject go = fenceHit[i] as UnityEngine.GameObject;
				cChaseCollision col = go.GetComponentInChildren<cChaseCollision>();
				if ( col != null ) {
					if ( IsChild( go ) ) {	// 自分の子供かどうか

						setDeadByGimmick();

						fenceHit.RemoveAt(i);
						return;
					}
				}
			}

			if (checkThroughGimmicks())
			{
				setDeadByGimmick();
			}
		}

		private void setDeadByGimmick()
		{
			// キックサウンドを再生
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);

			m_State = eAIState.AI_STATE_DEAD;
			// The fence cause spawns the knock-hit effect and skips the life stream in SetDead.
			SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE);

			DestroyLockOn();
			avt = 0;  // 出現即ヒットすると、イベントを始めるため、死亡指定して少し後で判定。
		}

		/// <summary>
		/// Enemy088【玉殺都ミーコ】の動き
		/// </summary>
		/// <param name="px">プレイヤー位置Ｘ</param>
		/// <param name="pz">プレイヤー位置Ｚ</param>
		private void UpdateA( float px, float pz )
		{
			UpdateLockOn();
			float d = GetDeltaTime();

			// Falling starts when the floor under m_Z disappears, unless the enemy is already
			// falling or being killed.
			if( m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z) ) {
				SetCollision2D(false);
				m_Move2D.SetDirection(0, -1);
				m_State = eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}

			float sizeZ = m_MakeMap.GetLaneSize();
			float sizeX = m_MakeMap.GetCollision2DScaleY();

			m_X = m_Collision2D.transform.position.x / sizeZ;		// レーン横幅に合わせると境目がおかしくなるかも
			m_Z = m_Collision2D.transform.position.y / sizeX;		// ここもおかしくなるかも
			// m_Z never drops below POS_Z_LIMIT, so the -5 test below can pass only when that
			// limit is lower than -5.
			if ( m_Z < POS_Z_LIMIT ) {
				m_Z = POS_Z_LIMIT;
			}

			switch( m_State ) {
				case eAIState.AI_STATE_RUN:
					CheckDead();		// 障害物にあたったか
					break;
				// Destroys the object and its collision, then sets NONE so this runs only once.
				case eAIState.AI_STATE_KILL://強制抹殺
					// シーケンススラステイオフ
					SeSuccession();
					DestroyLockOn();
					UnityEngine.Object.Destroy( m_Object );
					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();
					m_State =  eAIState.AI_STATE_NONE;
					break;
				case eAIState.AI_STATE_FALL:		// 落下中
					m_Y -= m_Drop * d;
					Move2D.SetDirection(0,-1);
					// Unlike enemy 84, the fall also sets the move speed to 3.
					Move2D.SetSpeed(3);
					if( m_Z < -5 ) {
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
					break;
			}
		}
		#region
		/// <summary>
		/// 敵更新
		/// </summary>
		/// <param name="cameraX"></param>
		/// <param name="cameraZ"></param>
		public override void UpdateEnemy( float px, float pz )
		{
			if ( m_MakeMap == null ) {                       //マップが無ければ失敗
				return;
			}

			base.UpdateEnemy( px, pz );

			// 障害物に当たったら、体験をなくす処理
			CheckDead();

			// Counts down only during the race and returns each frame until the wait goes below
			// zero.
			if ( m_AppearWait > 0 ) {
				if( m_MakeMap.IsRaceStatRace() ) {
					m_AppearWait -= UnityEngine.Time.deltaTime;
				}
				if ( m_AppearWait < 0 ) {
					m_AppearWait = 0;
					SetRenderer( true );
				}
				else {
					return;		// レンダラーをオンにして終了
				}
			}

			// Movement runs while racing and not frozen, or whenever avt is zero.
			if( ( m_MakeMap.IsRaceStatRace() && !Freezed ) || avt == 0 ) {
				switch ( m_Type ) {
					case eAIType.AI_NONE:
						break;
					case eAIType.AI_PATTERN1:
					case eAIType.AI_PATTERN2:
					case eAIType.AI_PATTERN3:
					case eAIType.AI_PATTERN4:
						UpdateA( px, pz );		// 通常の移動
						break;
				}
			}

			// 比較行動で動かしているので。ぬるぽにならないように削除
			m_X =  m_Beh.m_X;
			m_Y =  m_Beh.m_Y;
			m_Z =  m_Beh.m_Z;
		}

		#endregion
		#region
		/// <summary>
		/// 当たった指示
		/// </summary>
		public void SetUniqueFadeIn( bool val )
		{
			// 図体がでかい場合もあるので、リオウ忍法で隠す。
			SetFadeIn( val );
		}

		/// <summary>
		/// Does nothing until m_TargetTrans is set; after that it gives every fade effect under it
		/// the same fade-in time.
		/// </summary>
		public void SetFadeTime( float time )
		{
			if( m_TargetTrans == null ) {
				return;
			}
			Eff_EnemyFade2[] fades = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach( Eff_EnemyFade2 fade in fades ) {
				fade.m_fade_in = time;
			}
		}

		/// <summary>
		/// Forwards to the behaviour, so it can be used only after EntryEnemy has set m_Beh.
		/// </summary>
		private void playAudio(string seName)
		{
			m_Beh.PlayAudio(seName);
		}

		private void setAnimationParameter(string stateName, bool enable = true)
		{
			m_Beh.SetAnimationParameter(stateName, enable);
		}
		#endregion
	}
}
