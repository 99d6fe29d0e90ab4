using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Sys;

/// <summary>
/// Single bike viewer; builds only when a bike is set and the view is visible.
/// </summary>
public class mbCommonModelBike : mbCommonModelBase
{
	private eBike m_bike;

	protected override void createObj()
	{
		if (m_bike != eBike.None && m_visible)
		{
			destroyObj();
			initTouch();
			string prefabPath = cGM.getModelPrefabPath(m_bike);
			createObj(prefabPath);
			adjust();
		}
	}

	void Update()
	{
		updateTouch();
	}

	public void setBike(eBike id)
	{
		if (m_bike != id) {
			m_bike = id;
			if (id == eBike.None) {
				destroyObj();
			} else {
				createObj();
			}
		}
	}
}
