/*
 * Runs one enemy of kind 84 in the chase stage. A static preload caches the prefab and the hit
 * effect once for all instances. EntryEnemy clones the prefab, copies the per-kind tuning from the
 * target array into the mbChaseEnemy084 behaviour, and places the 2D collision. UpdateEnemy then
 * runs every frame: the behaviour does the actual movement, and this class copies its m_X, m_Y and
 * m_Z back and handles the fall, kill and death states. Deaths come either from ExecDamage when
 * avt is zero or below, or from CheckDead on a fence or gimmick hit, and both paths end in
 * SetDead.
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
    /// 敵[きときばね]
    /// 敵のAI
    /// </summary>
    public class cChaseEnemy084 : cChaseEnemy
    {
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne021_001/";

		// 比較行動用
		private mbChaseEnemy084 m_Beh = null;

		// オリジナル
		private static UnityEngine.GameObject m_EnemyOrg = null;
		/// <summary>
		/// Shared by every instance; SetDead clones it for deaths that are not caused by a weapon.
		/// </summary>
		private static UnityEngine.GameObject m_HitEffect02Org = null;

		/// <summary>
		/// Fall speed in Z units per second, set to 0.25 when the floor disappears and used only in
		/// the FALL state of UpdateA.
		/// </summary>
		private float m_Drop = 0.0f;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public cChaseEnemy084(UnityEngine.GameObject obj ) : base( obj )
		{
			// Runs on every construction, so the static prefab is loaded before EntryEnemy tries
			// to clone it; the m_Loaded flag makes every call after the first do nothing.
			preload();

			// 敵ＩＤ
			m_EnemyId = 84;
			// 大きさ
			IllSize = 1;
		}

		// プリロード
		private static bool m_Loaded = false;

		// 死亡アニメーション名
		private string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
		// ダメージアニメーション名
		private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }

		/// <summary>
		/// limit of z-position
		/// </summary>
		private float POS_Z_LIMIT   { get { return m_Beh.POS_Z_LIMIT; } }

		/// <summary>
		/// プリロード
		/// </summary>
		public static void preload()
		{
			// Guards against loading twice; unload clears the flag so the next construction loads
			// again.
			if( m_Loaded == false ) {
				string PATH = "Assets/ABResources/Chase/";
				// 敵.本体
				m_EnemyOrg = cResources.Load( PATH + "Enemy/enemy084.prefab" ) as GameObject;
				// エフェクト
				m_HitEffect02Org = cResources.Load( PATH + "Effect/Enemy/Boss/Common000/Hit/" + "Eff_KnockHit_Demo_00.prefab" ) as GameObject;

				// The behaviour and the three bullet classes cache their own resources, so they
				// are loaded together with the body.
				mbChaseEnemy084.preload();
				cChaseBulletE0841.preload();
				cChaseBulletE0842.preload();
				cChaseBulletE0843.preload();

				m_Loaded = true;
			}
		}

		/// <summary>
		/// クリア
		/// </summary>
		public static void unload()
		{
			// Unity側のオブジェクトなので、アンロード出来ない。
			m_EnemyOrg = null;
			// Only the references are dropped; instances already in the scene keep working, but
			// EntryEnemy fails until preload runs again.
			m_HitEffect02Org = null;

			mbChaseEnemy084.unload();
			cChaseBulletE0841.unload();
			cChaseBulletE0842.unload();
			cChaseBulletE0843.unload();

			// Resetting the flag is what lets preload reload on the next construction.
			m_Loaded = false;
		}
		
		/// <summary>
		/// デストラクタ
		/// </summary>
		~cChaseEnemy084()
		{
		}

		/// <summary>
		/// 出現指示 マップより呼ばれてエネミーを出現させるときに呼ぶインターフェース。
		/// 　継承先の出現個別処理を呼び出して敵を出現させる。
		/// </summary>
		/// <param name="parent">親</param>
		/// <param name="kind">アイテムの種類（どの変数で動くかを決める）</param>
		/// <param name="posX">発生時Ｘがってくる</param>
		/// <param name="group">グループキャラかどうか 全滅で１０個アップとか。しゅーてぃんぐレーン限定</param>
		/// <param name="delay">setup.txtの登場遅延を1/10単位で。</param>
		/// <param name="target">target0-target6 7個分の配列</param>
		/// <returns>敵のＧＯ</returns>
		public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target )
		{
			//マップが無ければ失敗
			if ( m_MakeMap == null ) {
				// A null return tells the caller that no enemy was spawned.
				return null;
			}
			// Requires a floor at Z 10 before spawning.
			if ( !m_MakeMap.ExistFloor(10) ) {		//足場が無ければ失敗
				return null;
			}

			// 防御率を設定
			m_Defense = ( int )m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_084_DEFENSE);

			// 体力も特定方式にするかも
			m_IsGroup = group;		// グループキャラに

			// Provisional value; both supported kinds overwrite m_X with the scaled lane position
			// below.
			m_X = ( posX - 2 );		// X位置
			m_Z = 0.0f;

			// Cleared so that a failed instantiate cannot leave a reference to an earlier object.
			m_Object = null;

			// 識別変数登録
			m_Kind = kind;
			//行動登録
			m_Type = eAIType.AI_NONE;

			// 表示オブジェクト作成
			m_Object = UnityEngine.GameObject.Instantiate(m_EnemyOrg,m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as UnityEngine.GameObject;
			// The behaviour must exist somewhere under the prefab; every later step reads its
			// constants through m_Beh.
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy084>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;	// ゲームマップの参照を登録

			// 走るアニメーション開始
			m_State = eAIState.AI_STATE_RUN;

			switch(kind) {
				case cChaseItem.eItemKind.ENEMY_084_01:
					float px = ( posX - 20 ) * 0.1f;	// X位置
					// target[0] is a lane offset added to the player offset. For example posX 25
					// and target[0] 3 give px = 0.5 and py = offset + 1.0.
					float py = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;  // Z位置 ターゲットはレーン本数
					m_X = px;
					m_Z = py;

					m_Object.transform.parent = parent;
					// オブジェクト名
					m_Object.name = "enemy084_01";

					// 待機
					m_Beh.ATK01_WAIT1 = ( target[2] <= 0 ? 1 : target [2] ) * 0.01f;
					// 攻撃移動量
					m_Beh.ATK01_MOVE_SPD1 = ( target [3] <= 0 ? 1 : target [3] ) * 0.05f;
					// Any non-zero target[1] reverses the direction of the attack move.
					if( target[1] != 0 ) {
						m_Beh.ATK01_MOVE_SPD1 = m_Beh.ATK01_MOVE_SPD1 * -1;
					}
					// 攻撃z位置
					m_Beh.ATK01_ATTACK_Z = ( target [4] <= 0 ? 1 : target [4] ) * 0.1f;
					// 復帰移動量
					m_Beh.ATK01_MOVE_SPD2 = ( target[5] <= 0 ? 1 : target[5] ) * 0.2f;
					// 復帰位置
					m_Beh.ATK01_POS_LEN = ( target [6] <= 0 ? 1 : target [6] ) * 0.1f;
					// For this kind m_Type is left as AI_NONE, the value set above.
					break;
				case cChaseItem.eItemKind.ENEMY_084_02:
					px = ( posX - 20 ) * 0.1f;	// X位置
					py = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;  // Z位置 ターゲットはレーン本数
					m_X = px;
					m_Z = py;

					m_Object.transform.parent = parent;
					// オブジェクト名
					m_Object.name = "enemy084_02";

					// 待機
					m_Beh.ATK02_WAIT2 = ( target [2] <= 0 ? 1 : target [2] ) * 0.01f;	// 攻撃待機１
					// 攻撃移動量
					m_Beh.ATK02_MOVE_SPD2 = ( target [3] <= 0 ? 1 : target [3] ) * 1.0f;	// 攻撃移動量
					// 攻撃開始間隔
					m_Beh.ATK02_BULLET_WAIT = target [4] * 0.01f;
					// 飛び道具スピード
					m_Beh.ATK02_BULLET_SPD = ( target[5] <= 0 ? 1 : target[5] ) * 1.0f;
					// 飛び道具スケール
					m_Beh.ATK02_BULLET_SCALE = ( target[6] <= 0 ? 1 : target[6] ) * 0.1f;
					// 待機
					m_Beh.ATK02_WAIT3 = ( target [7] <= 0 ? 1 : target [7] ) * 0.01f;	// 攻撃待機１
					if( target[1] != 0 ) {
						m_Beh.ATK02_MOVE_SPD2 *= -1;
					}
					break;
				// Both cases fall through to the same exit.
				case cChaseItem.eItemKind.ENEMY_084_03:
				// These kinds return null, destroying the instantiated object again.
				case cChaseItem.eItemKind.ENEMY_084_04:
					//未対応
					UnityEngine.Object.Destroy( m_Object );
					// The clone is destroyed before returning null, so nothing is left in the
					// scene.
					return null;
				}

			// Unity's implicit bool is false for both null and destroyed objects.
			if( m_Object ) {
				UnityEngine.Transform[] ts = m_Object.GetComponentsInChildren<UnityEngine.Transform>();
				foreach(UnityEngine.Transform t in ts) {
					// Bones are found by name in the whole hierarchy; if no "Hip" exists,
					// m_Emitter keeps its earlier value.
					if(t.name == "Hip") {
						m_Emitter = t.gameObject;		// エミッター登録
					} else if(t.name == "Head") {
						// A fresh child under Head, raised by SIGNAL_POSY with unit scale and no
						// rotation, so it follows the head's animation.
						m_Signal = new UnityEngine.GameObject("signal");
						m_Signal.transform.parent = t;
						m_Signal.transform.localScale = Vector3.one;
						m_Signal.transform.localRotation = Quaternion.identity;
						m_Signal.transform.localPosition = new Vector3(0,m_Beh.SIGNAL_POSY,0);
					}
				}
				SetEntry(0,"Hip",new UnityEngine.Vector3(0,0.5f,0),0.6f,0.65f,false);

				// Sets the 2D rigidbody mass to 1.
				m_Rigidbody2D.mass = 1.0f;

				// 壁が近い事に反応する。
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit  = m_Beh.WALL_ATTACK_LIMIT;

				// Converts lane units to 2D world units; UpdateA reverses this by dividing by the
				// same two factors.
				m_Collision2D.transform.position = new UnityEngine.Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0 );
				m_Collision2D.layer = cMakeMap.LAYER_HIT2D_0;
				// Passing "dummy" as the root name keeps the body from being shown here.
				SetupAlphaShader( "dummy", m_Beh.BODY_ROOT );	// ルート名をずらして表示しない

				m_MakeMap.SetCollisionLayer( m_Object, -1, UnityEngine.RigidbodyInterpolation.Interpolate, UnityEngine.CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer( m_Object,  cMakeMap.LAYER_MDL_ENEMY );

				GetObjControl();     // スクリプト参照

				// 比較行動で移動    
				m_Beh.m_X = m_X;
				// Hands the starting position to the behaviour, which owns movement from now on;
				// UpdateEnemy reads it back every frame.
				m_Beh.m_Z = m_Z;
			}

			return m_Object;            // オブジェクト
		}

		/// <summary>
		/// 死亡指せる。
		/// </summary>
		/// <param name="deadType"></param>
		private void SetDead( cChaseEnemy.eCauseOfDeath deadType )
		{
			// Collision goes off first so that no further hits arrive while the death sequence
			// runs.
			SetCollision2D(false);		// あたり判定を解除する。
			RemoveCollision();			// あたり判定解除。ここで、

			m_CauseOfDeath = deadType;
			// このフレームで走行中なら思い出させる。
			if ( m_Running && m_ObjControl != null ) {
				// Stops the running sound only if a run was active this frame.
				if( m_ObjControl.audio != null ) {			// 音を止める
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}

			// ヒットサウンドを再生
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );

			// The state is set here as well, so SetDead is complete even when it is reached from
			// CheckDead alone.
			m_State = eAIState.AI_STATE_DEAD;
			// とりあえず死んだので、不透明にしておく。
			m_Alpha = 1.0f;
			avt = 0;  // 出現即ヒットすると、イベントを始めるため、死亡指定して少し後で判定。

			// Weapon kills get no knock-hit effect; fence and gimmick deaths spawn one at the
			// body's position.
			if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON) {
				//ヒットエフェクト
				UnityEngine.Object.Instantiate( m_HitEffect02Org, m_Object.transform.position,m_Object.transform.rotation );
			}

			m_Beh.FadeOutEffect();  // おわかれエフェクト開始


			// Fence deaths release no life stream; every other cause emits the stage's particle
			// count toward a limit read from battle params.
			if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE)
			{
				// ライフを吸い出す
				int particle = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_084_PARTICLE);

			
				float val = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z021001);

				EmitLifeStream( m_Object, 0, particle, val );
			}

			// Called last, after state, effects and life stream are settled.
			ExecDead();
		}

		private void SetAttackInfo( cChaseStageParam.eStageParamKind kind, float decval )
		{
			// Reuses an existing cChaseAttackInfo component and adds one only when none is
			// present.
			cChaseAttackInfo pInfo = m_Object.GetComponent< cChaseAttackInfo >();
			if( pInfo == null ) {
				pInfo = m_Object.AddComponent<cChaseAttackInfo>();
			}
			pInfo.m_Kind = kind;
			pInfo.m_SpeedDeceleration = decval;
		}

		/// <summary>
		/// ダメージ処理
		/// </summary>
		/// <param name="damageValue"></param>
		protected override void ExecDamage( long damageValue, int flag )
		{
			// A second hit after death is ignored completely and never reaches the base class.
			if( m_State == eAIState.AI_STATE_DEAD ) {
				// 死亡してるよ。
				return;
			}

			// Zero or negative damage causes no reaction here, but still reaches base.ExecDamage
			// below.
			if ( damageValue <= 0 ) {
				//ダメージと認めない
			} else if ( avt <= 0 ) {	// 一撃死ダメージ。
				avt = 0;
				// Flag 0 plays the hit sound; any other flag stays silent.
				if (flag == 0) { // ビームの時はキャンセル。）
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
				}
				m_State = eAIState.AI_STATE_DEAD;
				SetUniqueFadeIn(false);
				SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);
				m_Beh.SetAnimationParameter( STATE_DEATH, true );

				DestroyLockOn();
			} else {
				if (flag == 0) { // ビームの時はキャンセル。）
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
				}
				// A hit that does not kill only starts the behaviour's damage action; the state
				// stays as it was.
				m_Beh.Damage();		// 一撃死以外はダメージアクション
			}
			// Runs for every live hit, whichever branch was taken.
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
			// Only a running enemy can die on a fence or gimmick, so a falling or dead one passes
			// through.
			if ( m_State != eAIState.AI_STATE_RUN ) {		//通常の移動中出なければ当たらない
				return;
			}

			// The list belongs to the map and is shared, so removing an entry here changes it for
			// everyone else.
			System.Collections.ArrayList fenceHit = m_MakeMap.GetEnemyFenceHit();		// bossフェンスが生成され始めると当たられる
			for ( int i = 0; i < fenceHit.Count; i ++ ) {
				UnityEngine.GameObject go = fenceHit[i] as UnityEngine.GameObject;
				cChaseCollision col = go.GetComponentInChildren<cChaseCollision>();
				if ( col != null ) {
					// Only fence hits whose object belongs to this enemy count.
					if ( IsChild( go ) ) {	// 自分の子供かどうか

						setDeadByGimmick();

						// The entry is removed so the same hit is not handled again, and the loop
						// stops at once because the index is no longer valid after removal.
						fenceHit.RemoveAt(i);
						return;
					}
				}
			}

			// If no fence matched, a gimmick contact kills through the same path.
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
			// Uses the fence cause, so SetDead spawns the knock-hit effect and skips the life
			// stream.
			SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE);

			DestroyLockOn();
			avt = 0;  // 出現即ヒットすると、イベントを始めるため、死亡指定して少し後で判定。
		}

		/// <summary>
		/// Enemy084【きとき】の動き
		/// </summary>
		/// <param name="px">プレイヤー位置Ｘ</param>
		/// <param name="pz">プレイヤー位置Ｚ</param>
		private void UpdateA( float px, float pz )
		{
			// Runs every time, before any state handling.
			UpdateLockOn();

			float d = GetDeltaTime();

			// Losing the floor under m_Z starts a fall unless the enemy is already falling or
			// being killed; collision goes off so the fall cannot trigger hits.
			if( m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z) ) {
				SetCollision2D(false);
				m_Move2D.SetDirection(0, -1);
				m_State = eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}
			float sizeZ = m_MakeMap.GetLaneSize();
			float sizeX = m_MakeMap.GetCollision2DScaleY();

			// Reverses the scaling done in EntryEnemy to get lane units back from 2D world
			// coordinates.
			m_X = m_Collision2D.transform.position.x / sizeZ;		// レーン横幅に合わせると境目がおかしくなるかも
			m_Z = m_Collision2D.transform.position.y / sizeX;		// ここもおかしくなるかも
			// Clamps m_Z so it never goes below POS_Z_LIMIT.
			if ( m_Z < POS_Z_LIMIT ) {
				m_Z = POS_Z_LIMIT;
			}

			switch( m_State ) {
				case eAIState.AI_STATE_RUN:
					// Same check UpdateEnemy already ran this frame; if that call killed the
					// enemy, the state is no longer RUN and this case is not taken.
					CheckDead();		// 障害物にあたったか
					break;
				// Tears down the object, lock-on and collision, then parks the enemy in NONE so
				// nothing further runs.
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
					// m_Z was clamped to POS_Z_LIMIT above, so this test can pass only when that
					// limit is below -5; when it passes, the object is hidden now and destroyed by
					// the KILL case on a later update.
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

			// The base update runs first, then the death check, every frame before the appear wait
			// is handled.
			base.UpdateEnemy( px, pz );

			// 障害物に当たったら、体験をなくす処理
			CheckDead();

			// The appear wait counts down only while the race is running. For example, 0.5 with
			// frames of 0.2 goes 0.3, 0.1, then -0.1, which turns the renderer on and lets the
			// rest of this frame run.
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

			// Movement runs while racing and not frozen, or whenever avt is zero, even outside the
			// race.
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

			// Every fade effect under the object is restarted, running in reverse when val is
			// false.
			Eff_EnemyFade2[] fades = m_Object.GetComponentsInChildren< Eff_EnemyFade2 >();
			foreach( Eff_EnemyFade2 fade in fades ) {
				fade.m_DoStart = true;
				fade.reverse = val == false;
			}
		}
		#endregion
	}
}
