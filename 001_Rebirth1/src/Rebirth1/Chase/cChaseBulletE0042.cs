/*
 * Spawns a timed effect carrying attack info at the given x and z on height 0, and removes it
 * after LIFE_SPAN seconds. EntryDirect clones the shared template, attaches a cChaseAttackInfo of
 * kind ENEMY_004_ATTACK1 with this object's SPEED_DECELERATION, and starts the countdown at once.
 * UpdateEnemy only counts down and then destroys the object.
 */
using UnityEngine;
/// <summary>
/// cChase enemy.
/// å¹å£pZ
/// </summary>

namespace Rebirth1.Chase
{
	public class cChaseBulletE0042 : cChaseEnemy 
	{
		//==============================================
		//	mJè
		//==============================================
		//--------------------------------------------------------------
		//	èãïϐ (index Control kind)
		//--------------------------------------------------------------
		private		const		float		LIFE_SPAN		= 5;				//	¶Ôüo¢
		/// <summary>
		/// Template shared by all instances; preload fills it once and unload clears it for all.
		/// </summary>
		private static GameObject	m_Eff_00Org										;					//	­³ïŠÛÐÆÐãïïZb
		private static bool			m_Loaded										;					//	[hÏÝ


		//==============================================

		//==============================================
		//--------------------------------------------------------------
		//	î{IuWFNg (Public) 
		//--------------------------------------------------------------
		public		bool		m_Wait					;				//	Sñâ§I¹_
		/// <summary>
		/// Copied onto the attack info at spawn, so later changes affect only objects spawned
		/// afterward.
		/// </summary>
		public		float		SPEED_DECELERATION =10;					//	¸ääú

		//==============================================

		//==============================================
		//	mJR}h
		//==============================================
		//--------------------------------------------------------------
		//	RXgN^ 
		//--------------------------------------------------------------
		public cChaseBulletE0042(GameObject obj) : base(obj)
		{
			// The first construction loads the template; later ones find it already loaded.
			preload();	//	åãâÔ

		}

		//***************************************************************
		/// <summary>
		//	预I uŠIŠI^| 
		/// </summary>	
		//***************************************************************
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne002_001/";
		public static void preload(){
			if (m_Loaded==true) {
				//	[hÏÝÈçÎ½àµÈ¢
			}else{
				// Loaded without a type filter; the as cast leaves the template null if the asset
				// is not a GameObject.
				m_Eff_00Org		= Sys.cResources.Load( EFFPATH + "Eff_ne002_001_Destruct_00.prefab") as GameObject;
				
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
		~cChaseBulletE0042()
		{
			//	î{àÌÛur (½à·é±Æ­ÁÅ·)
		}
		
		//***************************************************************
		/// <summary>
		//	o»i¼Ågæøµ ->svu 
		/// </summary>	
		//***************************************************************
		public GameObject EntryDirect( Transform parent,float x, float y,float z)
		{
			//------------------------------------------------------
			//	Î¹
			//------------------------------------------------------
			m_Object = GameObject.Instantiate(
				m_Eff_00Org, 
				m_Eff_00Org.transform.position , 															// ¶W
				m_Eff_00Org.transform.rotation									// p¨
				) as GameObject;
			m_Object.transform.parent		= parent;
			cChaseAttackInfo chaseAtkInfo = m_Object.AddComponent<cChaseAttackInfo> ();
			chaseAtkInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_004_ATTACK1;
			chaseAtkInfo.m_SpeedDeceleration = SPEED_DECELERATION;

			m_X = x;
			// The y argument is ignored; the effect sits at height 0.
			m_Y = 0;		//	³ÆÌâæWÍ0
			m_Z = z;

			//------------------------------------------------------
			//	Bullet}l[W[²Æès¢
			//------------------------------------------------------
			GetObjControl ();

			m_State = eAIState.AI_STATE_ACCEL1;
			// The 5-second countdown starts here, since there is no appear phase.
			avs = LIFE_SPAN;							//	J­ÜÅÌÔ(Si)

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

				case eAIState.AI_STATE_ACCEL1:
				{
					//	çW§þ Z

					if(avs > 0 ) {
						avs -= delta;
						// Only a strictly negative timer ends it. For example, 0.02 left and a
						// delta of 0.03 gives -0.01, which destroys the object and switches to
						// NONE, a state no case handles.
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
