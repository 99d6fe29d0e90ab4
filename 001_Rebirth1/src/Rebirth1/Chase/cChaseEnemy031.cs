/*
 * Builds and runs one chase-stage enemy. Static prefab and effect templates are loaded once by
 * preload, which the constructor calls, and cleared by unload. EntryEnemy instantiates the prefab,
 * links it to its mbChaseEnemy031 behaviour and reads the per-kind tuning, including an ice pillar
 * speed, from target. Each frame UpdateEnemy checks for death, counts down the appear wait, runs
 * UpdateA (lock-on, floor check, falling and removal), and then takes its coordinates from the
 * behaviour. Damage that finds avt at zero or below, or a fence hit or gimmick caught by
 * CheckDead, leads to SetDead, which spawns effects and calls ExecDead.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
	public class cChaseEnemy031 : cChaseEnemy
	{
		/// <summary>
		/// エフェクトのパス
		/// </summary>
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_005/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		/// <summary>
		/// Behaviour component under the instantiated prefab. It is assigned in EntryEnemy, which
		/// must run before the forwarding properties or most methods are used.
		/// </summary>
		mbChaseEnemy031 m_Beh;
		
		/// <summary>
		/// Static templates shared by all instances; preload fills them and unload nulls them.
		/// </summary>
		static GameObject	m_EnemyOrg;
		static GameObject	m_HitEffect02Org;
		static GameObject	m_OutEffect00Org;

		public GameObject	m_ScaleObj;
		Animator	m_Anim = null;
		float		m_Drop;

		GameObject		m_HipsObj;
		string 			BODY_ROOT = "mdl_all"; //七色敵足元ぼかしが、足元の上におかしな影としてでるため
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public cChaseEnemy031( GameObject obj) : base(obj)
		{
			// Ensures m_EnemyOrg exists before EntryEnemy instantiates it; later calls do nothing
			// while m_Loaded is true.
			preload();
	
			m_Anim = null;
			m_EnemyId = 31;
			QuakeCancel = true;
			IllSize = 1;
		}
		
		/// <summary>
		/// Guards preload so templates, behaviour and the four bullet preloads run once until
		/// unload resets it.
		/// </summary>
		static bool	m_Loaded = false;

		/// <summary>
		/// These forward to m_Beh and throw a NullReferenceException if read before EntryEnemy has
		/// assigned it.
		/// </summary>
		private string	STATE_DEATH{ get{ return m_Beh.STATE_DEATH; } }
		private string	STATE_DAMAGE{ get{ return m_Beh.STATE_DAMAGE; } }
		private float POS_Z_LIMIT{ get{ return m_Beh.POS_Z_LIMIT; } }

		/// <summary>
		/// 初期化
		/// </summary>
		public static void preload()
		{
			if( m_Loaded == false){
				string p = "Assets/ABResources/Chase/";
				m_EnemyOrg = cResources.Load( p + "Enemy/enemy031.prefab") as GameObject;

				//当たった時の特殊エフェクト
				m_HitEffect02Org = cResources.Load( "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;

				//死んだ時に消えるエフェクト
				m_OutEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;


				mbChaseEnemy031.preload();

				cChaseBulletE0311.preload();
				cChaseBulletE0312.preload();
				cChaseBulletE0313.preload();
				cChaseBulletE0314.preload();

				m_Loaded = true;
			}
		}
		/// <summary>
		/// リソース解放
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;

			mbChaseEnemy031.unload();
			
			cChaseBulletE0311.unload();
			cChaseBulletE0312.unload();
			cChaseBulletE0313.unload();
			cChaseBulletE0314.unload();


			// With the flag cleared, the next preload call reloads everything.
			m_Loaded = false;
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~cChaseEnemy031()
		{
		}
		/// <summary>
		/// 敵データの作成
		/// </summary>
		/// <param name="parent">親</param>
		/// <param name="kind">弾の種類</param>
		/// <param name="posX">レーン位置</param>
		/// <param name="group">グループであるか</param>
		/// <param name="delay">でる時間</param>
		/// <returns>ゲームオブジェクト</returns>
		public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			// No map, or ExistFloor(10) being false, returns null before anything is created.
			if( m_MakeMap == null ) return null;
			
			if( m_MakeMap.ExistFloor(10) == false) return null;
		
			m_Defense = (int)(m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_031_DEFENSE));
			float player_x = m_MakeMap.GetPlayerX();
			m_IsGroup = group;
			
			// Default lane position; the ENEMY_031_01 branch replaces it.
			m_X = posX-2;
			m_Z = 0;
			m_Object = null;
			m_Kind = kind;
				
			m_Object = GameObject.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy031>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;
			switch(kind){
			case cChaseItem.eItemKind.ENEMY_031_01:
				// Example with posX 25 and target {3, 0, 50, 2, 10, 4}: m_X = 0.5, m_Z = player
				// offset + 1.0, ATK01_WAIT1 = 0.01 (a zero or negative wait becomes 1),
				// ATK01_WAIT2 = 0.5, ATK01_BOMB_SCALE = 0.7, ATK01_MOVE_SPD = 1.0,
				// ATK01_ICE_PILLAR_SPEED = 0.4. target needs at least six entries.
				m_X = (posX-20)*0.1f;
                m_Z = m_MakeMap.GetPlayerOffset() + (target[0] * 0.1f)/ 0.3f;
				m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				m_Beh.ATK01_WAIT1 = (target[1] > 0 ? target[1] : 1) * 0.01f;
				m_Beh.ATK01_WAIT2 = (target[2] > 0 ? target[2] : 1) * 0.01f;
				m_Beh.ATK01_BOMB_SCALE = target[3] * 0.35f;
				m_Beh.ATK01_MOVE_SPD = target[4] * 0.1f;
					m_Beh.ATK01_ICE_PILLAR_SPEED = target[5] * 0.1f;
					
					
				m_Object.transform.parent = parent;
				m_Object.name = "enemy031_01";
				// Only this kind sets the parent, name, layers and RUN state and calls
				// GetObjControl.
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;

				m_MakeMap.SetCollisionLayer( m_Object,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer(m_Object,16);

				GetObjControl();

				break;
			// ENEMY_031_02 and ENEMY_031_03, and any kind outside the switch, keep the instance
			// and go on to the common setup without the tuning, parent, layers or GetObjControl
			// done above.
			case cChaseItem.eItemKind.ENEMY_031_02:
				break;
			case cChaseItem.eItemKind.ENEMY_031_03:
				break;
			case cChaseItem.eItemKind.ENEMY_031_04:
				// This kind returns null, and the instance made above is destroyed.
				GameObject.Destroy( m_Object);
				m_Object = null;
				return null;
			}

			// Common setup for whatever instance survived the switch.
			if( m_Object){
	
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				
				SetEntry( delay, "Hips", 0.6f, 1.0f);
				
				m_Rigidbody2D.mass = 1.0f;
				
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				
				// Applies only to a non-group enemy in the APPEAR state, which goes to the side
				// opposite the player: -2 when player_x is positive, 2 otherwise. ENEMY_031_01
				// sets RUN and so skips this.
				if( m_State == cChaseEnemy.eAIState.AI_STATE_APPEAR && group == false){
					if( player_x > 0){
						m_X = -2;	
					}else{
						m_X = 2;
					}
					m_side = m_X;	
				}
				// The step points toward the centre: -0.5 for positive m_X, 0.5 for zero or
				// negative.
				m_Xadd = (m_X > 0)? -0.5f : 0.5f;
				
				// Converts lane units to world units; for example, m_X 0.5 with a lane size of 2
				// gives x = 1.0. UpdateA divides by the same lane size and Y scale to read the
				// position back.
				m_Collision2D.transform.position = new Vector3( m_X *m_MakeMap.GetLaneSize(), m_Z*m_MakeMap.GetCollision2DScaleY(), 0);
				m_Collision2D.layer = 18;

				SetupAlphaShader( "dummy", BODY_ROOT);
				
				// A direct child named scale on the control object is required before Hips is
				// searched across all descendants and given an mbChasePostST, so m_HipsObj stays
				// null without it.
				Transform transform = m_ObjControl.transform;
				for( int i = 0; i < transform.childCount; ++i){
					
					Transform child;
						
						child = transform.GetChild( i);
					
					if( child == null){ continue;}
					if( child.name == "scale"){	//SCALEは背中乗っているので色は付かない
						m_ScaleObj = child.gameObject;
						break;
					}
				}
				if( m_ScaleObj){	//色付き
					Transform[] children = m_Object.GetComponentsInChildren<Transform>();
					foreach( Transform child in children){
						if( child.name == "Hips"){
							m_HipsObj = child.gameObject;
							break;
						}
					}
					if( m_HipsObj != null){ m_HipsObj.AddComponent<mbChasePostST>();}
				}
				
				// The shadow is taken from the root's direct children only, and the first match
				// wins.
				for( int i = 0; i < m_Object.transform.childCount; ++i){
					
					Transform child;
						
						child = m_Object.transform.GetChild(i);
					
					if( child == null){ continue;}
					if( child.name == "shadow"){
						m_ShadowObj = child.gameObject;
						break;
					}
				}
				
			}
			return m_Object;
		}
		
		//快眠用まともに使えるエフェクト意外を停止
		void EffectStop( GameObject effect)
		{
			// Sets m_EffStop on every Eff_EnemyEffFade under effect; null is ignored.
			if( effect == null){
				return;
			}
			Eff_EnemyEffFade[] effs = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach( Eff_EnemyEffFade ch in effs ){
				ch.m_EffStop = true;
			}
		}
		
		
		void SetDead( cChaseEnemy.eCauseOfDeath deadType )
		{
			// Collision goes off first so no further hits land. The running sound is stopped only
			// if m_Running was set.
			SetCollision2D( false);
			RemoveCollision();
			m_CauseOfDeath = deadType;
			if( m_Running && m_ObjControl != null ){
				if (m_ObjControl.audio != null) {
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT);
			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			m_Alpha = 1;
			
			GameObject go = null;
			
			// The knock-hit effect is added for every cause except a weapon hit, while the
			// fade-out effect is added for every cause; both follow m_Object as children.
			if( deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON ){
				go = GameObject.Instantiate( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				go.transform.parent = m_Object.transform;
			}
			go = GameObject.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
			go.transform.parent = m_Object.transform;
			
			// Fence deaths emit no life-stream particles. Other causes emit the ENEMY_031_PARTICLE
			// count with this enemy's limit.
			if( deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE ){
				int num = (int)(m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_031_PARTICLE));
				float limit = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z005005);
				EmitLifeStream( m_Object, 0, num, limit);
			}


			ExecDead();
		}
		
		protected override void ExecDamage( long damageValue, int flag)
		{
			// Once dead, further damage is ignored and base.ExecDamage is skipped.
			if( m_State == cChaseEnemy.eAIState.AI_STATE_DEAD) {
				return;
			}
			// Zero or negative damage does nothing here but still reaches base.ExecDamage. avt is
			// read before base.ExecDamage runs for this hit: at zero or below the enemy dies,
			// otherwise the damage animation flag is set.
			if( damageValue <= 0) {

			}else if( avt <= 0){
				avt = 0;
				if( flag == 0){
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT);

				}
				m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;

				SetFadeIn( false);
				SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON );
				m_Anim.SetBool( STATE_DEATH, true);

				DestroyLockOn();
				
			}else{
				if( flag == 0){
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT);
				}
				m_Anim.SetBool( STATE_DAMAGE, true);
			}
		
			base.ExecDamage( damageValue, flag);
		}
		
		
		/// <summary>
		/// Acts only on a live object in the RUN state. The first fence-hit entry that has a
		/// cChaseCollision and passes IsChild kills this enemy and is removed from the shared list.
		/// If none matches, checkThroughGimmicks decides.
		/// </summary>
		void CheckDead()
		{
			if( m_MakeMap == null ){
				return;
			}
			if( m_Object == null || m_State != cChaseEnemy.eAIState.AI_STATE_RUN ){
				return;
			}
				
				ArrayList	array = m_MakeMap.GetEnemyFenceHit();
				for( int i = 0; i < array.Count; ++i){
					GameObject go = array[i] as GameObject;
					cChaseCollision cs = go.GetComponentInChildren<cChaseCollision>();
					if( cs != null ){
						
						if( IsChild( go ) ){
							setDeadByGimmick();
							array.RemoveAt(i);
							return;
						}
					}
				}
				if( checkThroughGimmicks() ){
					setDeadByGimmick();
				}
		}
		
		
		/// <summary>
		/// Fence or gimmick death: SetDead with HIT_TO_FENCE, lock-on removed, avt set to 0.
		/// </summary>
		void setDeadByGimmick()
		{
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT);
			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE );
			DestroyLockOn();
			avt = 0;
		}
		
		/// <summary>
		/// Any state except FALL and KILL switches to FALL when there is no floor at m_Z, with
		/// collision off and a drop rate of 0.25.
		/// </summary>
		void UpdateA( float px, float pz)
		{
			UpdateLockOn();
			
			float deltaTime = GetDeltaTime();

			if(m_State != cChaseEnemy.eAIState.AI_STATE_FALL
			&& m_State != cChaseEnemy.eAIState.AI_STATE_KILL
			&& m_MakeMap.ExistFloor(m_Z) == false ){
				SetCollision2D( false);
				Move2D.SetDirection( 0,-1);
				m_State = cChaseEnemy.eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}
	
			float size = m_MakeMap.GetLaneSize();
			float sizeY = m_MakeMap.GetCollision2DScaleY();
			// Reads lane units back from world position; for example, x 3.0 with a lane size of
			// 1.5 gives m_X 2. m_Z is then clamped up to POS_Z_LIMIT.
			m_X = m_Collision2D.transform.position.x / size;
			m_Z = m_Collision2D.transform.position.y / sizeY;
			
			
		    if (m_Z < POS_Z_LIMIT) {
		        m_Z = POS_Z_LIMIT;
		    }

			
			switch( m_State){
			case cChaseEnemy.eAIState.AI_STATE_NONE:
				break;
			case cChaseEnemy.eAIState.AI_STATE_RUN:
		
				CheckDead();
				break;
			// Runs on the call after FALL hides the object: it destroys the object, clears
			// m_Object and m_ObjControl, destroys the collision and leaves the state at NONE.
			case cChaseEnemy.eAIState.AI_STATE_KILL:

				SeSuccession();

				DestroyLockOn();
				m_Object.SetActive(false);
				GameObject.Destroy( m_Object);
					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();
				m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				break;
			case cChaseEnemy.eAIState.AI_STATE_FALL:
				// m_Y falls by 0.25 per second of delta time. The -5 test uses m_Z after the clamp
				// above.
				m_Y -= m_Drop * deltaTime;
				
				Move2D.SetDirection( 0,-1);
				Move2D.SetSpeed(3);
				
				if( m_Z < -5){
					m_Object.SetActive(false);
					m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
				}
				
				break;
			}
		}
		/// <summary>
		/// 敵データの更新
		/// </summary>
		public override void UpdateEnemy( float px, float pz)
		{
			if( m_MakeMap == null ){
				return;
			}
			base.UpdateEnemy( px, pz);

			// Death is checked before the appear wait, so it applies even while the enemy is
			// hidden.
			CheckDead();
			
			// The wait counts down only during the race. Passing below zero clears it and shows
			// the renderer; otherwise the frame ends here.
			if( m_AppearWait > 0){
				if( m_MakeMap.IsRaceStatRace()){
					m_AppearWait -= Time.deltaTime;
				}
				if( m_AppearWait < 0){
					m_AppearWait = 0;
					SetRenderer(true);
				}else{
					return;
				}
			}
		
			// AI runs when the race is on and the enemy is not frozen, or whenever avt is 0
			// regardless of either.
			if( (m_MakeMap.IsRaceStatRace() && (Freezed == false)) || (avt == 0)){

				switch( m_Type){

				case cChaseEnemy.eAIType.AI_NONE:
					break;
				case cChaseEnemy.eAIType.AI_PATTERN1:
				case cChaseEnemy.eAIType.AI_PATTERN2:
				case cChaseEnemy.eAIType.AI_PATTERN3:
				case cChaseEnemy.eAIType.AI_PATTERN4:
					UpdateA( px, pz);
					break;
				}
			}
			// The behaviour's coordinates overwrite those UpdateA computed, so callers see the
			// behaviour's position after this call.
			m_X = m_Beh.m_X;	//更新しないとだめ。。。
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		
		}
	
		public void SetUniqueFadeIn( bool val)
		{
			SetFadeIn( val);
		}
		public float GetPosY()
		{
			// Height of Hips above the root. It needs m_HipsObj, which exists only when the scale
			// child was found, as does GetHipsPostST.
			return m_HipsObj.transform.position.y - m_Object.transform.position.y;
		}
		
		public Transform GetControlTransform()
		{
			return m_ObjControl.transform;
		}
		public GameObject GetHipsObject()
		{
			return m_HipsObj;
		}
		public mbChasePostST GetHipsPostST()
		{
			return m_HipsObj.GetComponent<mbChasePostST>();
		}


	}
}
