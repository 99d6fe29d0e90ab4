/*
 * Spawns and runs one kind of chase-stage enemy. Prefabs and effects are loaded once into static
 * fields that every instance shares. EntryEnemy instantiates the prefab and links it to its
 * mbChaseEnemy056 behaviour component, and UpdateEnemy runs each frame. Position passes both ways:
 * EntryEnemy seeds the behaviour's m_X and m_Z, and every UpdateEnemy ends by copying the
 * behaviour's m_X, m_Y and m_Z back. Weapon damage, fence hits and gimmick checks all end in
 * SetDead, which turns off collision, spawns the fade effects and calls ExecDead.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseEnemy056 : cChaseEnemy
	{
		//--- File path ---
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_001/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		//------------------
		private mbChaseEnemy056 m_Beh;			//	振る舞い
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
		public cChaseEnemy056(GameObject obj) : base(obj)
		{
			preload();
			m_Anim = null;
			m_EnemyId = 56;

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
			// The flag keeps repeated construction from reloading. unload clears it, so the next
			// preload loads the prefab, behaviour and bullet resources again.
			if (m_Loaded == false) {
				string efPath = "Assets/ABResources/Chase/";
				m_EnemyOrg					= cResources.Load(efPath + "Enemy/enemy056.prefab")			as GameObject;
				m_HitEffect02Org			= cResources.Load(COMPATH + "Hit/Eff_KnockHit_Demo_00.prefab")	as GameObject;
				m_OutEffect00Org			= cResources.Load(COMPATH + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") 	as GameObject;
				
				mbChaseEnemy056.preload();							//	振る舞い
				
				cChaseBulletE0561.preload();
				m_Loaded = true;
			}		
		}
		//-----------------------------------
		//	リソースの破棄
		public static void unload(){		
			// Only the static references are dropped here; enemies already instantiated from them
			// are not touched.
			m_EnemyOrg					= null;
			m_HitEffect02Org			= null;
			m_OutEffect00Org			= null;
			mbChaseEnemy056.unload();							//	振る舞い
			cChaseBulletE0561.unload();
			m_Loaded = false;
		}
		#endregion
		//-----------------------------------
		//	デストラクタ
		 ~cChaseEnemy056()
		{
		}
		//-----------------------------------
		//	生成
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			// Returns null without instantiating when there is no map or no floor at 10.0f, so
			// callers must treat null as nothing spawned.
			if(m_MakeMap == null){
				return null;
			}
			//	地面がない(ラップの追い抜き時）
			if(m_MakeMap.ExistFloor(10.0f) == false){
				return null;
			}
			m_MateriaHitOffsetY	= 1.0f;
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_056_DEFENSE);
			m_IsGroup = group;
			// These are defaults for a kind that matches no case below; ENEMY_056_01 replaces
			// both.
			m_X = posX - 2.0f;
			m_Z = 0.0f;
			
			m_Object	= null;
			m_Kind = kind;
			m_Object	=	GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;		//	オブジェクトの作成
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy056>();
			m_Beh.m_Enemy   = this;
			m_Beh.m_MakeMap = m_MakeMap;
			switch(kind){
			case cChaseItem.eItemKind.ENEMY_056_01:
				// Spawn data arrives as integers. posX 25 gives m_X = (25 - 20) * 0.1 = 0.5, and
				// target[0] 3 gives m_Z = player offset + 3 * 0.1 / 0.3 = offset + 1.0. For this
				// kind, target needs at least four entries.
				m_X = ((float)(posX - 20.0f)) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				// target[1] and target[3] are in hundredths, so 150 gives 1.5; target[2] is in
				// tenths, so 40 gives 4.0.
				m_Beh.ATK01_WAIT1	 	= (float)target[1] * 0.01f;
				m_Beh.ATK01_ATK_SPEED	= (float)target[2] * 0.1f;
				m_Beh.ATK01_WAIT2		= (float)target[3] * 0.01f;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy056_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;
			// These kinds return null after the prefab is already instantiated, destroying that
			// object again.
			case cChaseItem.eItemKind.ENEMY_056_02:		GameObject.Destroy(m_Object);	return null;
			case cChaseItem.eItemKind.ENEMY_056_03:		GameObject.Destroy(m_Object);	return null;
			case cChaseItem.eItemKind.ENEMY_056_04:		GameObject.Destroy(m_Object);	return null;
			}
			
			// Reached for ENEMY_056_01 and for any kind that has no case; the other listed kinds
			// have already returned.
			if(m_Object != null){
				m_Anim = m_Object.GetComponentInChildren<Animator>();

				SetEntry(delay, "Hips");
				m_Rigidbody2D.mass = 1.0f;
				m_WallAttackRadius	=	m_Beh.WALL_ATTACK_RADIUS;					//	壁アタック判定時の半径
				m_WallAttackLimit	=	m_Beh.WALL_ATTACK_LIMIT;					//	壁アタック判定開始する閾値
				// The step is opposite in sign to m_X: 0.5 gives -0.5, and an m_X of exactly 0
				// gives +0.5.
				m_Xadd = (m_X > 0)? -0.5f : 0.5f;
				// Converts lane units to 2D collision space by multiplying by the lane size and
				// the Y scale. UpdateA divides by the same two values to read the position back.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
				m_Collision2D.layer = 18;
				SetupAlphaShader("dummy", BODY_ROOT);
				m_MakeMap.SetCollisionLayer(m_Object, -1);
				m_MakeMap.SetModelLayer(m_Object, 16);
				//--------
				GetObjControl();
				// Only direct children are searched, and the first child named "shadow" is used.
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
			// Collision is removed first, and m_State becomes AI_STATE_DEAD, which makes
			// ExecDamage and CheckDead return early from then on.
			SetCollision2D(false);
			RemoveCollision();
			m_CauseOfDeath = deadType;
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
			// A weapon kill skips the knock-hit effect; fence and gimmick deaths get it. Both
			// effects are parented to m_Object, so they move with it and are destroyed with it.
			if(deadType != eCauseOfDeath.HIT_TO_WEAPON){
				detect = GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position ,m_Object.transform.rotation) as GameObject;
				detect.transform.parent = m_Object.transform;
			}
			detect = GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position ,m_Object.transform.rotation) as GameObject;
			detect.transform.parent = m_Object.transform;
			// Fence and gimmick deaths emit no life stream; the particle count comes from the
			// stage parameters.
			if(deadType != eCauseOfDeath.HIT_TO_FENCE){
				int emit = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_056_PARTICLE);
				float lifeRate = GM.cBattleParam.GetLimitPointOfEnemyDead(GM.eChaseEnemy.z014001);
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
			// Once the enemy is dead, damage is ignored completely, including the base handling.
			if(m_State == eAIState.AI_STATE_DEAD){
				return;
			}
			// Zero or negative damage skips the sound and the state change but still reaches
			// base.ExecDamage below.
			if(damageValue <= 0){
			} else if(avt <= 0){
				avt = 0;

				// With flag 0 the hit sound plays here, and SetDead plays it again on the kill
				// path.
				if(flag == 0){
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				}
				m_State = eAIState.AI_STATE_DEAD;
				SetUniqueFadeIn(false);

				SetDead(eCauseOfDeath.HIT_TO_WEAPON);
				m_Anim.SetBool(STATE_DEATH, true);
				DestroyLockOn();
			} else {
				if(flag == 0){
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				}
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
			// The map owns this list and shares it. Removing the matched entry means it is handled
			// only once.
			ArrayList fenceHit = m_MakeMap.GetEnemyFenceHit();
			for(int i = 0; i < fenceHit.Count; i++){
				GameObject hitObj = fenceHit[i] as GameObject;
				cChaseCollision col2 = hitObj.GetComponentInChildren<cChaseCollision>();
				if(col2 != null && IsChild(hitObj)){
					//	死亡する
					setDeadByGimmick();
					fenceHit.RemoveAt(i);
					return;
				}
			}
			// The gimmick check runs only when no fence entry matched.
			if(checkThroughGimmicks() == true){
				setDeadByGimmick();
				return;
			}
		}
		//	敵の致命的な障害に触れてなくなる
		void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
			// DEAD is set before SetDead and avt is set to 0 after it, so CheckDead, which needs
			// AI_STATE_RUN, does not fire again.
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
			// A missing floor under m_Z starts a fall only once, because the FALL and KILL states
			// are excluded.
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
			// The object and its control are released and the state drops to NONE, where this
			// switch does nothing.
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
				// m_Y drops by 0.25 per second; with a deltaTime of 0.02 that is 0.005 per call.
				m_Y -= (m_Drop * deltaTime);
				Move2D.SetDirection(0, -1);
				// The object is deactivated here and destroyed by the KILL case on the next call.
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
			// The base update and the death check run every frame, even while the appearance wait
			// holds back the rest.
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
			// && binds tighter than ||, so the AI runs when the race is running and the enemy is
			// not frozen, or whenever avt is 0.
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
			// The behaviour component is the source of position: these lines replace whatever
			// UpdateA set.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}
		//-----------------------------------
		public  void	SetUniqueFadeIn	( bool val ){
			SetFadeIn	( val );
		}
		public  void	SetFadeTime	( float time ){
			// Does nothing without a target; otherwise every Eff_EnemyFade2 under it gets the same
			// fade-in time.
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
			// m_ObjControl is set by GetObjControl in EntryEnemy and cleared in the KILL case, so
			// this needs a live enemy.
			return m_ObjControl.transform;
		}
	}
}
