/*
 * Spawns and runs one elemental pillar bullet for the enemy whose behaviour is mbChaseEnemy068.
 * preload fills a static cache once, and unload clears it; the cache holds four pillar prefabs
 * indexed by element and one crash effect. EntryDirect instantiates the matching pillar, places
 * it, reads the collision radii used later, and links itself to the behaviour for audio and hit
 * reporting. Each UpdateEnemy slides the pillar toward lower Z, counts down its lifetime and tests
 * a flat distance against the player. A fire-type materia attack can break an ice pillar once in
 * HitSignal, which swaps it for the crash effect; SetEnemyDead cuts the behaviour link.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using Sys;

    //-------------------------------------------------------
	//
	//	cChaseBulletE0682.cs
	//
	//-------------------------------------------------------
	public class cChaseBulletE0682 : cChaseEnemy
	{
		private   const float LIFE_TIME = 3f;

		/// <summary>
		/// Values double as indices into m_Eff_02Org, so their order must match the prefab order in
		/// preload; ELEMENT_MAX is the count used for the range check in createElementPillar.
		/// </summary>
		private enum eElement
		{
			FIRE,
			ICE,
			THUNDER,
			WIND,

			ELEMENT_MAX
		}

		private mbChaseEnemy068 m_beh;

		/// <summary>
		/// Shared by all instances; index 0..3 follows eElement.
		/// </summary>
		private static GameObject[] m_Eff_02Org;
		private static GameObject m_Eff_03Org;
		private static bool m_Loaded = false;

		private float m_lifeTime;
		/// <summary>
		/// Set when the ice prefab was chosen; only ice pillars react in HitSignal.
		/// </summary>
		private bool m_isIcePillar;
		/// <summary>
		/// Makes HitSignal act at most once per pillar.
		/// </summary>
		private bool m_crushedIcePillar;

		public float SPEED_DECELERATION = 10f;
		public float BULLET_SPEED = 6f;

		private string WILL_RENDER_TARGET = "col";
		/// <summary>
		/// Defaults used when EntryDirect finds no matching collider; their sum is the hit
		/// distance, 3 with these values.
		/// </summary>
		private float m_Radius = 2f;
		private float m_playerCollisionRadius = 1f;

		public float PILLAR_SPEED = 3f;


		//-----------------------------------------
		// コンストラクタ.
		//-----------------------------------------
		public cChaseBulletE0682( GameObject obj ) : base( obj )
		{
			preload();
		}

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		private static  string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne017_001/";

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		public  static  void preload()
		{
			// Every constructor calls this, so the flag keeps the prefabs from loading again until
			// unload resets it.
			if( !m_Loaded )
			{
				m_Eff_02Org = new GameObject[4];
				m_Eff_02Org[0] = cResources.Load( EFFPATH + "Eff_ne017_001_NearFireWall_00.prefab" )as GameObject;
				m_Eff_02Org[1] = cResources.Load( EFFPATH + "Eff_ne017_001_NearIceWall_00.prefab" ) as GameObject;
				m_Eff_02Org[2] = cResources.Load( EFFPATH + "Eff_ne017_001_ThunderPillar_00.prefab" ) as GameObject;
				m_Eff_02Org[3] = cResources.Load( EFFPATH + "Eff_ne017_001_Tornado_00.prefab" ) as GameObject;

				m_Eff_03Org = cResources.Load( EFFPATH + "Eff_ne017_001_NearIceWallCrash_00.prefab" ) as GameObject;

				m_Loaded = true;
			}
		}

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		public  static  void unload()
		{
			if( m_Eff_02Org != null )
			{
				for( int i = 0 ; i < 4 ; i++ )
				{
					m_Eff_02Org[i] = null;
				}
				m_Eff_02Org = null;
			}

			m_Loaded = false;
		}

		//-----------------------------------------
		// デストラクタ.
		//-----------------------------------------
		~cChaseBulletE0682()
		{
		}

		//-----------------------------------------
		// エネミー弾発生処理.
		//-----------------------------------------
		public GameObject EntryDirect( Transform parent, float x, float y, float z, int element, float pillarSpeed, mbChaseEnemy068 beh )
		{
			PILLAR_SPEED = pillarSpeed;
			// The behaviour is stored before anything else because the audio lookup and every hit
			// check read it later.
			m_beh = beh;

			createElementPillar( element );

			// Null when the prefab cache is empty or element is outside 0..3; the caller gets null
			// and nothing else is set up.
			if( m_Object == null )
			{
				return null;
			}

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			Transform[]	pTransformArray;
			pTransformArray = m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform pTransform in pTransformArray )
			{
				if( pTransform.name == "bomb" )
				{
					// If several children are named "bomb", the last one found becomes the
					// emitter.
					m_Emitter	=	pTransform.gameObject;
				}
				else if( pTransform.name == WILL_RENDER_TARGET )
				{
					pTransform.gameObject.AddComponent<cChaseWillRender>();
				}
			}

            cChaseEnemyInfo pChaseEnemyInfo;
			// The info component points back to this instance, so code holding only the GameObject
			// can reach the bullet.
			pChaseEnemyInfo = (cChaseEnemyInfo)m_Object.AddComponent( typeof( cChaseEnemyInfo ) );
			pChaseEnemyInfo.m_Enemy = this;

			avt = 100000000;

            m_State = eAIState.AI_STATE_APPEAR;
			// Lifetime restarts at 3 s; UpdateEnemy destroys the object once it drops below zero.
			m_lifeTime = LIFE_TIME;

			if( m_beh != null )
			{
				m_beh.SetBullet0682( this );
				m_beh.PlayAudio( selectElementAudioName( element ), null );
			}

			CapsuleCollider[] pColliderArray = m_Object.GetComponentsInChildren<CapsuleCollider>();
			foreach( CapsuleCollider pCollider in pColliderArray )
			{
				if( pCollider.gameObject.name == "bomb" )
				{
					// The hit radius comes from the pillar's "bomb" capsule; a capsule radius of
					// 1.5 replaces the default 2.
					m_Radius = pCollider.radius;
				}
			}

			BoxCollider[] pBoxColliderArray = m_MakeMap.GetPlayerBody().GetComponentsInChildren<BoxCollider>();
			foreach( BoxCollider pCollider in pBoxColliderArray )
			{
				if( pCollider.gameObject.name == "bikecollisionU" )
				{
					// Half the box depth is used as the player's radius; a depth of 1.2 gives 0.6.
					m_playerCollisionRadius = pCollider.size.z * 0.5f;
				}
			}

			return m_Object;
		}

		//------------------------------------------
		//
		//------------------------------------------
		private string	selectElementAudioName( int element )
		{
			// The int is cast to eElement, and values outside FIRE..WIND fall through to an empty
			// name. m_beh must be non-null, which EntryDirect checks before calling.
			switch( ( eElement )element )
			{
			case eElement.FIRE:	return m_beh.SE_PILLAR_FIRE;
			case eElement.ICE:	return m_beh.SE_PILLAR_ICE;
			case eElement.THUNDER:	return m_beh.SE_PILLAR_THUNDER;
			case eElement.WIND:	return m_beh.SE_PILLAR_WIND;
			}

			return string.Empty;
		}

		//------------------------------------------
		//
		//------------------------------------------
		private void createElementPillar( int element )
		{
			m_Object	=	null;

			if( m_Eff_02Org == null )
			{
				Logger.error( "m_Eff_02Org == null" );
				return;
			}

			// Bounds check before indexing: element 1 picks m_Eff_02Org[1] and marks the pillar as
			// ice; 4 or -1 gives no object.
			GameObject	pElementOrg	=	( element >= 0 && element < ( int )eElement.ELEMENT_MAX ) ? m_Eff_02Org[element] : null;
			if( pElementOrg == null )
			{
				return;
			}

			// The pillar is created at the prefab's own position and rotation; EntryDirect then
			// parents it and sets m_X, m_Y and m_Z.
			m_Object	=	GameObject.Instantiate( pElementOrg, pElementOrg.transform.position, pElementOrg.transform.rotation ) as GameObject;
			m_isIcePillar	=	( ( eElement )element ) == eElement.ICE;
		}

		//-----------------------------------------
		// エネミー更新.
		//-----------------------------------------
		public override void UpdateEnemy( float px, float pz )
		{
			m_lifeTime -= Time.deltaTime;
			// The pillar moves toward lower Z at PILLAR_SPEED units per second; at 3 it covers
			// about 9 units over the 3 s lifetime.
			m_Z -= PILLAR_SPEED * Time.deltaTime;
			if( m_lifeTime < 0 )
			{
				GameObject.Destroy( m_Object );
			}

			checkHitForPlayer();
		}

		//------------------------------------------
		//
		//------------------------------------------
		private void checkHitForPlayer()
		{
			if( m_beh == null )
			{
				return;
			}

			// Hits are reported only while DamageCameraCount is positive.
			if( m_MakeMap.DamageCameraCount <= 0f )
			{
				return;
			}

			Vector3	pDistance	=	m_MakeMap.GetPlayer().transform.position - m_Object.transform.position;
			// Height is dropped so only the ground-plane distance counts; with radii 2 and 1, a
			// player 2.9 units away is hit and one 3 units away is not.
			pDistance.y	=	0f;

			if( pDistance.magnitude < m_Radius + m_playerCollisionRadius )
			{
				m_beh.SetHitThrowBomb();
			}
		}

		//------------------------------------------
		//
		//------------------------------------------
		public void SetEnemyDead()
		{
			// With m_beh null, checkHitForPlayer returns early and HitSignal plays no sound.
			m_beh	=	null;
		}

		//-----------------------------------------
		// 破壊されたらシグナルを受け取り、終了する.
		//-----------------------------------------
		public override void HitSignal( cChaseCollision cc )
		{
			// Only ice pillars react, and only to the first signal: the flag is set before the
			// attacker is checked, so a non-fire hit also uses up the single chance.
			if( !m_isIcePillar || m_crushedIcePillar )
			{
				return;
			}

			m_crushedIcePillar	=	true;

			cChaseAttackInfo	pAttackerInfo	=	cChaseAttackInfo.GetFromParent( cc.m_OtherObject );
			if( pAttackerInfo == null )
			{
				return;
			}
			if( pAttackerInfo.m_NoHit )
			{
				return;
			}
			if( pAttackerInfo.m_Kind != cChaseStageParam.eStageParamKind.MATERIA_ATTACK )
			{
				return;
			}

			// Only FIRE, FIRA and FIRAGA materia actions break the pillar.
			if( pAttackerInfo.m_MateriaAction != GM.eMateriaAction.FIRE &&
				pAttackerInfo.m_MateriaAction != GM.eMateriaAction.FIRA &&
				pAttackerInfo.m_MateriaAction != GM.eMateriaAction.FIRAGA )
			{
				return;
			}

			GameObject.Destroy( m_Object );

			if( m_Eff_03Org == null )
			{
				return;
			}

			// The crash effect replaces m_Object, so later updates move and time out the crash
			// effect instead of the pillar; this code sets no parent for it and leaves it at the
			// prefab's own transform.
			m_Object = GameObject.Instantiate( m_Eff_03Org, m_Eff_03Org.transform.position, m_Eff_03Org.transform.rotation ) as GameObject;

			if( m_beh != null )
			{
				m_beh.PlayAudio( m_beh.SE_PILLAR_ICE_CRUSH, m_Object );
			}
		}
	}
}
