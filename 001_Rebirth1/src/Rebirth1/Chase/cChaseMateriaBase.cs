/*
 * Spawns a short-lived materia effect as a chase enemy. The constructor picks a prefab from the
 * action and its burst or all-target variation, and fixes a start mode. EntryDirect places an
 * empty root holding one instance of that prefab. UpdateEnemy moves it from appear to a countdown
 * state and destroys it when the timer runs out. Prefabs sit in a static array shared by every
 * instance and by the hit-effect class; loadPrefab fills it lazily and releaseAll empties it.
 * EntryDirect must run before UpdateEnemy, which relies on the state and object it sets.
 */
using System;
using UnityEngine;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
	public class cChaseMateriaBase : cChaseEnemy
	{
		/// <summary>
		/// COMET_Z is the depth a comet starts at and is pinned to. COMET_MOVE_Z is the Z distance
		/// per 1.5 seconds used in UpdateEnemy; with the value 0 that step subtracts nothing.
		/// </summary>
		private const float
			COMET_Z = 30.0f,
			COMET_MOVE_Z = 0.0f;
		
		/// <summary>
		/// Size of the shared prefab cache; an index outside 0 to 19 is never cached, and
		/// loadPrefab returns null for it.
		/// </summary>
		private const int PREFAB_MAX = 20;
		
		private cMateriaAction m_MateriaAction;
		/// <summary>
		/// Lifetime in seconds; the first update copies it into avs, which then counts down.
		/// </summary>
		private float m_EndTime = 8;
		private Vector3 m_StartPoint;
		private Vector3 m_Offset = Vector3.zero;
		
		private GameObject m_MainPrefab = null;
		
		private eMateriaStartPoint m_StartType = eMateriaStartPoint.Player;
		private eMateriaBehavior m_Behavior = eMateriaBehavior.Single;
		
		/// <summary>
		/// Indexed by the value from cMateriaPrefabPathDB.getPrefabIndex, created on first load and
		/// shared by all instances and by cChaseMateriaHitEffect.
		/// </summary>
		public static GameObject[] s_Prefabs = null;
		
		public cChaseMateriaBase (GameObject mm_obj, cMateriaAction ma) :
			base(mm_obj)
		{
			m_MateriaAction = ma;
			
			eMateriaVariation variation = eMateriaVariation.Normal;
			
			if (ma.isBurst()) {
				variation = eMateriaVariation.Burst;
			}
			
			// ALLAIZE as second action overrides burst, because it is checked last.
			if (ma.action2 == eMateriaAction.ALLAIZE) {
				variation = eMateriaVariation.All;
			}
			
			m_MainPrefab = loadPrefab(ma.action1, variation);
			
			// Only COMET differs: it starts in comet mode with a Z offset of 30, while every other
			// action starts at the player with no offset.
			switch (ma.action1) {
			case eMateriaAction.COMET:
				m_Behavior = eMateriaBehavior.Single;
				m_StartType = eMateriaStartPoint.Comet;
				m_Offset = new Vector3(0, 0, COMET_Z);
				break;
			default:
				m_Behavior = eMateriaBehavior.Single;
				m_StartType = eMateriaStartPoint.Player;
				break;
			}
		}
		
		public cMateriaAction MateriaAction
		{
			get { return m_MateriaAction; }
			set { m_MateriaAction = value; }
		}
		
		public Vector3 StartPoint
		{
			get { return m_StartPoint; }
			set { m_StartPoint = value; }
		}
		
		public override GameObject EntryDirect (Transform parent, float x, float y, float z)
		{
			// The passed position plus the offset is the default; the switch below may replace
			// parts of it.
			m_X = x + m_Offset.x;
			m_Y = y + m_Offset.y;
			m_Z = z + m_Offset.z;
			
			// スタートポジションを取得
			switch (m_StartType) {
			// Fix ignores the passed position and uses the offset alone.
			case eMateriaStartPoint.Fix:
				m_X = m_Offset.x;
				m_Y = m_Offset.y;
				m_Z = m_Offset.z;
				break;
			case eMateriaStartPoint.NearestEnemyFromPlayer:
			case eMateriaStartPoint.NearestEnemyFromPoint:
			break;
			// Comet keeps the passed X and Y but sets Z to the offset alone, so it always starts
			// at Z 30.
			case eMateriaStartPoint.Comet:
				m_Z = m_Offset.z;
				break;
			default:
				// Player mode and any unlisted mode take Z from the player's current Z, e.g.
				// player at 12 with no offset gives 12.
				m_Z = m_MakeMap.GetPlayerZ() + m_Offset.z;
				break;
			}
			
			GameObject prefab = m_MainPrefab;
			
			m_Object = new GameObject("materia_base");
			m_Object.transform.parent = parent;
			// The loop spreads copies evenly around Y: with 3 they would face 0, 120 and 240
			// degrees. With 1, the single copy faces 0.
			int materia_count = 1;
			
			for (int i = 0; i < materia_count; i++) {
				// Each copy keeps the prefab's own position and rotation, then its local Y angle
				// is overwritten.
				GameObject copy = GameObject.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
				copy.transform.parent = m_Object.transform;
				copy.transform.localEulerAngles = new Vector3(0, i * 360f / materia_count, 0);
			}
			
			SetCollisionSingleHit(false);
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return m_Object;
		}
		
		public override void UpdateEnemy (float px , float pz)
		{
			float dtime = Time.deltaTime;
			
			bool end = false;
			
			switch (m_State) {
			// The first update only arms the countdown, so the lifetime starts on the frame after
			// entry.
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = m_EndTime;
				
				break;
				
			case eAIState.AI_STATE_ACCEL1 :
				switch (m_Behavior) {
				case eMateriaBehavior.Single:
					break;
				case eMateriaBehavior.AimTarget:
					break;
				case eMateriaBehavior.FollowPlayer:
					m_X = px;
					
					m_Z = m_MakeMap.GetPlayerZ();
					
					break;
				}
				
				switch (m_StartType) {
				case eMateriaStartPoint.Comet:
					float d_time = 1.5f;
					
					// Elapsed time is m_EndTime minus avs. During the first 1.5 seconds, Z drops
					// by dtime times COMET_MOVE_Z over 1.5; after that, Z is held at COMET_Z.
					if (m_EndTime - avs < d_time) {
						m_Z -= dtime * COMET_MOVE_Z / d_time;
					} else {
						m_Z = COMET_Z;
					}
					break;
				}
				
				float last_avs;
				
				last_avs = avs;

				if (avs > 0) {
					avs -= dtime;
				}
				
				// Once the scaled-time countdown reaches zero, the root and its copies are
				// destroyed, references are cleared and the state goes to NONE, which no case
				// handles on later calls.
				if (avs <= 0 || end) {
					avs = 0;
					GameObject.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}

		/// <summary>
		/// Loads a prefab through cResources at most once per cache slot. If the variation's index
		/// is out of range and the variation is not Normal, the Normal index is tried instead; if
		/// that is out of range too, null is returned. Example: a Burst index of -1 falls back to a
		/// Normal index of, say, 4, which fills slot 4 and is returned.
		/// </summary>
		public static GameObject loadPrefab (eMateriaAction action, eMateriaVariation variation) {
			if (s_Prefabs == null) {
				s_Prefabs = new GameObject[PREFAB_MAX];
			}
			
			eMateriaPrefabPath prefab_index = cMateriaPrefabPathDB.getPrefabIndex(action, variation);
			
			if((int)prefab_index >= 0 && (int)prefab_index < PREFAB_MAX) {
				if (s_Prefabs[(int)prefab_index] == null) {
					s_Prefabs[(int)prefab_index] = Rebirth1.Sys.cResources.Load(cMateriaPrefabPathDB.getPath(prefab_index)) as GameObject;
				}
			}
			// バリエーションがある場合、無いようなら、ノーマルバージョンをロード
			else if(variation != eMateriaVariation.Normal)
			{
				prefab_index = cMateriaPrefabPathDB.getPrefabIndex(action, eMateriaVariation.Normal);
				
				if((int)prefab_index >= 0 && (int)prefab_index < PREFAB_MAX) {
					if (s_Prefabs[(int)prefab_index] == null) {
						s_Prefabs[(int)prefab_index] = Rebirth1.Sys.cResources.Load(cMateriaPrefabPathDB.getPath(prefab_index)) as GameObject;
					}
				}
			}
			if((int)prefab_index < 0 || (int)prefab_index >= PREFAB_MAX)
				return null;
			return s_Prefabs[(int)prefab_index];
		}
		
		/// <summary>
		/// Drops every cached reference and the array itself, so the next loadPrefab reloads from
		/// resources.
		/// </summary>
		public static void releaseAll () {
			if (s_Prefabs == null) {
				return;
			}
			for (int i = 0; i < s_Prefabs.Length; i++ ) {
				s_Prefabs[i] = null;
			}
			s_Prefabs = null;
		}
	}	
}
