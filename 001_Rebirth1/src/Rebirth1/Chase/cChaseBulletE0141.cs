/*
 * Shows a stationary burst effect at the given position for LIFE_SPAN seconds. EntryDirect clones
 * the shared template and leaves it in APPEAR. The first update starts the 4-second timer, and
 * later updates count it down and destroy the object. Kill shortens a running timer so the burst
 * ends on the next update. No attack info is attached, and the position is not changed after
 * spawn.
 */
using UnityEngine;
/// <summary>
/// cChase enemy.
/// å¹å£pZ
/// </summary>

namespace Rebirth1.Chase
{
	public class cChaseBulletE0141 : cChaseEnemy 
	{
		//==============================================
		//	mJè
		//==============================================
		//--------------------------------------------------------------
		//	èãïϐ (index Control kind)
		//--------------------------------------------------------------
		private		const		float		LIFE_SPAN		= 4;			//	¶Ôüo¢
		
		private		const		float		SPEED_Y			= 10;				//	Å¶¸ääiàªæÉEá¢éjI
		private		const		float		BULLET_SPEEDY	= 2;				//	e¸ääÊ
		private		const		float		BULLET_SPEED	= 10;				//	¾àªJnÅÌÞÅ¬x
		private		const		float		BULLET_CYCLE	= 2.5f;			//	Ü¶éÜÅÉsãJn
		private		const		float		BULLET_SCALE_WAIT=1;
		private		const		float		WALL_LIMIT		= 2.7f;				//	Ü¶éÜÅÉsãJn
		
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

		//==============================================
		public void Kill() {
			// Only a running timer is shortened; 0.01 ends the burst on the next update whose
			// delta exceeds 0.01 seconds. If Kill is called before the first update, APPEAR still
			// overwrites the timer with LIFE_SPAN.
			if(avs > 0 ) {
				avs = 0.01f;
			}
		}

		//==============================================
		//==============================================
		//	mJR}h
		//==============================================
		//--------------------------------------------------------------
		//	RXgN^ 
		//--------------------------------------------------------------
		public cChaseBulletE0141(GameObject obj) : base(obj)
		{
			// The first construction loads the template; later ones find it already loaded.
			preload();	//	åãâÔ
		}
		//***************************************************************
		/// <summary>
		//	预I uŠIŠI^| 
		/// </summary>	
		//***************************************************************
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_001/";
		public static void preload(){
			if (m_Loaded==true) {
				//	[hÏÝÈçÎ½àµÈ¢
			}else{
				// Loads the burst template on the first call; it stays until unload clears it.
				m_Eff_00Org		= Sys.cResources.Load( EFFPATH + "Eff_en005_001_Burst_01.prefab",typeof(GameObject)) as GameObject;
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
		~cChaseBulletE0141()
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
			m_X = x;
			m_Y = y;
			m_Z = z;
			//------------------------------------------------------
			//	Bullet}l[W[²Æès¢
			//------------------------------------------------------
			GetObjControl ();
			
			// The timer is not set here; APPEAR sets it on the first update.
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

					// The 4-second lifetime counts down from the update after this one.
					avs = LIFE_SPAN;			//	J­ÜÅÌÔ(Si)
				}
				break;

				case eAIState.AI_STATE_ACCEL1:
				{
					
					if(avs > 0 ) {
						avs -= delta;
						// Only a strictly negative timer ends it. For example, 0.005 left after
						// Kill and a delta of 0.016 gives -0.011, which destroys the object and
						// switches to NONE, a state no case handles.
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
