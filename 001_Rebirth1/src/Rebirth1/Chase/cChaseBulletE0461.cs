/*
 * Fires a fireball at the player, moves it each frame along a direction fixed at launch, and tests
 * for hits against the player's current position. On reaching a side wall or touching the player,
 * hitFireForPlayerOrWall spawns a cChaseBulletE0463 and hands it to m_MakeMap. It also plays a
 * sound through the parent enemy's mbChaseEnemy046. The fireball itself is destroyed when it
 * passes below Z_LIMIT or its lifetime ends. The damaging attack info sits on a separate bomb
 * object parented under the fireball's "control" child.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0461 : cChaseEnemy 
	{
		public float SPEED_DECELERATION = 10;
		public float HORMING_RATE = 0.5f;
		
		/// <summary>
		/// These convert between world units and the scaled space used for aiming and hit distance;
		/// EntryDirect sets them.
		/// </summary>
		private float BULLET_SCALE_X = 1;
		private float BULLET_SCALE_Z = 1;
		
		/// <summary>
		/// This is a yaw in degrees that rotates the aim direction. It must be set before the first
		/// UpdateEnemy call, when the aim is computed.
		/// </summary>
		public float BULLET_ANGLE;
		public float m_Speed = 1.0f;
		/// <summary>
		/// This is the hit radius in scaled space; EntryDirect sets it to half the scale.
		/// </summary>
		private float m_Radius = 0.5f;

		private const float LIFE_SPAN = 4;
		/// <summary>
		/// An X outside ±2.7 counts as reaching a wall. A Z below 10 means the fireball passed the
		/// player without touching.
		/// </summary>
		private const float WALL_LIMIT = 2.7f;
		private const float Z_LIMIT = 10f;

		private static GameObject m_Eff_Org;
		private static GameObject m_Bomb_Org;
		private static bool m_Loaded = false;

		public bool m_Wait = false;

		public float m_AddX;
		public float m_AddY;
		public float m_AddZ;

		/// <summary>
		/// This is optional and only used to play hit sounds; null skips them.
		/// </summary>
		public GameObject m_ParentObj;

		private float m_TargetX;
		private float m_TargetY;
		private float m_TargetZ;

		/// <summary>
		/// Once set, this flag stays true, so later frames keep treating the player as hit.
		/// </summary>
		private bool m_hittedFire = false;

		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_002/";

		public cChaseBulletE0461( GameObject obj )
		:base( obj )
		{
			preload();
		}

		public static void preload()
		{
			if( !m_Loaded ){
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_ne011_002_Fire_00.prefab", typeof(GameObject)) as GameObject;
				m_Bomb_Org = cResources.Load(EFFPATH + "Eff_ne011_002_Bomb.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0461()
		{
		}
		
		/// <summary>
		/// The bomb is found with FindDeep under the "control" child and carries the attack info,
		/// so damage belongs to the bomb rather than the fireball root.
		/// </summary>
		public GameObject EntryDirect( Transform parent , float x , float y , float z , float speed , float scale ){
			
			//## この発射体の作成 ##//
			m_Object = Object.Instantiate( m_Eff_Org , m_Eff_Org.transform.position , m_Eff_Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			GameObject bomb = Object.Instantiate( m_Bomb_Org , m_Bomb_Org.transform.position , m_Bomb_Org.transform.rotation ) as GameObject;
			bomb.transform.parent = m_Object.FindDeep( "control" , false ).transform;

			cChaseAttackInfo AttackInfo = bomb.AddComponent<cChaseAttackInfo>();
			AttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_046_ATTACK3;
			AttackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

			//## 配置位置をセットする ##//
			m_X = x;
			m_Y = y;
			m_Z = z;
			m_Speed = speed;

			GetObjControl();
			// For example, a scale of 2 gives a hit radius of 1 and doubles the size of the
			// control object.
			m_Radius = scale * 0.5f;
			m_ObjControl.transform.localScale = Vector3.one * scale;

			//## 発射体の状態をセット##//
			m_State = eAIState.AI_STATE_APPEAR;

			BULLET_SCALE_X = m_MakeMap.GetLaneSize();
			// With BULLET_SCALE_Z at 0.3, a Z gap of 10 counts as 3 in aiming and hit space.
			BULLET_SCALE_Z = 0.3f;					//## 移動スピードがXの値と釣り合っていないので補正 ##//

			return( m_Object );
		}

		public override void UpdateEnemy (float px , float pz)
		{
			float dt = Time.deltaTime;

			switch( m_State ){
				case eAIState.AI_STATE_APPEAR:
					this.avs = LIFE_SPAN; //寿命

					m_State = eAIState.AI_STATE_ACCEL1;

					m_TargetX = m_MakeMap.GetPlayerX();
					m_TargetY = m_MakeMap.GetPlayerY();
					m_TargetZ = m_MakeMap.GetPlayerZ();

					// The scaled offset to the player is normalized and turned by BULLET_ANGLE
					// about Y. For example, with a player 20 units behind and straight ahead, the
					// offset becomes (0,0,-6), which normalizes to (0,0,-1) at angle 0.
					Vector3 distance = new Vector3( ( m_TargetX - m_X ) * BULLET_SCALE_X , m_TargetY - m_Y , ( m_TargetZ - m_Z ) * BULLET_SCALE_Z );
					distance.Normalize();
					distance = Quaternion.Euler( 0 , BULLET_ANGLE , 0 ) * distance;
					m_AddX = distance.x;
					m_AddY = distance.y;
					m_AddZ = distance.z;

					break;
				case eAIState.AI_STATE_ACCEL1:
					// Dividing by the scales maps the direction back to world units. With m_AddZ
					// of -1, BULLET_SCALE_Z of 0.3 and m_Speed of 1, Z falls by about 3.33 per
					// second, or about 0.056 per frame at 60 fps.
					m_X += ( m_AddX / BULLET_SCALE_X ) * dt * m_Speed;
					m_Y += m_AddY * dt * m_Speed;
					m_Z += ( m_AddZ / BULLET_SCALE_Z )  * dt * m_Speed;

					if( this.avs > 0 ){
						this.avs -= dt;
					}

					// The target is re-read every frame only for hit testing; the flight direction
					// set at launch does not change.
					m_TargetX = m_MakeMap.GetPlayerX();
					m_TargetY = m_MakeMap.GetPlayerY();
					m_TargetZ = m_MakeMap.GetPlayerZ();

					Vector3 distance2 = new Vector3( ( m_TargetX - m_X ) * BULLET_SCALE_X , m_TargetY - m_Y , ( m_TargetZ - m_Z ) * BULLET_SCALE_Z );
					float length = distance2.magnitude;

					bool playesHitted = false;
					// While m_PlayerInvincible is set, closeness to the player never counts as a
					// hit.
					if( length < m_Radius && !m_MakeMap.m_PlayerInvincible ){
						playesHitted = true;
					}
					playesHitted |= m_hittedFire;

					if( m_Z < Z_LIMIT ){
						//## プレイヤーと触れずに通り過ぎたら消滅 ##//
						destroyObject();
					}else{
						if( m_X > WALL_LIMIT || m_X < -WALL_LIMIT ||	//## 壁を超えるか -##//
								playesHitted ){							//## プレイヤーと接触-##//

							// Spawning is only tried while lifetime remains. If
							// hitFireForPlayerOrWall returns false, the fireball survives the
							// frame, and with the hit flag latched it retries on each later frame.
							if( this.avs > 0 && hitFireForPlayerOrWall( playesHitted ) ){
								destroyObject();
							}
						}
						// Lifetime expiry destroys the fireball without spawning anything.
						if( this.avs <= 0 ){
							destroyObject();
						}
						m_hittedFire |= playesHitted;		//## プレイヤーに衝突 ##//
					}

					break;
			}
		}

		/// <summary>
		/// Returns true when the caller should destroy the fireball. It spawns a fire at this
		/// bullet's Y and Z and registers it with m_MakeMap. It returns false without spawning only
		/// on a player hit while DamageCameraCount is zero or less.
		/// </summary>
		private bool hitFireForPlayerOrWall( bool hit ) {
			//## ダメージカメラが残っているのにプレイヤーに当たった場合は火の粉を出さない ##//
			if( m_MakeMap.DamageCameraCount <= 0.0f && hit ) {
				return false;
			}

			//## この発射体の作成フェーズ ##//
			cChaseBulletE0463 work = new cChaseBulletE0463( m_MakeMap.gameObject );
			if( work == null ){
				return true;
			}

			float targetX = m_X;
			//## もし火が爆発した時にプレイヤーに当たったら当たり判定はとりあえずプレイヤーにしておく ##//
			if( hit && m_AddX > 0 && targetX > m_MakeMap.GetPlayerX() ) {
				targetX = m_MakeMap.GetPlayerX();
			}
			if( hit && m_AddX <= 0 && targetX < m_MakeMap.GetPlayerX() ) {
				targetX = m_MakeMap.GetPlayerX();
			}

			// The new fire is parented to m_MakeMap's transform, not to this fireball, so it
			// outlives the fireball's destruction.
			GameObject obj = work.EntryDirect( m_MakeMap.gameObject.transform , targetX , m_Y , m_Z );
			// When spawning fails, true is still returned so that the fireball is removed anyway.
			if( obj == null ){
				work = null;
				return true;
			}

			m_MakeMap.AddBullets( work );

			if( m_ParentObj != null ) {
				mbChaseEnemy046 mb046 = m_ParentObj.GetComponent<mbChaseEnemy046>();
				if( mb046 != null ) {
					// A player hit plays the full sound, while a wall hit uses the quieter variant
					// of the same clip.
					if( hit ) {
						mb046.PlayAudio( mb046.SE_FIRE_HIT , obj );
					} else {
						mb046.PlayAudioSmall( mb046.SE_FIRE_HIT , obj );
					}
				}
			}


 			return true;
		}

		/// <summary>
		/// This clears both references and sets NONE, which ends further ACCEL1 processing for this
		/// bullet.
		/// </summary>
		private void destroyObject() {
			Object.Destroy( m_Object );
			m_Object = null;
			m_ObjControl = null;
			m_State = eAIState.AI_STATE_NONE;
		}
	}
}
