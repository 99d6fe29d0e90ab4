/*
 * Shows a scaled attack-mark effect for about half a second in two timed phases. EntryDirect
 * clones the shared template, scales the controlled object and speeds up the animator so that
 * LIFE_TIME2 seconds of animation play within LIFE_TIME1. UpdateEnemy then counts down APPEAR,
 * returns the animator to normal speed for LIFE_TIME3 seconds in ACCEL1, and destroys the object.
 * No damage or distance work is done here.
 */
using UnityEngine;
/// <summary>
/// cChase enemy.
/// å¹å£pZ
/// </summary>

namespace Rebirth1.Chase
{
	public class cChaseBullet0855 : cChaseEnemy 
	{
		//==============================================
		//	mJè
		//==============================================
		//--------------------------------------------------------------
		//	èãïϐ (index Control kind)
		//--------------------------------------------------------------
		
		public		float		LIFE_TIME1		= 0.333333f;
		public		float		LIFE_TIME2		= 1.166666f;
		public		float		LIFE_TIME3		= 0.166666f;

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
		public 		cChaseEnemy	m_Parent					;		//	á÷ëÎÛi¾·¼ª½é©çAîðÆéj
		public		bool		m_Wait						;				//	Sñâ§I¹_

		//--------------------------------------------------------------
		//	î{àÛ (Private) 
		//--------------------------------------------------------------
		cMakeMap m_MakeMap;              //	
		/// <summary>
		/// First Animator under the clone. The prefab must have one, because EntryDirect sets its
		/// speed right away.
		/// </summary>
		Animator m_Anim;

		//==============================================

		//==============================================
		//	mJR}h
		//==============================================
		//--------------------------------------------------------------
		//	RXgN^ 
		//--------------------------------------------------------------
		public cChaseBullet0855(GameObject obj) : base(obj)
		{
			preload();	//	åãâÔ

		}

		//***************************************************************
		/// <summary>
		//	预I uŠIŠI^| 
		/// </summary>	
		//***************************************************************
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss022_Type001/";
		public static void preload(){
			if (m_Loaded==true) {
				//	[hÏÝÈçÎ½àµÈ¢
			}else{
				m_Eff_Org		= Sys.cResources.Load( EFFPATH+ "Eff_Boss022_Type001_NearAttack1_AttackMark_00.prefab",typeof(GameObject)) as GameObject;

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
		~cChaseBullet0855()
		{
			//	î{àÌÛur (½à·é±Æ­ÁÅ·)
		}
		//***************************************************************
		/// <summary>
		//	o»i¼Ågæøµ ->svu 
		/// </summary>	
		//***************************************************************
		public GameObject EntryDirect( Transform parent,float x, float y,float z,float scale)
		{
			//------------------------------------------------------
			//	Î¹
			//------------------------------------------------------
			if( m_Eff_Org == null ) {
				// Returns null without spawning when the template is missing, for example after
				// unload.
				return null;
			}
			m_Object = GameObject.Instantiate(
							m_Eff_Org, 
							m_Eff_Org.transform.position , 															// ¶W
							m_Eff_Org.transform.rotation									// p¨
				) as GameObject;
			m_Object.transform.parent		= parent;

			GameObject obj = cMakeMap.MapRoot;
			//------------------------------------------------------
			//	¦BnîY
			//------------------------------------------------------
			m_MakeMap				= obj.GetComponent<cMakeMap>();
			m_Anim					= m_Object.GetComponentInChildren<Animator>();

			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl ();
			// Uniform scale on the controlled object; for example, scale 2 doubles it on every
			// axis.
			m_ObjControl.transform.localScale = Vector3.one * scale;

			m_State = eAIState.AI_STATE_APPEAR;
			avs 	= LIFE_TIME1;				//	J­ÜÅÌÔ(Si)
			// With the defaults, 1.166666 / 0.333333 is about 3.5, so the animator runs 3.5 times
			// faster during APPEAR. LIFE_TIME1 must be non-zero.
			m_Anim.speed		= LIFE_TIME2 / (LIFE_TIME1);
			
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
					if(avs > 0 ) {
						avs -= delta;
					}
					// The <= test lets a timer that lands exactly on zero still advance. A
					// LIFE_TIME1 of zero or less advances on the first update.
					if( avs<=0 ) {
						m_State = eAIState.AI_STATE_ACCEL1;
						m_Anim.speed		= 1.0f;
						// ACCEL1 plays the rest at normal speed for LIFE_TIME3, so the defaults
						// give about 0.5 seconds in total.
						avs = LIFE_TIME3;
					}
				}
				break;

				case eAIState.AI_STATE_ACCEL1:
				{
					if(avs > 0 ) {
						avs -= delta;
					}
					if( avs<=0 ) {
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
	

		/// <summary>
		/// Cuts the current phase to 0.001 seconds. In APPEAR the mark still moves on to ACCEL1 and
		/// plays its LIFE_TIME3 tail; in ACCEL1 it is destroyed on the next update.
		/// </summary>
		public void KillSoon() {
			avs = 0.001f;
		}

	}
}
