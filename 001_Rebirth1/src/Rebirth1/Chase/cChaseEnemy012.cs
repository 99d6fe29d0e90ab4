/*
 * Defines a chase-stage enemy that loads its prefab and shared hit and fade-out effect templates
 * once into static fields and instantiates a copy on each spawn. On spawn, EntryEnemy links the
 * copy to its mbChaseEnemy012 behaviour and sets the behaviour's wait, search, laser and move
 * tuning from the target array. UpdateEnemy drives each frame: base update, fence and gimmick
 * checks, the appearance delay, the optional UpdateA state machine, and a final copy of position
 * from the behaviour. Death by weapon or by gimmick runs through SetDead, which disables
 * collision, stops sound, spawns effects and calls ExecDead.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	// サル
	public class cChaseEnemy012 :cChaseEnemy
	{
			public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/" + "ne004_002/";

			public enum eEAI
			{
				EAI_NONE,
				EAI_FALL,
				EAI_DEAD,
				
				EAI_KILL,
				
				EAI_01_RUN,
			}
	
			/// <summary>
			/// Shared by all instances: preload loads these templates and unload clears them. The
			/// constructor calls preload so EntryEnemy always has a template to instantiate.
			/// </summary>
			private static GameObject m_Enemy12Org= null;
	
			private static GameObject m_HitEffect01Org = null;
			private static GameObject m_HitEffect02Org = null;
			private static GameObject m_OutEffect00Org = null;
			
			public eEAI m_Eai;


			private Animator m_Anim= null;

			private Quaternion m_Quat1 = new Quaternion ();
			private Quaternion m_Quat2 = new Quaternion ();
			
			private float m_interTimeMax;
			private float m_interTime;
			
			private float m_Drop;
			
			private mbChaseEnemy012 m_Beh = null;

			private string BODY_ROOT = "en_004_002_body";

			/// <summary>
			/// Read through the behaviour component, so they are valid only once EntryEnemy has
			/// assigned m_Beh.
			/// </summary>
			private string STATE_DEATH{ get{ return m_Beh.STATE_DEATH; } }
			private string STATE_DAMAGE{ get{ return m_Beh.STATE_DAMAGE; } }
			private float LOCKON_POS_Z { get { return m_Beh.LOCKON_POS_Z; } }
			private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
			private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

			public cChaseEnemy012(GameObject obj) : base(obj)
			{
				preload();
				
				m_Anim = null;
				m_EnemyId = 12;
				QuakeCancel = true;
				
				IllSize = 1;
			}
			
			/// <summary>
			/// Lets preload run its loads only once until unload resets the flag; it also preloads
			/// the behaviour's own resources.
			/// </summary>
			private static bool m_Loaded = false;
			public static void preload()
			{
				if (!m_Loaded) {
					string path = "Assets/ABResources/Chase/";
					m_Enemy12Org = cResources.Load(path + "Enemy/enemy012.prefab") as GameObject;
					m_HitEffect02Org = cResources.Load(path + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
					m_OutEffect00Org = cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
					
					mbChaseEnemy012.preload();

					m_Loaded = true;
				}
			}

			public static void unload()
			{
				m_Enemy12Org = null;
				m_HitEffect01Org = null;
				m_HitEffect02Org = null;
				m_OutEffect00Org = null;

				mbChaseEnemy012.unload();

				m_Loaded = false;
			}
			
			~cChaseEnemy012()
			{
				
			}
			
			/// <summary>
			/// No spawn happens without a map or a floor at 10.0. Kinds 02 to 04 destroy the new
			/// instance and return null.
			/// </summary>
			public override GameObject EntryEnemy(Transform parent,cChaseItem.eItemKind kind,int posX,bool group,int delay,int[] target)
			{
				if( m_MakeMap == null ) { return null; }
				
				if( !m_MakeMap.ExistFloor(10.0f) ) { return null; }
				
				m_Defense = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_012_DEFENSE );
				
				m_IsGroup = group;
				m_X = posX - 2.0f;
				m_Z = 0.0f;
				m_Object = null;
				m_Kind = kind;
				m_Type = eAIType.AI_NONE;
				
				m_Object = Object.Instantiate(m_Enemy12Org, m_Enemy12Org.transform.position, m_Enemy12Org.transform.rotation) as GameObject;
				m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy012>();
				m_Beh.m_Enemy = this;
				m_Beh.m_MakeMap = m_MakeMap;
				
				switch (kind)
				{
				case cChaseItem.eItemKind.ENEMY_012_01:
				{
					// Example: posX 25 gives (25 - 20) * 0.1 = 0.5 lanes, and target[0] 6 adds 6 *
					// 0.1 / 0.3 = 2.0 to the player offset.
					float valX = (posX - 20.0f) * 0.1f;
					float valZ = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
					
					m_X = valX;
					m_Z = valZ; 
					m_Object.transform.parent = parent;
					m_Object.name = "enemy012_01";
					m_State = eAIState.AI_STATE_RUN;
					
					// Each value at or below zero becomes 1 before scaling, so target[4] 20 gives
					// a laser speed of 2.0 and target[4] 0 gives 0.1. This kind reads target[0] to
					// target[6].
					m_Beh.ATK01_WAIT1 = ( target[1] <= 0 ? 1 : target[1] )*0.01f;
					m_Beh.ATK01_SEARCH_SPD = ( target[2] <= 0 ? 1 : target[2] )*0.02f;
					m_Beh.ATK01_SEARCH_TIME = ( target[3] <= 0 ? 1 : target[3] )*0.01f;
					m_Beh.ATK01_LASER_SPD = ( target[4] <= 0 ? 1 : target[4] )*0.1f;
					m_Beh.ATK01_LASER_TIME = ( target[5] <= 0 ? 1 : target[5] )*0.01f;
					m_Beh.ATK01_MOVE_SPD2 = ( target[6] <= 0 ? 1 : target[6] )*1f;
				}
				break;
				case cChaseItem.eItemKind.ENEMY_012_02:
				case cChaseItem.eItemKind.ENEMY_012_03:
				case cChaseItem.eItemKind.ENEMY_012_04:
					Object.Destroy(m_Object);
					return null;
				}
				
				if( m_Object )
				{
					m_Anim = m_Object.GetComponentInChildren<Animator>();
					
					// The emitter is the last child named Hips; if none exists, m_Emitter is left
					// unchanged.
					Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
					foreach (Transform tran in trans)
					{
						if (tran.name == "Hips")
						{
							m_Emitter = tran.gameObject;
						}
					}
					
					SetEntry(0, "Hips", new Vector3(0.0f, 0.5f, 0.0f), 0.6f, 0.65f, false);
					m_Rigidbody2D.mass = 1.0f;
					m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
					m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
					
					// The collider position is lane units times lane size for x and times the
					// collision Y scale for y. UpdateA reverses this by division.
					m_Collision2D.transform.position = new Vector3(m_X* m_MakeMap.GetLaneSize(), m_Z* m_MakeMap.GetCollision2DScaleY(), 0.0f);
					m_Collision2D.layer = 18;
					SetupAlphaShader("dummy", BODY_ROOT);
					m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
					m_MakeMap.SetModelLayer(m_Object, 16);
					GetObjControl();
					
					// Starts the behaviour at the same coordinates; from then on UpdateEnemy takes
					// position back from it.
					m_Beh.m_X = m_X;
					m_Beh.m_Z = m_Z;
					
					m_Eai = eEAI.EAI_01_RUN;
				}
				
				return m_Object;
			}
			
			private void SetDead(eCauseOfDeath deadType)
			{
				SetCollision2D(false);
				RemoveCollision();
				m_CauseOfDeath = deadType;
				
				// Stops the running audio once and clears m_Running so this block is skipped
				// afterwards.
				if (m_Running && m_ObjControl != null)
				{
					if (m_ObjControl.audio != null)
					{
						m_ObjControl.audio.Stop();
					}
					
					m_Running = false;
				}

				m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT,null);

				m_State = eAIState.AI_STATE_DEAD;
				m_Alpha = 1.0f;
				avt = 0;
				
				GameObject eff = null;
				
				// The knock-hit effect appears only for non-weapon deaths, while the fade-out
				// effect always appears. Each is parented to the enemy object.
				if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
				{
					eff = Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					eff.transform.parent = m_Object.transform;
				}
				
				eff = Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				eff.transform.parent = m_Object.transform;
				
				// Life-stream particles are emitted for every cause except a fence hit, using the
				// stage's particle count and the enemy-dead limit value.
				if (deadType != eCauseOfDeath.HIT_TO_FENCE)
				{
					int emitCount = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_012_PARTICLE );
					float emitVal = cBattleParam.GetLimitPointOfEnemyDead( eChaseEnemy.z004002 );
					EmitLifeStream(m_Object, 0.0f, emitCount, emitVal);
				}
				ExecDead();
			}
			
			//攻撃力、攻撃減速値の設定処理
			private void SetAttackInfo(cChaseStageParam.eStageParamKind kind,float decval)
			{
				cChaseAttackInfo atkInfo = m_Object.GetComponent<cChaseAttackInfo>();
				if( atkInfo == null )
				{
					atkInfo = m_Object.AddComponent<cChaseAttackInfo>();
				}
				atkInfo.m_Kind = kind;
				atkInfo.m_SpeedDeceleration = decval;
			}
			
			protected override void ExecDamage(long damageValue, int flag)
			{
				// Hits on a dead enemy are dropped before the base damage handling.
				if (m_State == eAIState.AI_STATE_DEAD)
				{
					return;
				}
				
				if(damageValue<=0){
				}else if(avt <= 0)
				{
					// The avt check uses its value from before base.ExecDamage, so any positive
					// hit at avt zero or below kills. Flag 0 plays the hit sound here and SetDead
					// plays it again.
					avt = 0;			
					if (flag == 0)
					{
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT,null);
					}
					m_State = eAIState.AI_STATE_DEAD;
					SetFadeIn(false);
					SetDead(eCauseOfDeath.HIT_TO_WEAPON);
					m_Anim.SetBool(STATE_DEATH, true);	
					DestroyLockOn();
				}
				else
				{
					if (flag == 0)
					{
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT,null);
					}
					// A non-lethal positive hit triggers the behaviour's damage reaction; damage
					// of zero or less skips both branches but still reaches the base.
					m_Beh.Damage();
				}
				base.ExecDamage(damageValue, flag);
			}
			
			//gimmickとの接触の確認
			private void CheckDead(){
				// Contact checks apply only while the object exists and the state is run.
				if( m_MakeMap == null ) { return; }
				if( m_Object == null || m_State != eAIState.AI_STATE_RUN ) { return; }
				
				ArrayList worklist = m_MakeMap.GetEnemyFenceHit();
				
				//fence、リスト上位のオブジェクトがHITしているか確認
				for( int ii=0;ii<worklist.Count;ii++ )
				{
					// A fence entry counts only if it has a cChaseCollision child and IsChild
					// accepts it. It is then removed from the map's list so no later check matches
					// it, and the method returns before the loop continues.
					GameObject enemyFence = worklist[ii] as GameObject;
					cChaseCollision cs = enemyFence.GetComponentInChildren<cChaseCollision>();
					
					if( cs != null && IsChild( enemyFence ) )
					{
						setDeadByGimmick();
						worklist.RemoveAt( ii );
						return;
					}
				}
				
				// With no fence hit, gimmick pass-through contact also kills.
				if( checkThroughGimmicks() )
				{
					setDeadByGimmick();
				}
			}
			
			private void setDeadByGimmick()
			{
				// Marks the enemy dead before SetDead, so a second CheckDead in the same frame
				// exits early. HIT_TO_FENCE gives both effects but no life stream.
				m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT,null);
				m_State = eAIState.AI_STATE_DEAD;
				SetDead(eCauseOfDeath.HIT_TO_FENCE);
				DestroyLockOn();
				avt = 0;
			}
			
			void UpdateA(float px, float pz)
			{
				UpdateLockOn();
				
				float deltaTime = Time.deltaTime;
				float differ = GetDeltaTime();
				
				// With no floor at m_Z, collision is turned off, movement points down and the AI
				// enters falling with a drop of 0.25.
				if ( m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !(m_MakeMap.ExistFloor(m_Z)))
				{
					SetCollision2D(false);
					m_Move2D.SetDirection(0.0f,-1.0f);
					m_Eai = eEAI.EAI_FALL;
					m_Drop = 0.25f;
				}
				
				//移動位置→Collision2Dの位置による位置確定
				float pz2d= m_MakeMap.GetLaneSize();
				// Converts the collider position back to lane units; for example collider y 4.0
				// with Y scale 2.0 gives Z 2.0. Z is then raised to POS_Z_LIMIT if lower.
				float cs2d =m_MakeMap.GetCollision2DScaleY();
				m_X = m_Collision2D.transform.position.x / pz2d;
				m_Z = m_Collision2D.transform.position.y / cs2d;
				if( m_Z<POS_Z_LIMIT ) {
					m_Z = POS_Z_LIMIT;
				}

				switch(m_Eai){
				case eEAI.EAI_NONE:
					break;
					//最終状態まで何もしません
				case eEAI.EAI_01_RUN:
					CheckDead();
					break;
					
				case eEAI.EAI_KILL:
					// Kill releases the object, its control and its collision and resets both
					// states to none, so later updates fall into the empty EAI_NONE case.
					SeSuccession();
					DestroyLockOn();
					Object.Destroy(m_Object);
					
					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();
					
					m_State = eAIState.AI_STATE_NONE;
					m_Eai = eEAI.EAI_NONE;
					break;
				case eEAI.EAI_FALL:
					// The fall lowers Y by the drop rate times GetDeltaTime each call.
					m_Y-=m_Drop * differ;
					//デッドゾーンに入ったらアクションをやめ、消滅するリクエストを出す
					if (m_Z<-5) { 
						// Past the dead zone the object is deactivated and the kill step runs on
						// the next UpdateA call.
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
					}
					break;
				}
			}
			
			public override void UpdateEnemy(float px, float pz)
			{
				if(m_MakeMap == null) { return; }
				
				base.UpdateEnemy(px, pz);
				
				// The fence and gimmick check runs on every update, independent of whether UpdateA
				// runs.
				CheckDead();
				
				// The delay only decreases while racing. The enemy is shown once it drops below
				// zero; until then the update returns early.
				if (m_AppearWait > 0)
				{
					if(m_MakeMap.IsRaceStatRace())
					{
						m_AppearWait -= Time.deltaTime;
					}
					if (m_AppearWait < 0)
					{
						m_AppearWait = 0;
						SetRenderer( true );
					}else{
						return;
					}
				}
				
				// The AI runs when racing and not frozen, or when avt is 0 as after death. Only
				// the pattern types call UpdateA, and EntryEnemy sets m_Type to AI_NONE.
				if((m_MakeMap.IsRaceStatRace() && !Freezed) || avt == 0)
				{
					switch(m_Type){
					case eAIType.AI_NONE:
						break;
					case eAIType.AI_PATTERN1:
					case eAIType.AI_PATTERN2:
					case eAIType.AI_PATTERN3:
					case eAIType.AI_PATTERN4:
						UpdateA(px, pz);
						break;
					}
				}
				
				// Position always ends as the behaviour's values, replacing what UpdateA set.
				m_X=m_Beh.m_X;
				m_Y=m_Beh.m_Y;
				m_Z=m_Beh.m_Z;
			}
			
			public void SetFadeIn(bool val)
			{
				// Passes straight to the base SetFadeIn; ExecDamage uses it with false before
				// SetDead.
				base.SetFadeIn(val);
			}
	}
}
