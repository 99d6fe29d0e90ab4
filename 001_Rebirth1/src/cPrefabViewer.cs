/*
 * Builds a debug list of the model prefab paths of every legal character, bike and weapon id, and
 * shows the selected model in the scene. The constructor fills a cViewerSelectItem. update must
 * run each frame to take the list's selection and swap the shown instance, and draw renders the
 * list with IMGUI calls, so it belongs in the GUI pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;

/// <summary>
/// Lists the model prefab of every legal character, bike and weapon; the one picked is loaded and
/// shown in place of the previous one.
/// </summary>
public class cPrefabViewer
{
	private cViewerSelectItem m_List = new cViewerSelectItem();
	private GameObject m_Obj = null;
	private bool m_Disp = true;

	public bool Disp { get { return m_Disp; } }

	public cPrefabViewer()
	{
		List<string> paths = new List<string>();
		// Paths are gathered in enum order, characters first, then bikes, then weapons, and this
		// is also the order of the list.
		foreach (eCharaId id in Enum.GetValues(typeof(eCharaId))) {
			if (cGM.isLegal(id)) { paths.Add(cGM.getModelPrefabPath(id)); }
		}
		foreach (eBike id in Enum.GetValues(typeof(eBike))) {
			if (cGM.isLegal(id)) { paths.Add(cGM.getModelPrefabPath(id)); }
		}
		foreach (eWeapon id in Enum.GetValues(typeof(eWeapon))) {
			if (cGM.isLegal(id)) { paths.Add(cGM.getModelPrefabPath(id)); }
		}
		cViewerItemData[] items = new cViewerItemData[paths.Count];
		for (int i = 0; i < items.Length; i++) {
			items[i] = new cViewerItemData();
			items[i].Size = new Vector2(320, 48);
			items[i].Node = new cResourceTreeNode();
			items[i].Node.Name = paths[i];
		}
		m_List.Layout = eLayout.RIGHT;
		m_List.setup(items, new Rect(493, 8, 352, 624));
	}

	public void update()
	{
		m_List.update();
		cViewerItemData item = m_List.getSelectedItem();
		// Any press destroys the current instance before loading, so an entry that does not load
		// as a GameObject leaves nothing shown.
		if (item != null) {
			if (m_Obj != null) {
				UnityEngine.Object.Destroy(m_Obj);
				m_Obj = null;
			}
			GameObject prefab = cResources.Load(item.Name) as GameObject;
			if (prefab != null) {
				m_Obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
			}
		}
	}

	public void draw()
	{
		if (m_Disp) {
			m_List.draw();
		}
	}
}
