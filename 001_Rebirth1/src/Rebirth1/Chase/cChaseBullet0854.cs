/*
 * Drives a short-lived ice burst from a boss attack through two timed phases. EntryDirect clones a
 * prefab template that every instance shares, attaches attack info and starts directly in ACCEL1
 * with a one-second timer. While that timer runs, UpdateEnemy lowers the boss behaviour's shared
 * DistanceMin toward the player's distance and may roll a Freeze ailment. When the timer expires,
 * the child collider is disabled and ACCEL2 waits FADE_TIME seconds before destroying the object.
 * EntryDirect needs preload to have loaded the template first.
 */
using UnityEngine;
/// <summary>
/// cChase enemy.
/// å¹å£pZ
/// </summary>

namespace Rebirth1.Chase
{
	public class cChaseBullet0854 : cChaseEnemy 
	{
		//==============================================
		//	mJè
		//==============================================
		//--------------------------------------------------------------
		//	èãïϐ (index Control kind)
		//--------------------------------------------------------------
		private		const		float		LAND_Y			= 0.3f;				//	}Y®¬
		private		const		float		WALL_Y			= 2.5f;				//	ÇÉÔÂ©Á½ço¢(äñKv©H)
		private		const		float		LIFE_SPAN		= 1f;				//	¶Ôüo¢
		private		const		float		FADE_TIME		= 5f;				//	½`é(½`³¹é)Ày­½ÂÝ

		/// <summary>
		/// Template shared by all instances; preload fills it once and unload clears it for all.
		/// </summary>
		private static GameObject	m_Eff_00Org										;					//	­³ïŠÛÐÆÐãïïZb
		private static bool			m_Loaded										;					//	[hÏÝ


		private cBoss085Behaviour	m_Beh											;				//	{XU®ìÆü{
		
		/// <summary>
		/// First child collision object found. Its collider's enabled flag gates distance tracking,
		/// and ACCEL1's end switches it off.
		/// </summary>
		GameObject m_Bomb;                                               // Ì«óU»èL[I[uWFNg

		//==============================================

		//--------------------------------------------------------------
		//	RXgN^ 
		//--------------------------------------------------------------
		public cChaseBullet0854(GameObject obj) : base(obj)
		{
			// The first construction loads the template; later ones find it already loaded.
			preload();	//	åãâÔ

		}

		//***************************************************************
		/// <summary>
		//	预I uŠIŠI^| 
		/// </summary>	
		//***************************************************************
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss022_Type001/";
		/// <summary>
		/// Loads the template once; later calls are skipped until unload resets m_Loaded.
		/// </summary>
		public static void preload(){
			if (m_Loaded==true) {
				//	[hÏÝÈçÎ½àµÈ¢
			} else {
				m_Eff_00Org		= Sys.cResources.Load( EFFPATH+ "Eff_Boss022_Type001_IceSwordBurst_00.prefab",typeof(GameObject)) as GameObject;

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
		~cChaseBullet0854()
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
			//------------------------------------------------------
			//	ResorceÛur
			//------------------------------------------------------
			cChaseAttackInfo chaseAtkInfo = m_Object.AddComponent<cChaseAttackInfo> ();
			chaseAtkInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
			// The stage parameter is truncated to int before it is stored, for example 2.7 becomes
			// 2.
			chaseAtkInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E);
			m_Object.transform.parent		= parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

            //------------------------------------------------------
            //	Bullet}l[W[²Æès¢
            //------------------------------------------------------
            GetObjControl ();

            // There is no appear phase, so the first update already tracks distance.
            m_State = eAIState.AI_STATE_ACCEL1;
            //------------------------------------------------------
            //	e
            //------------------------------------------------------
            m_Beh	= (cBoss085Behaviour)m_MakeMap.GetBossBehaviour();

			//------------------------------------------------------
			//	jÌ«ó
			//------------------------------------------------------
			cChaseCollision bombCol		= m_Object.GetComponentInChildren<cChaseCollision>();
			// Without a collision child, m_Bomb stays null and no distance is tracked, though the
			// ailment roll and the timers still run.
			if(bombCol != null) {
				m_Bomb	= bombCol.gameObject;
			}
			
			// avs is the ACCEL1 timer here; it is reloaded with FADE_TIME for ACCEL2.
			avs = LIFE_SPAN;							//	J­ÜÅÌÔ(Si)

			return m_Object;
		}
		//***************************************************************
		//  îØèú 
		//***************************************************************
		public override void UpdateEnemy(float px, float pz)
		{
			//------------------------------------------------------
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
					//	sZ
					if( m_Beh.DistanceMin >0 ) {
						//------------------------------------------------------
						//	Û
						//------------------------------------------------------
						if( m_Bomb != null && m_MakeMap.PlayerInvincible==false) {
							// The bomb object must carry a Collider; its enabled flag decides
							// whether this burst still measures distance.
							Collider	col		= m_Bomb.GetComponent<Collider>();
							if(col.enabled == true) {
								//	»ÝeigÛ
								float wayScale = m_MakeMap.GetLaneSize();
								float wayHeight   = LAND_Y;
								float x     = m_X * wayScale;
								float z     = m_Z * wayHeight;
								//
								float x2    = m_MakeMap.GetPlayerX() * wayScale;
								float y2    = m_MakeMap.GetPlayerY();
								float z2    = m_MakeMap.GetPlayerZ() * wayHeight;
								// Example: lane size 1.2, m_X 1 and player X 0 give dx -1.2; m_Z
								// 10 and player Z 12 give dz 0.6. With equal heights the distance
								// is about 1.34.
								Vector3 vecPL		= new Vector3(x2 - x, y2 - m_Y, z2 - z);

								float res			= vecPL.magnitude;
								if( m_Beh.DistanceMin > res) {
									m_Beh.DistanceMin = res;
								}
							}
						}
						//------------------------------------------------------
						//	e[u®_[W
						//------------------------------------------------------
						if(m_MakeMap.DamageCameraCount > 0 && m_Beh.DistanceMin > 0) {
							// The following block zeroes DistanceMin whenever DamageCameraCount is
							// positive, so this Freeze roll with the ATK_E values runs at most
							// once until DistanceMin is positive again. A roll below the ill rate
							// applies the ailment.
							float		illMark	= cChaseAttackInfo.GetPlayerIllRate( m_Beh.ATK_E_SLIP_RATE,GameEnum.Element.Freeze );
							float		val	= Random.Range(0f,100f);
							
							if(val < illMark) {
								cChasePlayer.SetIllTime(	(int)GameEnum.Element.Freeze 
													  ,		m_Beh.ATK_E_SLIP_TIME				);

								cChasePlayer.SetIllInterval((int)GameEnum.Element.Freeze 
													  ,		m_Beh.ATK_E_SLIP_INTERVAL			);

								float	damage		= cChaseAttackInfo.GetPlayerIllDamage( (long)m_Beh.ATK_E_SLIP_DAMAGE,GameEnum.Element.Freeze );
								cChasePlayer.SetIllDamage(	(int)GameEnum.Element.Freeze 
													,	damage												);
							}
						}
						//------------------------------------------------------
						//	_[WÅ§wK¸I¢
						//------------------------------------------------------
						if(m_MakeMap.DamageCameraCount>0 || m_MakeMap.BarrierWaitCount>0) {
							// Zeroing DistanceMin stops distance tracking and the ailment roll for
							// every bullet reading the same boss behaviour.
							m_Beh.DistanceMin = 0;
						}
					}
					//------------------------------------------------------
					//	e
					//------------------------------------------------------
					if(avs > 0 ) {
						float backup = avs;
						avs -= delta;
						//------------------------------------------------------
						//	¤èJn¨©æ¤ÌÌ«ó³¹é
						//	nª©¤ÉnÊªÚ·æ¤É³¹é
						//------------------------------------------------------
						if(avs < 0 ) {
							// ACCEL1 lasts LIFE_SPAN (1 s) and ACCEL2 lasts FADE_TIME (5 s), so an
							// undisturbed burst lives about 6 seconds.
							avs = FADE_TIME;
							m_State = eAIState.AI_STATE_ACCEL2;
							//------------------------------------------------------
							//	ÌÁ·
							//------------------------------------------------------
							if(m_Bomb != null) {
								Collider	col		= m_Bomb.GetComponent<Collider>();
								// Disabling the collider ends distance tracking for this burst;
								// ACCEL2 does no damage or distance work.
								col.enabled 		= false;
							}
						}
					}
					
				}
				break;

				case eAIState.AI_STATE_ACCEL2:
				{
					if(avs > 0 ) {
						avs -= delta;
						// Destroys the object and drops its references. NONE matches no case, so
						// later updates do nothing.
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
