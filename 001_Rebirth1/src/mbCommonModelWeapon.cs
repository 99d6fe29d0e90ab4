/*
 * Shows one weapon model: setWeapon rebuilds at once on a change, loading the prefab path cGM
 * gives, or clears the model for None, and Update only handles touch.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Sys;

public class mbCommonModelWeapon : mbCommonModelBase
{
	private eWeapon m_weapon;

	protected override void createObj()
	{
		// Nothing is built while invisible or when no weapon is set.
		if (m_weapon != eWeapon.None && m_visible)
		{
			destroyObj();
			initTouch();
			string prefabPath = cGM.getModelPrefabPath(m_weapon);
			createObj(prefabPath);
			adjust();
		}
	}

	void Update()
	{
		updateTouch();
	}

//==============================================================
// IF
//--------------------------------------------------------------
	public void setWeapon(eWeapon id)
	{
		if (m_weapon != id) {
			m_weapon = id;
			if (id == eWeapon.None) {
				destroyObj();
			} else {
				createObj();
			}
		}
	}
}
