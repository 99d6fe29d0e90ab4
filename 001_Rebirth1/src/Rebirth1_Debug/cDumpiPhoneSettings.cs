/*
 * Shows a fixed table of five device property names, each paired with the placeholder text "not
 * avail". Nothing is read from the device, and OnGUI draws the pairs as two aligned columns.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1_Debug {
	public class cDumpiPhoneSettings : cDumpSettingsBase {
		
		List<string[]> m_list;
		
		public cDumpiPhoneSettings()
		{
			m_list = new List<string[]>();
			// One shared string fills every value cell.
			string notAvail = "not avail";
			m_list.Add(new string[]{ "generation", notAvail});
			m_list.Add(new string[]{ "uniqueIdentifier", notAvail});
			m_list.Add(new string[]{ "name", notAvail});
			m_list.Add(new string[]{ "model", notAvail});
			m_list.Add(new string[]{ "systemName", notAvail});
		}
		
		override public void OnGUI()
		{
			GUILayout.Label("*** iPhoneSettings dump ***");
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
