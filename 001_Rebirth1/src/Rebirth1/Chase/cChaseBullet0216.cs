/*
 * Drives the straight-line projectile that cChaseBullet0215 spawns when its rocket arrives.
 * EntryDirect instantiates the cached prefab, attaches A-kind attack data and plays a shot sound
 * when the boss is a cBoss021Behaviour. UpdateEnemy then moves the object along -Z and destroys it
 * after ten seconds. The prefab is held in a static field shared by every instance and reloaded by
 * the next constructor after unload.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	/************************************************************
	 * クラス名：cChaseBullet
	 * 概　　要：弾丸敵制御クラス
	 ************************************************************/
	
/************************************************************
 * クラスの定義
 ************************************************************/
	public class cChaseBullet0216 : cChaseEnemy
	{
#region constant
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";
#endregion

		//--定数---------------------------------------
		private const float		LIFE_SPAN						= 10.0f;	// 存在時間
															
		
		/// <summary>
		/// Shared by all instances; preload sets it and unload clears it.
		/// </summary>
		static	GameObject	m_Eff_00Org		= null;

		private static bool m_Loaded = false;
		public static void preload(){
			if(!m_Loaded){
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss010_Type001_RocketBurst_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		//=============================================================
		// コンストラクタ
		//-------------------------------------------------------------
		public cChaseBullet0216( GameObject obj ) : base( obj ) {
			preload();
		}

		//=============================================================
		// デストラクタ
		//-------------------------------------------------------------
		~cChaseBullet0216(){
		}
		
		
		//--変数--------------------------------
		public	bool		m_Wait 					= false;
		public	float	 	m_AddZ;					// Z移動量
		/// <summary>
		/// Defaults to 40, but cChaseBullet0215 overwrites it with its own BULLET_SPEED (30 by
		/// default) before calling EntryDirect. EntryDirect then copies it into m_AddZ.
		/// </summary>
		public	float		BULLET_SPEED			= 40.0f;	// 弾速
		
		//=============================================================
		// 登場処理（コンストラクタ）
		//-------------------------------------------------------------
		public GameObject EntryDirect(
			Transform	parent		// 親
			, float x				// 位置
			, float y				// 位置
			, float z				// 位置
			)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			cChaseAttackInfo		wAtkInfo		= m_Object.AddComponent<cChaseAttackInfo>();
			wAtkInfo.m_Kind							= cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;	// 攻撃力
			// Uses the A attack and deceleration parameters; the deceleration value is truncated
			// to int.
			wAtkInfo.m_SpeedDeceleration			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);	// 減速時間

			m_Object.transform.parent					= parent;
			cBoss021Behaviour	boss	= m_MakeMap.GetBossBehaviour() as cBoss021Behaviour;
			// The sound is skipped when the boss is absent or of another type.
			if(boss != null){
				boss.PlayAudio(boss.SE_HELI_ROCKET_SHOT, m_Object );
			}
			m_X			= x;
			// Starts at height 0 regardless of the y argument.
			m_Y			= 0.0f;
			m_Z			= z;
			m_AddZ		= BULLET_SPEED;
			GetObjControl();
			m_State		= eAIState.AI_STATE_APPEAR;

			return	m_Object;

		}

		//=============================================================
		// 出現
		//-------------------------------------------------------------
		public override void UpdateEnemy
		( float px					// 参照x
		, float pz					// 参照z
		)
		{
			float		delta		= Time.deltaTime;

			switch(m_State){
			case eAIState.AI_STATE_APPEAR:	// 出現
				// A one-frame step that arms the ten-second countdown; movement starts on the
				// following update.
				m_State		= eAIState.AI_STATE_ACCEL1;	// 減速
				avs			= LIFE_SPAN;
				break;
			// 弾
			case eAIState.AI_STATE_ACCEL1:	// 移動
				// At 30 per second, the value set by cChaseBullet0215, the bullet covers about 300
				// Z units in its ten seconds. At the default 40 it covers about 400.
				if(avs > 0.0f) {
					//------
					m_Z			-= m_AddZ * delta;
					//------
					avs			-= delta;
					// Destroyed when the countdown drops below zero. The state becomes none, so
					// later updates do nothing.
					if(avs < 0.0f) {
						avs			= 0.0f;
						GameObject.Destroy(m_Object);
						m_Object		= null;
						m_ObjControl	= null;
						m_State			= eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
			
		}

	}
}
