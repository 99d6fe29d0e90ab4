/*
 * Shows a hit effect for a materia action. The constructor fetches the HitEffect variation through
 * cChaseMateriaBase.loadPrefab, sharing that class's static cache. EntryDirect instantiates the
 * prefab under the given parent and records the position, and UpdateEnemy counts five seconds down
 * before destroying it.
 */
using UnityEngine;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
	public class cChaseMateriaHitEffect : cChaseEnemy
	{
		private eMateriaAction m_MateriaAction;
		private float m_EndTime = 5;
		private Vector3 m_StartPoint;
		
		private GameObject m_MainPrefab = null;
		
		public cChaseMateriaHitEffect (GameObject mm_obj, eMateriaAction action) :
			base(mm_obj)
		{
			m_MateriaAction = action;
			
			//変更時はcChaseMateriaBase.loadPrefab()の変数も要変更
			m_MainPrefab = cChaseMateriaBase.loadPrefab(action, eMateriaVariation.HitEffect);
			
		}
		
		public eMateriaAction MateriaAction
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
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			// The instance keeps the prefab's own position and rotation; x, y and z are only
			// stored in m_X, m_Y and m_Z.
			m_Object = GameObject.Instantiate(m_MainPrefab, m_MainPrefab.transform.position, m_MainPrefab.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return m_Object;
		}
		
		public override void UpdateEnemy (float px , float pz)
		{
			float dtime = Time.deltaTime;
			
			switch (m_State) {
			// The first update arms the timer. Later ones count it down in scaled time until the
			// object is destroyed and the state becomes NONE.
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = m_EndTime;
				
				break;
				
			case eAIState.AI_STATE_ACCEL1 :
				if (avs > 0) {
					avs -= dtime;
				}
				
				if (avs <= 0) {
					GameObject.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}	
}
