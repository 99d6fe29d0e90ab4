/*
 * Shows an explosion effect that also carries attack data: a cChaseAttackInfo of kind
 * ENEMY_072_ATTACK1 with SPEED_DECELERATION attached, readable by code that inspects the object.
 * The prefab is loaded once into a static slot. EntryDirect instantiates and scales it, and
 * UpdateEnemy removes it after LIFE_TIME seconds or when the race closes. cChaseBulletE0722
 * creates these and sets BOMB_SCALE before calling EntryDirect.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using Sys;

    //-------------------------------------------------------
    //
    //	cChaseBulletE0723.cs
    //
    //-------------------------------------------------------
    public class cChaseBulletE0723 : cChaseEnemy
	{
		private	static	bool		s_Loaded				= false;
		private	static	GameObject	s_Eff_00Org;


		private	float				m_lifeTime;


		public	float				SPEED_DECELERATION		= 10;
		
		public	float				BOMB_SCALE				= 1f;
		public	float				LIFE_TIME				= 3f;

		//-----------------------------------------
		// コンストラクタ.
		//-----------------------------------------
		public cChaseBulletE0723( GameObject obj ) : base( obj )
		{
			preload();
		}

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		private static  string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne018_001/";

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		public  static  void preload()
		{
			// Every constructor calls this; the flag limits it to one load until unload resets it.
			if( s_Loaded == false )
			{
				s_Eff_00Org = cResources.Load( EFFPATH + "Eff_ne018_001_Destruct_00.prefab", typeof( GameObject ) ) as GameObject;
				s_Loaded = true;
			}
		}

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		public  static  void unload()
		{
			s_Eff_00Org	= null;
			s_Loaded = false;
		}

		//-----------------------------------------
		// デストラクタ.
		//-----------------------------------------
		~cChaseBulletE0723()
		{
		}

		//-----------------------------------------
		// エネミー弾発生処理.
		//-----------------------------------------
		public override GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// With no prefab, no effect is made: the method returns null and m_Object stays unset.
			if( s_Eff_00Org == null )
			{
				return null;
			}

			m_Object			=	GameObject.Instantiate( s_Eff_00Org, s_Eff_00Org.transform.position, s_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			m_lifeTime			=	LIFE_TIME;

			// Multiplies the prefab's scale rather than replacing it: a prefab scale of 1.5 with
			// BOMB_SCALE 2 gives 3.
			m_Object.transform.localScale	*=	BOMB_SCALE;

			// The attack info copies this instance's fields at entry, so later changes to
			// SPEED_DECELERATION do not reach it.
			cChaseAttackInfo	pAtackInfo	=	m_Object.AddComponent<cChaseAttackInfo>();
			pAtackInfo.m_Kind				=	cChaseStageParam.eStageParamKind.ENEMY_072_ATTACK1;
			pAtackInfo.m_SpeedDeceleration	=	SPEED_DECELERATION;


			return m_Object;
		}

		//-----------------------------------------
		// エネミー更新.
		//-----------------------------------------
		public override void UpdateEnemy( float px, float pz )
		{
			if( m_Object == null )
			{
				return;
			}

			if( m_MakeMap != null && m_MakeMap.IsRaceStatClosing() )
			{
				DestroyEffect();
				return;
			}

			// The default lifetime is 3 s; destruction clears m_Object, so the early return at the
			// top stops further work.
			m_lifeTime	-=	Time.deltaTime;
			if( m_lifeTime < 0 )
			{
				DestroyEffect();
				return;
			}
		}

		//-----------------------------------------
		//
		//-----------------------------------------
		public	void	DestroyEffect()
		{
			GameObject.Destroy( m_Object );
			m_Object	=	null;
		}
	}
}
