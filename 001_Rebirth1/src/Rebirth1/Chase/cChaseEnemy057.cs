/*
 * Spawns and runs a second chase-stage enemy with two spawn kinds and four bullet types. Static
 * resources are loaded on first construction and shared by every instance until unload. EntryEnemy
 * instantiates the prefab and writes the per-kind attack timings into the mbChaseEnemy057
 * behaviour. UpdateEnemy calls UpdateA each frame for falling and clean-up, then takes the
 * behaviour's coordinates as the enemy's own. Weapon hits, fence hits and gimmicks all pass
 * through SetDead, which removes collision, spawns fade effects and finishes with ExecDead.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseEnemy057 : cChaseEnemy
	{
		//--- File path ---
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_002/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
		
		//------------------
		private mbChaseEnemy057 m_Beh;			//	振る舞い
		//------------------
		private static GameObject m_EnemyOrg				= null;			//	敵
		private static GameObject m_HitEffect02Org = null;					//	当たったときのエフェクト
		private static GameObject m_OutEffect00Org = null;					//	消えたときのエフェクト
		public GameObject m_ScaleObj       = null;
		//-----------------------------------
		private GameObject	m_HipsObj;
		private Animator	m_Anim;
		//-----------------------------------
		private float m_Drop = 0.0f;
		//-----------------------------------
		private string BODY_ROOT = "mdl_all";
		//-----------------------------------
		//	コンストラクタ
		public cChaseEnemy057(GameObject obj) : base(obj)
		{
			// preload is a no-op after the first instance, unless unload has run since.
			preload();
			m_Anim = null;
			m_EnemyId = 57;

			QuakeCancel = true;
			IllSize = 1;
		}
		//------------------
		static bool m_Loaded = false;
		//-----------------------------------
		//	アニメーション用ステート
		string  STATE_DEATH		{get{return m_Beh.STATE_DEATH;}}		//	死亡
		string  STATE_DAMAGE	{get{return m_Beh.STATE_DAMAGE;}}		//	ダメージ 
		//	アニメーション用マクロ
		float	POS_Z_LIMIT		{get{return m_Beh.POS_Z_LIMIT;}}
		//-----------------------------------
		//	リソースの確保
		#region 静的メソッド
		public static void preload(){
			// The first call loads the enemy prefab, both effects, the behaviour resources and all
			// four bullet classes. unload reverses the whole set and clears the flag.
			if (m_Loaded == false) {
				string efPath = "Assets/ABResources/Chase/";
				m_EnemyOrg					= cResources.Load(efPath + "Enemy/enemy057.prefab") as GameObject;
				m_HitEffect02Org			= cResources.Load(COMPATH + "Hit/Eff_KnockHit_Demo_00.prefab")	as GameObject;
				m_OutEffect00Org			= cResources.Load(COMPATH + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") 	as GameObject;
				
				mbChaseEnemy057.preload();							//	振る舞い
				
				cChaseBulletE0571.preload();
				cChaseBulletE0572.preload();
				cChaseBulletE0573.preload();
				cChaseBulletE0574.preload();
				m_Loaded = true;
			}		
		}
		//-----------------------------------
		//	リソースの破棄
		public static void unload(){		
			m_EnemyOrg					= null;
			m_HitEffect02Org			= null;
			m_OutEffect00Org			= null;
			mbChaseEnemy057.unload();							//	振る舞い
			cChaseBulletE0571.unload();
			cChaseBulletE0572.unload();
			cChaseBulletE0573.unload();
			cChaseBulletE0574.unload();
			m_Loaded = false;
		}
		#endregion
		//-----------------------------------
		//	デストラクタ
		 ~cChaseEnemy057()
		{
		}
		//-----------------------------------
		//	生成
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			// Spawning is refused with null when there is no map or no floor at 10.0f; no object
			// is created in either case.
			if(m_MakeMap == null){
				return null;
			}
			//	地面がない(ラップの追い抜き時）
			if(m_MakeMap.ExistFloor(10.0f) == false){
				return null;
			}
			m_MateriaHitOffsetY	= 1.0f;
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_057_DEFENSE);
			m_IsGroup = group;
			// Defaults that only a kind without a case keeps; both spawn kinds overwrite them.
			m_X = posX - 2.0f;
			m_Z = 0.0f;
			
			m_Object	= null;
			m_Kind = kind;
			// The clone appears at the prefab's own transform; its real placement comes later
			// through m_Collision2D.
			m_Object	=	GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;		//	オブジェクトの作成
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy057>();
			m_Beh.m_Enemy   = this;
			m_Beh.m_MakeMap = m_MakeMap;
			switch(kind){
			case cChaseItem.eItemKind.ENEMY_057_01:
				// posX 30 gives m_X = (30 - 20) * 0.1 = 1.0, and target[0] 6 gives m_Z = offset +
				// 6 * 0.1 / 0.3 = offset + 2.0.
				m_X = ((float)(posX - 20.0f)) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				// This kind reads target[1] to target[3]: waits in hundredths and attack speed in
				// tenths.
				m_Beh.ATK01_WAIT1	 	= (float)target[1] * 0.01f;
				m_Beh.ATK01_ATK_SPEED	= (float)target[2] * 0.1f;
				m_Beh.ATK01_WAIT2		= (float)target[3] * 0.01f;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy057_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;
			case cChaseItem.eItemKind.ENEMY_057_02:		
				m_X = ((float)(posX - 20.0f)) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				// This kind reads six entries. Waits are in hundredths (120 gives 1.2), and
				// target[3] is the range in tenths, so 25 gives 2.5. Both kinds use the
				// AI_PATTERN1 type.
				m_Beh.ATK02_WAIT1	 = (float)target[1] * 0.01f;
				m_Beh.ATK02_WAIT2	 = (float)target[2] * 0.01f;
				m_Beh.ATK02_ATK_RANGE= (float)target[3] * 0.1f;
				m_Beh.ATK02_WAIT4	 = (float)target[4] * 0.01f;
				m_Beh.ATK02_WAIT5	 = (float)target[5] * 0.01f;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy057_02";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;
			// These kinds return null after the prefab is already instantiated, destroying that
			// object again.
			case cChaseItem.eItemKind.ENEMY_057_03:		GameObject.Destroy(m_Object);	return null;
			case cChaseItem.eItemKind.ENEMY_057_04:		GameObject.Destroy(m_Object);	return null;
			}
			
			// The listed kinds that are not spawned have already returned, so the remaining setup
			// runs for ENEMY_057_01, ENEMY_057_02 and any kind without a case.
			if(m_Object != null){
				m_Anim = m_Object.GetComponentInChildren<Animator>();

				// SetEntry runs before m_Rigidbody2D and m_Collision2D are used just below.
				SetEntry(delay, "Hips");
				m_Rigidbody2D.mass = 1.0f;
				m_WallAttackRadius	=	m_Beh.WALL_ATTACK_RADIUS;					//	壁アタック判定時の半径
				m_WallAttackLimit	=	m_Beh.WALL_ATTACK_LIMIT;					//	壁アタック判定開始する閾値
				// The sign is opposite to m_X: m_X 1.0 gives -0.5, and m_X 0 or below gives +0.5.
				m_Xadd = (m_X > 0)? -0.5f : 0.5f;
				// Lane units times the lane size and the Y scale give the collision position;
				// UpdateA divides by the same values.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
				m_Collision2D.layer = 18;
				SetupAlphaShader("dummy", BODY_ROOT);
				m_MakeMap.SetCollisionLayer(m_Object, -1);
				m_MakeMap.SetModelLayer(m_Object, 16);
				//--------
				GetObjControl();
				// The first direct child named "shadow" becomes m_ShadowObj; deeper descendants
				// are not searched.
				for(int i = 0; i < m_Object.transform.childCount; i++){
					Transform tr = m_Object.transform.GetChild(i);
					if(tr == null){
						continue;
					}
					if(tr.name == "shadow"){
						m_ShadowObj = tr.gameObject;
						break;
					}
				}
				//------------------
				//	アニメーション用
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
			}
			return m_Object;
		}
		//	死亡
		void	SetDead(eCauseOfDeath deadType)
		{
			SetCollision2D(false);
			RemoveCollision();
			m_CauseOfDeath = deadType;
			// The running sound stops only if the enemy was still running and has a control
			// object.
			if(m_Running == true && m_ObjControl != null){
				if(m_ObjControl.audio != null){
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;

			m_Alpha = 1.0f;
			avt		= 0;
			GameObject detect = null;
			// Only deaths not caused by a weapon get the knock-hit effect. Both effects are
			// parented to m_Object, so they follow it and go with it.
			if(deadType != eCauseOfDeath.HIT_TO_WEAPON){
				detect = GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position ,m_Object.transform.rotation) as GameObject;
				detect.transform.parent = m_Object.transform;
			}
			detect = GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position ,m_Object.transform.rotation) as GameObject;
			detect.transform.parent = m_Object.transform;
			// The life stream is emitted for every cause except a fence hit, with its count taken
			// from the stage parameters.
			if(deadType != eCauseOfDeath.HIT_TO_FENCE){
				int emit = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_057_PARTICLE);
				float lifeRate = GM.cBattleParam.GetLimitPointOfEnemyDead(GM.eChaseEnemy.z014002);
				EmitLifeStream(m_Object, 0.0f, emit, lifeRate);
			}
			if(m_Anim){
				m_Anim.SetBool(STATE_DEATH, true);
			}
			ExecDead();
		}
		//	ダメージ
		protected override void ExecDamage(long damageValue, int flag)
		{
			// A dead enemy ignores all damage; base.ExecDamage is not called either.
			if(m_State == eAIState.AI_STATE_DEAD){
				return;
			}
			// Zero or negative damage changes nothing here but is still passed to base.ExecDamage.
			if(damageValue <= 0){
			} else if(avt <= 0){
				avt = 0;

				if(flag == 0){
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				}
				m_State = eAIState.AI_STATE_DEAD;
				// The fade-in is switched off before SetDead spawns the fade-out effect.
				SetUniqueFadeIn(false);

				SetDead(eCauseOfDeath.HIT_TO_WEAPON);
				m_Anim.SetBool(STATE_DEATH, true);
				DestroyLockOn();
			} else {
				if(flag == 0){
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				}
				// The damage motion plays only when the behaviour has it enabled.
				if(m_Beh.m_DamageMotionEnable){
					m_Beh.SetAnimationParameter(STATE_DAMAGE, true);
				}
			}
			base.ExecDamage(damageValue, flag);
		}
		//	フェンス・ギミックによる死亡判定
		private void	CheckDead()
		{
			if(m_MakeMap == null){
				return;
			}
			//	敵の倒れ判定
			if(m_Object == null || m_State != eAIState.AI_STATE_RUN){
				return;
			}
			// The fence-hit list belongs to the map and is shared by all enemies; the matched
			// entry is removed so it is handled once.
			ArrayList fenceHit = m_MakeMap.GetEnemyFenceHit();
			for(int i = 0; i < fenceHit.Count; i++){
				GameObject hitObj = fenceHit[i] as GameObject;
				cChaseCollision col2 = hitObj.GetComponentInChildren<cChaseCollision>();
				// An entry counts only if it holds a cChaseCollision and IsChild accepts it.
				if(col2 != null && IsChild(hitObj)){
					//	死亡する
					setDeadByGimmick();
					fenceHit.RemoveAt(i);
					return;
				}
			}
			// The gimmick test runs only when no fence entry matched.
			if(checkThroughGimmicks() == true){
				setDeadByGimmick();
				return;
			}
		}
		//	敵の致命的な障害に触れてなくなる
		void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
			// Marking the enemy DEAD here makes CheckDead, which needs AI_STATE_RUN, and
			// ExecDamage stop acting on it.
			m_State = eAIState.AI_STATE_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();
			avt = 0;
		}
		//	移動
		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();
			//	地面がない場合は落ちる
			float deltaTime = GetDeltaTime();
			// A fall starts once when no floor is under m_Z; the FALL and KILL states are excluded
			// so it is not restarted.
			if  ( m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && m_MakeMap.ExistFloor(m_Z) == false){
				SetCollision2D(false);
				m_Move2D.SetDirection(0.0f, -1.0f);
				m_State = eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}
			float	laneSize       = m_MakeMap.GetLaneSize();
			float	collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			//	二次元の座標に合わせる
			m_X = (m_Collision2D.transform.position.x / laneSize);
			m_Z = (m_Collision2D.transform.position.y / collision2DScaleY);
			if(m_Z < POS_Z_LIMIT){
				m_Z	= POS_Z_LIMIT;
			}
			
			switch  ( m_State )
			{
			case  eAIState.AI_STATE_NONE:
				break;
			case  eAIState.AI_STATE_RUN:
				CheckDead();
				break;
			// Destroys the object and its collision, then drops to NONE, where nothing further
			// happens.
			case  eAIState.AI_STATE_KILL:
				SeSuccession();
				DestroyLockOn();
				GameObject.Destroy(m_Object);
				m_Object			= null;
				m_ObjControl		= null;
				DestroyCollision();
				m_State				= eAIState.AI_STATE_NONE;
				break;
			case  eAIState.AI_STATE_FALL:
				// With m_Drop 0.25 and a deltaTime of 0.04, m_Y drops by 0.01 per call.
				m_Y -= (m_Drop * deltaTime);
				Move2D.SetDirection(0, -1);
				// The object is deactivated now and destroyed by the KILL case on the next call.
				if(m_Z < -5.0f){
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
				}
				break;
			}
		}
		//	各敵の動作＆ステートが変わる(通常はこれ)
		override public  void	UpdateEnemy(float px, float pz)
		{
			if(m_MakeMap == null){
				return;
			}
			// The base update and CheckDead run before the appearance wait, so they also run while
			// the enemy is hidden.
			base.UpdateEnemy(px, pz);
			CheckDead();
			
			//	湧き用
			if(m_AppearWait > 0.0f){
				if(m_MakeMap.IsRaceStatRace() == true){
					m_AppearWait -= Time.deltaTime;
				}
				if(m_AppearWait < 0.0f){
					m_AppearWait = 0.0f;
					SetRenderer(true);
				} else {
					return;
				}
			}
			// Because && binds tighter than ||, UpdateA runs when the race is running and the
			// enemy is not frozen, or whenever avt is 0.
			if(m_MakeMap.IsRaceStatRace() == true && Freezed == false || avt == 0){
				switch  ( m_Type ){
					case  eAIType.AI_NONE:		break;		//	行動なし
					case	eAIType.AI_PATTERN1:
					case	eAIType.AI_PATTERN2:
					case	eAIType.AI_PATTERN3:
					case	eAIType.AI_PATTERN4:{
						UpdateA(px, pz);
					}break;
				}
			}
			// The behaviour's coordinates override the values UpdateA computed from the collision
			// position.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}
		//-----------------------------------
		public  void	SetUniqueFadeIn	( bool val ){
			SetFadeIn	( val );
		}
		public  void	SetFadeTime	( float time ){
			// With no target this returns; otherwise the fade-in time is written to every
			// Eff_EnemyFade2 under it.
			if(m_TargetTrans == null){
				return;
			}
			Eff_EnemyFade2[]  ef = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach( Eff_EnemyFade2 fade in ef )
			{
				fade.m_fade_in = time;
			}
		}
		public Transform GetControlTransform(){
			// Needs m_ObjControl, which EntryEnemy sets through GetObjControl and the KILL case
			// clears.
			return m_ObjControl.transform;
		}
	}
}
