/*
 * Fires a descending bullet from a cloned template toward the player's lane. The first UpdateEnemy
 * call after EntryDirect picks a fixed z speed, and an x speed that reaches the player's x when
 * the bullet reaches the player offset in z. Later calls lower its height to TOP_Y, move it, and
 * destroy it after LIFE_SPAN seconds. The aim is fixed at that first update, so the bullet does
 * not follow the player afterward.
 */
using UnityEngine;
/// <summary>
/// cChase enemy.
/// å¹å£pZ
/// </summary>

namespace Rebirth1.Chase
{
	public class cChaseBulletE0111 : cChaseEnemy 
	{
		//==============================================
		//	mJè
		//==============================================
		//--------------------------------------------------------------
		//	èãïϐ (index Control kind)
		//--------------------------------------------------------------
		private		const		float		LIFE_SPAN		= 6;				//	¶Ôüo¢
		private		const		float		TOP_Y			= 1.1f;				//	LxW

		private		const		float		SPEED_Y			= 10;				//	Å¶¸ääiàªæÉEá¢éjI
		private		const		float		BULLET_SPEEDY	= 2;				//	e¸ääÊ

		private		const		float		BULLET_SPEED	= 10;				//	¾àªJnÅÌÞÅ¬x
		private		const		float		BULLET_CYCLE	= 2.5f;				//	Ü¶éÜÅÉsãJn
		private		const		float		WALL_LIMIT	 	= 2.7f;				//	Ü¶éÜÅÉsãJn

		private		const		float		EARTH_Y			= 0.5f;				//	nÊqãù¼Ü¶éÜÅÉsã
		
		/// <summary>
		/// Template shared by all instances; preload fills it once and unload clears it for all.
		/// </summary>
		private static GameObject	m_Eff_00Org										;					//	­³ïŠÛÐÆÐãïïZb
		private static bool			m_Loaded										;					//	[hÏÝ



		//==============================================

		//==============================================

		//--------------------------------------------------------------
		//	î{àÍ (Private) 
		//--------------------------------------------------------------
		public		float		m_AddX					;				//	ªóÜèlW
		public		float		m_AddZ					;				//	ªóÜèlW
		public		float		m_Angle					;				//	p¨

		/// <summary>
		/// Copied onto the attack info at spawn, so later changes affect only bullets spawned
		/// afterward.
		/// </summary>
		public		float		SPEED_DECELERATION =10;					//	¸ääú
		//==============================================
		//==============================================

		//==============================================
		//	mJR}h
		//==============================================
		//--------------------------------------------------------------
		//	RXgN^ 
		//--------------------------------------------------------------
		public cChaseBulletE0111(GameObject obj) : base(obj)
		{
			preload();	//	åãâÔ
		}
		//***************************************************************
		/// <summary>
		//	预I uŠIŠI^| 
		/// </summary>	
		//***************************************************************
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne004_001/";
		public static void preload(){
			if (m_Loaded==true) {
				//	[hÏÝÈçÎ½àµÈ¢
			}else{
				// Loads the template once; later calls are skipped until unload resets m_Loaded.
				m_Eff_00Org		= Sys.cResources.Load( EFFPATH + "Eff_ne004_001_Fire_00.prefab",typeof(GameObject)) as GameObject;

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
			m_Eff_00Org		= null;
			m_Loaded		= false;
		}

		//***************************************************************
		/// <summary> 
		//	fXgN^
		/// </summary>	
		//***************************************************************
		~cChaseBulletE0111()
		{
			//	î{àÌÛur (½à·é±Æ­ÁÅ·)
		}
		
		//***************************************************************
		/// <summary>
		//	o»i¼Ågæøµ ->svu 
		/// </summary>	
		//***************************************************************
		public GameObject EntryDirect( Transform parent,float x, float y,float z,float x2)
		{
			//------------------------------------------------------
			//	Î¹
			//------------------------------------------------------
			m_Object = GameObject.Instantiate(
				m_Eff_00Org, 
				m_Eff_00Org.transform.position , 															// ¶W
				m_Eff_00Org.transform.rotation									// p¨
				) as GameObject;
			cChaseAttackInfo chaseAtkInfo = m_Object.AddComponent<cChaseAttackInfo> ();
			chaseAtkInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_011_ATTACK2;
			chaseAtkInfo.m_SpeedDeceleration = SPEED_DECELERATION;
			m_Object.transform.parent		= parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			//------------------------------------------------------
			//	Bullet}l[W[²Æès¢
			//------------------------------------------------------
			GetObjControl ();
			
			// Aiming waits for the first update, which reads the player position at that moment.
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

					//------------------------------------------------------
					//	WãW²v
					//------------------------------------------------------
					m_AddZ = -(BULLET_SPEED);
					// The x speed is the x offset divided by the travel time (m_Z -
					// offset)/BULLET_SPEED. Example: m_X 1, player X -1, m_Z 30 and offset 10 give
					// -2*10/20 = -1 per second, so after 2 seconds z reaches 10 and x reaches -1.
					// An m_Z equal to the offset divides by zero.
					m_AddX = (	m_MakeMap.GetPlayerX() - m_X
								) *BULLET_SPEED/(m_Z - m_MakeMap.GetPlayerOffset());

					avs = LIFE_SPAN;			//	J­ÜÅÌÔ(Si)
				}
				break;

				case eAIState.AI_STATE_ACCEL1:
				{
					///	Y
					if(m_Y > TOP_Y) {
						// Height drops at BULLET_SPEEDY per second until it reaches TOP_Y and is
						// clamped there; a bullet spawned at or below TOP_Y keeps its height.
						// Example: y 3 reaches 1.1 after 0.95 seconds.
						m_Y -= delta * BULLET_SPEEDY;
						if(m_Y < TOP_Y) {
							m_Y = TOP_Y;
						}
					}
					// Moves by the speeds set when aiming. No wall check applies, so only the
					// lifetime ends the bullet.
					m_X += m_AddX * delta;
					m_Z += m_AddZ * delta;
					
					if(avs > 0 ) {
						avs -= delta;
						// After LIFE_SPAN (6 s) the object is destroyed and the state goes to
						// NONE, which no case handles.
						if(avs < 0 ) {
							avs = 0;
							//	¥ÁÄÆ­^]³¹é
							GameObject.Destroy( m_Object );
							m_Object = null;
							m_ObjControl = null;
							m_State = eAIState.AI_STATE_NONE;
						}
					}
					
				}
				break;
					
			}
		
		}

	}
}
