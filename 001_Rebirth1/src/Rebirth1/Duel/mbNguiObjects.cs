/*
 * Holds an Inspector list of objects, deactivates each on Awake, and looks one up by exact name,
 * returning the first match or null.
 */
using UnityEngine;

namespace Rebirth1.Duel {
	public class mbNguiObjects : MonoBehaviour
	{
		public GameObject[] m_Objects = null;
		
		public GameObject getObject(string obj_name)
		{
			if (m_Objects == null) return null;

			foreach(GameObject obj in m_Objects) {
				if (obj == null ) continue;

				if (obj.name == obj_name) {
					return obj;
				}
			}
			return null;
		}
		
		void Awake()
		{
			// 登録されているオブジェクトを無効にしておく
			if (m_Objects != null) {
				foreach(GameObject obj in m_Objects) {
					if (obj == null ) continue;
					obj.SetActive(false);
				}
			}
		}
	}
}
