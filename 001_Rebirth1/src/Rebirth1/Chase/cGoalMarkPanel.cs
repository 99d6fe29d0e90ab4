using UnityEngine;

using Rebirth1;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1_Debug;



namespace Rebirth1.Chase
{
	/// <summary>
	/// Loads the goal mark prefab once and stamps out one mark per target; each mark holds a
	/// reference back to this panel and ends itself when isDestroy is set.
	/// </summary>
	public class cGoalMarkPanel
	{
		private const string	PREFAB_PATH		=	"Assets/ABResources/ChaseUI4c/GoalMarkPanel/GoalMarkPanel.prefab";

		private UnityEngine.GameObject	m_prefab	=	null;
		private bool					m_destroy	=	false;

		public cGoalMarkPanel()
		{
			m_prefab = cResources.Load(PREFAB_PATH) as UnityEngine.GameObject;

			isDestroy = false;
		}
		
		public UnityEngine.GameObject generateObj( UnityEngine.Transform target,UnityEngine.Vector3 offset )
		{
			UnityEngine.GameObject obj = UnityEngine.GameObject.Instantiate(m_prefab) as UnityEngine.GameObject;
			mbGoalMarkPanel script = obj.GetComponent<mbGoalMarkPanel>();
			script.target = target;
			script.offset = offset;
			script.panel = this;
			cLayout.SetScale(obj.transform);
			cGUIRoot.Add(obj);

			return obj;
		}

		public bool isDestroy
		{
			get
			{
				return m_destroy;
			}
			set
			{
				m_destroy = value;
			}
		}
	}
}
