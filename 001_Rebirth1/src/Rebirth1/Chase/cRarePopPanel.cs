/*
 * Loads one prefab up front and stamps out instances of it on demand. Each instance's
 * mbRarePopPanel script gets a target transform, an offset and a back-reference to this owner, and
 * the instance is then registered with the GUI root. The isDestroy flag can be read by every
 * spawned instance through that back-reference.
 */
using UnityEngine;

using Rebirth1;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1_Debug;



namespace Rebirth1.Chase
{
	public class cRarePopPanel
	{
		private const string	PREFAB_PATH		=	"Assets/ABResources/ChaseUI4c/RarePopPanel/RarePopPanel01.prefab";

		private UnityEngine.GameObject	m_prefab	=	null;
		private bool					m_destroy	=	false;

		public cRarePopPanel()
		{
			m_prefab = cResources.Load(PREFAB_PATH) as UnityEngine.GameObject;

			isDestroy = false;
		}
		
		public UnityEngine.GameObject generateObj( UnityEngine.Transform target,UnityEngine.Vector3 offset )
		{
			UnityEngine.GameObject obj = UnityEngine.GameObject.Instantiate(m_prefab) as UnityEngine.GameObject;
			mbRarePopPanel script = obj.GetComponent<mbRarePopPanel>();
			script.target = target;
			script.offset = offset;
			// This back-reference is how each spawned instance reaches the shared isDestroy flag.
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
