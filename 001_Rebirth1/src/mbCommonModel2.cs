using UnityEngine;

using Rebirth1.GM;

/// <summary>
/// The model shown behind the menus: one of the diorama (rider, bike and weapon), a single weapon
/// or a single bike, chosen by setMode.
/// </summary>
public class mbCommonModel2 : MonoBehaviour
{
	public mbCommonModelDiorama	m_diorama;
	public mbCommonModelWeapon	m_weapon;
	public mbCommonModelBike	m_bike;

	private eCommonModel2		m_mode = eCommonModel2.NONE;

	public void setMode(eCommonModel2 mode)
	{
		m_mode = mode;
		m_diorama.setVisible(mode == eCommonModel2.DIORAMA || mode == eCommonModel2.CHARA);
		m_weapon.setVisible(mode == eCommonModel2.WEAPON);
		m_bike.setVisible(mode == eCommonModel2.BIKE);
	}

	/// <summary>
	/// Null while no model is shown.
	/// </summary>
	private mbCommonModelBase getLocal()
	{
		switch (m_mode) {
		case eCommonModel2.DIORAMA:
		case eCommonModel2.CHARA:	return m_diorama;
		case eCommonModel2.WEAPON:	return m_weapon;
		case eCommonModel2.BIKE:	return m_bike;
		}
		return null;
	}

	public Camera getLocalCamera()
	{
		mbCommonModelBase local = getLocal();
		return local != null ? local.m_camera : m_diorama.m_camera;
	}

	/// <summary>
	/// The object turned by touch; the screens set its angles directly.
	/// </summary>
	public GameObject getLocalRotObj()
	{
		mbCommonModelBase local = getLocal();
		return local != null ? local.m_root : null;
	}

	/// <summary>
	/// The built model; for the diorama, the root it is built under.
	/// </summary>
	public GameObject getLocalObj()
	{
		mbCommonModelBase local = getLocal();
		if (local == null) {
			return null;
		}
		return local == m_diorama ? local.m_root : local.getObj();
	}

	/// <summary>
	/// The viewers build a model from its prefab at once when set, so nothing is ever left loading.
	/// </summary>
	public bool isLoading()
	{
		return false;
	}

	/// <param name="toDiorama">Also puts the weapon on the diorama rider.</param>
	public void setWeapon(string id, bool toDiorama)
	{
		eWeapon weapon = cGM.intParse(id, eWeapon.None);
		m_weapon.setWeapon(weapon);
		if (toDiorama) {
			m_diorama.setWeapon(weapon);
		}
	}

	/// <param name="toDiorama">Also puts the bike in the diorama.</param>
	public void setBike(string id, bool toDiorama)
	{
		eBike bike = cGM.intParse(id, eBike.None);
		m_bike.setBike(bike);
		if (toDiorama) {
			m_diorama.setBike(bike);
		}
	}
}
