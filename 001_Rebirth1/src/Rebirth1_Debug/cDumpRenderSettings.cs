/*
 * Snapshots a fixed set of RenderSettings values into name/value pairs when constructed and draws
 * them as two aligned columns. The values are not read again later, so the display shows the state
 * at construction time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1_Debug {
	public class cDumpRenderSettings : cDumpSettingsBase {
		
		private List<string[]> m_list;

		public cDumpRenderSettings()
		{
			m_list = new List<string[]>();
			m_list.Add(new string[]{ "ambientLight", RenderSettings.ambientLight.ToString()});
			m_list.Add(new string[]{ "flareStrength", RenderSettings.flareStrength.ToString()});
			m_list.Add(new string[]{ "fog", RenderSettings.fog.ToString()});
			m_list.Add(new string[]{ "fogColor", RenderSettings.fogColor.ToString()});
			m_list.Add(new string[]{ "fogDensity", RenderSettings.fogDensity.ToString()});
			m_list.Add(new string[]{ "fogStartDistance", RenderSettings.fogStartDistance.ToString()});
			m_list.Add(new string[]{ "fogEndDistance", RenderSettings.fogEndDistance.ToString()});
			m_list.Add(new string[]{ "fogMode", RenderSettings.fogMode.ToString()});
			m_list.Add(new string[]{ "haloStrength", RenderSettings.haloStrength.ToString()});
			// ToString on a null skybox material would throw, so a missing skybox is shown
			// as "null".
			m_list.Add(new string[]{ "skybox", RenderSettings.skybox != null ? RenderSettings.skybox.ToString() : "null"});
		}
		
		override public void OnGUI()
		{
			GUILayout.Label("*** RenderSettings dump ***");
			// Names and values are laid out as two separate vertical groups side by side. Each
			// value stays level with its name only because both loops walk the rows in the same
			// order.
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			for(int i=0; i<m_list.Count; i++)
				GUILayout.Label(m_list[i][0]);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			for(int i=0; i<m_list.Count; i++)
				GUILayout.Label(m_list[i][1]);
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
	}
}
