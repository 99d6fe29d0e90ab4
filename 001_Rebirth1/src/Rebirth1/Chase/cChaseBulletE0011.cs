/*
 * Fires a bullet from a cloned template toward the player, moving it along the lane in x and z
 * until its lifetime ends or it passes a side wall. EntryDirect sets up the object and its attack
 * info and leaves it in APPEAR. The first UpdateEnemy call aims it, and later calls move it in
 * ACCEL1 and destroy it. The aim is fixed once, so the bullet does not follow the player
 * afterward.
 */
using UnityEngine;
/// <summary>
/// cChase enemy.
/// å¹å£pZ
/// </summary>

namespace Rebirth1.Chase
{
	public class cChaseBulletE0011 : cChaseEnemy 
	{
		
		//==============================================
		//	mJè
		//==============================================
		//--------------------------------------------------------------
		//	èãïϐ (index Control kind)
		//--------------------------------------------------------------
		private		const		float		HORMING_RATE	= 0.7f;				//	ÇÕõÔ ¨ªêéÔÉí¹iQÌâæª­èéISÉI»èêz
		private		const		float		BULLET_SCALE_WAIT=1;
		private		const		float		BULLET_SCALE_X	= 5;
		private		const		float		BULLET_SCALE_Z	= 50;
	
		private		const		float		BULLET_SCALE_XR	= 10;
		private		const		float		BULLET_SCALE_ZR	= 100;
	
		private		const		float		LIFE_SPAN		= 5;	//  C
		private		const		float		WALL_LIMIT		= 2.7f;	//  C

		/// <summary>
		/// Template shared by all instances; preload fills it once and unload clears it for all.
		/// </summary>
		private static GameObject	m_Eff_Org										;					//	­³ïŠÛÐÆÐãïïZb
		private static bool			m_Loaded										;					//	[hÏÝ


		//==============================================

		//==============================================
		//--------------------------------------------------------------
		//	î{IuWFNg (Public) 
		//--------------------------------------------------------------
		public 		bool		m_Wait					;				//	Sñâ§I¹_


		//--------------------------------------------------------------
		//	î{àÍ (Private) 
		//--------------------------------------------------------------
		public		float		m_AddX					;				//	ªóÜèlW
		public		float		m_AddY					;				//	ªóÜèlW
		public		float		m_AddZ					;				//	ªóÜèlW
		public		float		m_Angle					;				//	p¨

		private		float		m_TargetX				;				// Üèü fWΰ
		private		float		m_TargetZ				;				// Üèü fWΰ


		/// <summary>
		/// Copied onto the attack info at spawn, so later changes affect only bullets spawned
		/// afterward.
		/// </summary>
		public		float		SPEED_DECELERATION =10;					//	¸ääú
		/// <summary>
		/// Multiplies both movement axes and is set from EntryDirect's speed; 0 leaves the bullet
		/// still until its lifetime ends.
		/// </summary>
		public		float		m_Speed					= 1;				//	¸ääú
	

		//==============================================

		//==============================================
		//	mJR}h
		//==============================================
		//--------------------------------------------------------------
		//	RXgN^ 
		//--------------------------------------------------------------
		public cChaseBulletE0011(GameObject obj) : base(obj)
		{
			preload();	//	åãâÔ
		}

		//***************************************************************
		/// <summary>
		//	预I uŠIŠI^| 
		/// </summary>	
		//***************************************************************
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne001_001/";
		public static void preload(){
			if (m_Loaded==true) {
				//	[hÏÝÈçÎ½àµÈ¢
			}else{
				m_Eff_Org		= Sys.cResources.Load( EFFPATH + "Eff_ne001_001_ThunderBall_00.prefab",typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}		
		}

		
		//***************************************************************
		/// <summary>
		//	Á­ 
		/// </summary>	
		//***************************************************************
		public static void unload(){
			//	åãà{
			m_Eff_Org		= null;
			m_Loaded		= false;
		}

		//***************************************************************
		/// <summary> 
		//	fXgN^
		/// </summary>	
		//***************************************************************
		~cChaseBulletE0011()
		{
			//	î{àÌÛur (½à·é±Æ­ÁÅ·)
		}
		
		//***************************************************************
		/// <summary>
		//	o»i¼Ågæøµ ->svu 
		/// </summary>	
		//***************************************************************
		public GameObject EntryDirect( Transform parent,float x, float y,float z,float speed,float scale)
		{
			//------------------------------------------------------
			//	Î¹
			//------------------------------------------------------
			m_Object = GameObject.Instantiate(
				m_Eff_Org, 
				m_Eff_Org.transform.position , 															// ¶W
				m_Eff_Org.transform.rotation									// p¨
				) as GameObject;
			cChaseAttackInfo chaseAtkInfo = m_Object.AddComponent<cChaseAttackInfo> ();
			chaseAtkInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_001_ATTACK1;
			chaseAtkInfo.m_SpeedDeceleration = SPEED_DECELERATION;
			m_Object.transform.parent		= parent;
			m_X = x;
			// Height is fixed at 1; the y argument is not used.
			m_Y = 1;
			m_Z = z;
			m_Angle = 0;
			m_Speed = speed;
			//------------------------------------------------------
			//	Bullet}l[W[²Æès¢
			//------------------------------------------------------
			GetObjControl ();
			// Uniform scale on the controlled object.
			m_ObjControl.transform.localScale = Vector3.one * scale;
			
			// Aiming waits for the first update, so it uses the player position at that moment.
			m_State = eAIState.AI_STATE_APPEAR;						// fÅðÁµæÈ¢

			return m_Object;
		}
		//***************************************************************
		//  îØèú 
		//***************************************************************
		public override void UpdateEnemy(float px, float pz)
		{
			//------------------------------------------------------
			//	Qbg½è»èÖ
			//------------------------------------------------------
			float	delta   = Time.deltaTime;
			
			//------------------------------------------------------
			//	çæi¿º·¹
			//	éñýIÉZbgµÄIÈªçauføÉZbg·é
			//------------------------------------------------------
			switch ( m_State ) {
				
				case eAIState.AI_STATE_APPEAR:
				{
					m_State = eAIState.AI_STATE_ACCEL1;
					// The 5-second lifetime counts down from the update after aiming.
					avs = LIFE_SPAN;				//	J­ÜÅÌÔ(Si)
					
					m_State = eAIState.AI_STATE_ACCEL1;
					//------------------------------------------------------
					//	ªóÜè¹iq4/L~èj¸º
					//	9 ÌâIz  STAGEi1ãÈj
					//------------------------------------------------------
					m_AddX = 0;
					m_AddZ = -1 * 1;											//	J³¹é
					
					//	Nå[Scn}bvÆÇVly
					m_TargetX = m_MakeMap.GetPlayerX();
					m_TargetZ = m_MakeMap.GetPlayerZ();
					//	É½²½Ç·


					Vector3 vc = new Vector3( ( px - m_X ) / BULLET_SCALE_X , ( m_TargetZ - m_Z ) /BULLET_SCALE_Z,0);
					// If both offsets are zero, Normalize yields a zero vector and the bullet does
					// not move.
					vc.Normalize();
					m_AddX = vc.x ;		
					// The z step comes from vc.y, because the z offset was placed in the vector's
					// y slot.
					m_AddZ = vc.y ;
				}
				break;

				case eAIState.AI_STATE_ACCEL1:
				{
					m_X = m_X + ( m_AddX * BULLET_SCALE_X * delta * m_Speed );
					m_Z = m_Z + ( m_AddZ * BULLET_SCALE_Z * delta * m_Speed );
					
					if(avs > 0 ) {
						avs -= delta;
					}
					// Destroyed once the lifetime runs out or x passes ±WALL_LIMIT (2.7). Movement
					// is applied first, so the last step is taken before the check.
					if(avs <= 0 || m_X > WALL_LIMIT || m_X < -WALL_LIMIT) {
						//	¥ÁÄÆ­^]³¹é
						GameObject.Destroy( m_Object );
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
					
				}
				break;
					
			}
		
		}

	}
}
