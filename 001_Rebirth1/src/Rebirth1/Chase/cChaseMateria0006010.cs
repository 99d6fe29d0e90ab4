/*
 * Builds a blizzard effect around the player: a parent object holding several evenly rotated
 * copies of one of five prefabs. The materia id given to the constructor picks the prefab slot,
 * the number of copies and the lifetime, and loads only that slot. UpdateEnemy keeps the effect's
 * position on the player each tick and counts the lifetime down. When the lifetime ends it
 * destroys the effect and sets m_Done on the owning cChaseMateria0006Beh, which lets that
 * behaviour fire its next shot.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Duel;

namespace Rebirth1.Chase {
	//*****************************************************************
	public class cChaseMateria0006010 : cChaseEnemy {
		private const float ERASE_TIME = 1.5f;

		private const float HORMING_RATE		= 1.0f;
		private const float BULLET_SPEED1		= 30.0f;

		private const float ANGLE_RANGE			= 60.0f;
		private const float WALL_LIMIT			= 2.7f;
		private const float BULLET_CYCLE		= 1.0f;
		private const float BULLET_SCALE_WAIT	= 1.0f;
		private const float EARTH_Y				= 0.5f;

		private cChaseMateria0006Beh m_Beh;
		private eMateriaBranch m_MateriaBranch;
		private eMateria m_ID;

		private float m_BulletSpeed;
		private float m_AddX, m_AddY, m_AddZ;

		private bool m_TargetIsBoss;
		private cChaseEnemy m_Target;
		private float m_TargetX;
		private float m_TargetY;
		private float m_TargetZ;
		private float m_TargetYOfs;

		private AudioSource m_AudioSource;

		/// <summary>
		/// Set in the constructor. EntryDirect spawns m_Type + 1 copies; the value stays 0 for an
		/// id outside the switch.
		/// </summary>
		private int m_Type;
		private float m_LifeTime = 7.0f;
		private float BULLET_SCALE_X = 2.6f;
		private float BULLET_SCALE_Y = 1.0f;
		private float BULLET_SCALE_Z = 0.3f;
		private int m_PrefabIndex = -1;

		public cChaseMateria0006010(GameObject obj, eMateria id, cChaseMateria0006Beh beh)
		    : base(obj) {
			m_Beh = beh;
			m_ID = id;

			m_PrefabIndex = -1;
			m_Type = 0;
			// Each id family (01, 02, 03) fixes m_Type at 1, 2 or 3. The suffix picks prefab slot
			// 0 to 4 and a lifetime from 3.0 s to 5.0 s in 0.5 s steps; for example, Blizzard02_03
			// gives slot 2, type 2 and 4.0 s.
			switch(m_ID) {
				case eMateria.Blizzard01:
					m_PrefabIndex = 0;
					m_Type = 1;
					m_LifeTime = 3.0f;
					break;
				case eMateria.Blizzard01_02:
					m_PrefabIndex = 1;
					m_Type = 1;
					m_LifeTime = 3.5f;
					break;
				case eMateria.Blizzard01_03:
					m_PrefabIndex = 2;
					m_Type = 1;
					m_LifeTime = 4.0f;
					break;
				case eMateria.Blizzard01_04:
					m_PrefabIndex = 3;
					m_Type = 1;
					m_LifeTime = 4.5f;
					break;
				case eMateria.Blizzard01_05:
					m_PrefabIndex = 4;
					m_Type = 1;
					m_LifeTime = 5.0f;
					break;
				case eMateria.Blizzard02:
					m_PrefabIndex = 0;
					m_Type = 2;
					m_LifeTime = 3.0f;
					break;
				case eMateria.Blizzard02_02:
					m_PrefabIndex = 1;
					m_Type = 2;
					m_LifeTime = 3.5f;
					break;
				case eMateria.Blizzard02_03:
					m_PrefabIndex = 2;
					m_Type = 2;
					m_LifeTime = 4.0f;
					break;
				case eMateria.Blizzard02_04:
					m_PrefabIndex = 3;
					m_Type = 2;
					m_LifeTime = 4.5f;
					break;
				case eMateria.Blizzard02_05:
					m_PrefabIndex = 4;
					m_Type = 2;
					m_LifeTime = 5.0f;
					break;
				case eMateria.Blizzard03:
					m_PrefabIndex = 0;
					m_Type = 3;
					m_LifeTime = 3.0f;
					break;
				case eMateria.Blizzard03_02:
					m_PrefabIndex = 1;
					m_Type = 3;
					m_LifeTime = 3.5f;
					break;
				case eMateria.Blizzard03_03:
					m_PrefabIndex = 2;
					m_Type = 3;
					m_LifeTime = 4.0f;
					break;
				case eMateria.Blizzard03_04:
					m_PrefabIndex = 3;
					m_Type = 3;
					m_LifeTime = 4.5f;
					break;
				case eMateria.Blizzard03_05:
					m_PrefabIndex = 4;
					m_Type = 3;
					m_LifeTime = 5.0f;
					break;
			}
			// Only the chosen slot is loaded; an id outside the switch keeps index -1 and loads
			// nothing.
			if(m_PrefabIndex >= 0) {
				preload(m_PrefabIndex);
			}
			// Overwrites the initial 2.6 with the lane size read from m_MakeMap, so the
			// initializer value does not survive construction.
			BULLET_SCALE_X		= m_MakeMap.GetLaneSize();
			BULLET_SCALE_Z		= 0.3f;
		}

		//***** s_BulletOrgs
		private static GameObject[] s_BulletOrgs = null;
		/// <summary>
		/// Slots 0 to 4 hold the _01 to _05 prefabs and match m_PrefabIndex; all three id families
		/// share them.
		/// </summary>
		private static string[] s_Paths = {
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Blizzard01/Blizzard01_01.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Blizzard01/Blizzard01_02.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Blizzard01/Blizzard01_03.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Blizzard01/Blizzard01_04.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Blizzard01/Blizzard01_05.prefab",
		};

		//-----------------------------------------------------------------
		public static void preload(int index) {
			// Asks cChaseMateriaMisc.loadPrefab to fill one slot of the shared array from the
			// matching path.
			cChaseMateriaMisc.loadPrefab(ref s_BulletOrgs, s_Paths, index);
		}

		//-----------------------------------------------------------------
		public static void unload() {
			cChaseMateriaMisc.unloadPrefab(ref s_BulletOrgs);
		}

		~cChaseMateria0006010() {
		}

		//-----------------------------------------------------------------
		public override GameObject EntryDirect(Transform parent, float x, float y, float z) {
			//--- エネミー初期値
			m_X = x;	//初期位置
			m_Y = y;
			m_Z = z;

			// Needs an id from the constructor's switch, so that m_PrefabIndex names a loaded
			// slot.
			GameObject org = s_BulletOrgs[m_PrefabIndex];
			
			// An empty parent holds the copies, so destroying m_Object later removes all of them
			// at once.
			m_Object = new GameObject("blizzard");
			m_Object.transform.parent = parent;
			// Spawns m_Type + 1 copies turned evenly about Y. Type 1 gives 2 copies at 0 and 180
			// degrees; type 3 gives 4 copies at 0, 90, 180 and 270.
			for(int i2=m_Type+1, i=0; i<i2; i++) {
				GameObject obj = (GameObject)Object.Instantiate(org, org.transform.position, org.transform.rotation);
				obj.transform.parent = m_Object.transform;
				obj.transform.localEulerAngles = new Vector3(0, i * 360.0f / i2, 0);
				
			}
			
			SetCollisionSingleHit(false);
			GetObjControl();

			//--- 初期状態設定
			m_State = eAIState.AI_STATE_APPEAR;

			return(m_Object);
		}

		//-----------------------------------------------------------------
		public override void UpdateEnemy(float px, float pz) {
			float at = Time.deltaTime;
			bool ret = false;
			
			switch(m_State) {
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					//--- 寿命セット
					avs = m_LifeTime;
					break;
				case eAIState.AI_STATE_ACCEL1:
					// The effect follows the player every tick: X comes from the px argument and Z
					// from the map.
					m_X = px;
					m_Z = m_MakeMap.GetPlayerZ();
					
					float beforeSeconds = avs;
					//--- 寿命が来た場合
					if(avs > 0.0f) {
						avs -= at;
					}
					
					if(avs <= 0.0f || ret) {
						avs = 0.0f;
						Object.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
						// Tells cChaseMateria0006Beh that this shot has ended, which lets its
						// FireAction loop spawn the next one.
						m_Beh.m_Done = true;
					}
					break;
			}
		}
	}
}
