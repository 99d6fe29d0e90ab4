/*
 * Lists the files in the StreamingAssets folder with their index in a scrollable two-column view,
 * or shows a single notice row on Android. The screen is closed with the EXIT button rather than
 * the base class's any-key check.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Rebirth1_Debug {
	public class cDumpStreamingAssets : cDumpSettingsBase {
		
		private List<string[]> m_list;
		
		private Vector2 m_scrollPos;
		private GUILayoutOption m_wid;
		private GUILayoutOption m_hei;
		
		private bool m_exit = false;
		
		public cDumpStreamingAssets()
		{
			m_list = new List<string[]>();
			
			if(Application.platform == RuntimePlatform.Android) {
				m_list.Add(new string[]{ string.Empty, "this is not avail in Android"});
			} else {
				string path = Application.streamingAssetsPath;
				// GetFiles returns only the folder's top-level files, not those in subfolders.
				string[] res = Directory.GetFiles(path);
				Logger.info(path + ":files=" + res.Length);

				for(int i=0; i<res.Length; i++)
				{
					m_list.Add(new string[]{ i.ToString(), res[i]});
				}
			}
			
			m_scrollPos = Vector2.zero;
			m_wid = GUILayout.Width(853f);
			m_hei = GUILayout.Height(600f);
			
			m_exit = false;
		}
		
		override public void OnGUI()
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("*** StreamingAssets dump ***");
			if(GUILayout.Button("EXIT") == true) {
				m_exit = true;
			}
			GUILayout.EndHorizontal();
			
			// Storing the returned position keeps the scroll offset between frames. The fixed 853
			// by 600 size options are built once in the constructor and reused here.
			m_scrollPos = GUILayout.BeginScrollView(m_scrollPos, m_wid, m_hei);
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
			GUILayout.EndScrollView();
		}
		
		override public bool IsExit()
		{
			return m_exit;
		}
	}
}
