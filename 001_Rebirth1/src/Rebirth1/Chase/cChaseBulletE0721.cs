/*
 * Shows a timed marker effect from a prefab that is loaded once into a static slot shared by all
 * instances. EntryDirect instantiates the effect under the given parent, sets the position fields
 * and scales the control object by BOMB_SCALE. UpdateEnemy then removes the effect when the race
 * enters its closing state or once LIFE_TIME seconds have passed. EntryDirect reads BOMB_SCALE and
 * LIFE_TIME, so any change to them must come before that call.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using Sys;

    //-------------------------------------------------------
	//
	//	cChaseBulletE0721.cs
	//
	//-------------------------------------------------------
	public class cChaseBulletE0721 : cChaseEnemy
	{
		private	static	bool		s_Loaded				= false;
		private	static	GameObject	s_Eff_00Org;


		private	float				m_lifeTime;


		public	float				SPEED_DECELERATION		= 10;
		public	float				LIFE_TIME				= 10f;
		
		public	float				BOMB_SCALE				= 1f;

		//-----------------------------------------
		// コンストラクタ.
		//-----------------------------------------
		public cChaseBulletE0721( GameObject obj ) : base( obj )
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
				s_Eff_00Org = cResources.Load( EFFPATH + "Eff_ne018_001_DestructMark_00.prefab", typeof( GameObject ) ) as GameObject;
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
		~cChaseBulletE0721()
		{
		}

		//-----------------------------------------
		// エネミー弾発生処理.
		//-----------------------------------------
		public override GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// Returns null without creating anything when the prefab is not loaded.
			if( s_Eff_00Org == null )
			{
				return null;
			}

			m_Object = GameObject.Instantiate( s_Eff_00Org, s_Eff_00Org.transform.position, s_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			// The scale is set outright on m_ObjControl, which GetObjControl must fill first;
			// BOMB_SCALE 2 gives (2,2,2) whatever the prefab's scale.
			m_ObjControl.transform.localScale	=	Vector3.one * BOMB_SCALE;

			m_lifeTime	=	LIFE_TIME;

			return m_Object;
		}

		//-----------------------------------------
		// エネミー更新.
		//-----------------------------------------
		public override void UpdateEnemy( float px, float pz )
		{
			// After DestroyEffect, m_Object is null, so later updates do nothing.
			if( m_Object == null )
			{
				return;
			}

			if( m_MakeMap != null && m_MakeMap.IsRaceStatClosing() )
			{
				DestroyEffect();
				return;
			}

			// With LIFE_TIME 10 at 60 frames per second, the effect lasts about 600 frames.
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
