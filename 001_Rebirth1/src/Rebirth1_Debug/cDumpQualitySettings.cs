/*
 * Captures a table of QualitySettings values for every quality level and draws it as an on-screen
 * grid. The constructor switches to each level in turn, reads the properties into one row per
 * property and one column per level, then switches back to the level that was active before. OnGUI
 * only reads the stored table, drawing it column by column and marking the active level's column
 * in yellow.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1_Debug {
	public class cDumpQualitySettings : cDumpSettingsBase {
		
		/// <summary>
		/// Rows are properties in the order initList adds them; column 0 holds the property name
		/// and column i+1 holds the values for level i.
		/// </summary>
		List<string[]> m_list;
		int m_size;
		
		public cDumpQualitySettings()
		{
			m_list = new List<string[]>();
			m_size = QualitySettings.names.Length;			
			
			// The rows must exist before setList fills them, and each row holds m_size+1 cells, so
			// with three levels every row has four cells.
			initList(m_size + 1);
			int curQuality = QualitySettings.GetQualityLevel();
			for(int i=0; i<m_size; i++)
			{
				QualitySettings.SetQualityLevel(i);
				setList(i+1, QualitySettings.names[i]);
			}
			// Restores the level found before the loop, so building the dump leaves the active
			// level as it was.
			QualitySettings.SetQualityLevel(curQuality);			
		}
		
		private void initList(int size)
		{
			string[] l;
			
			l = new string[size];
			l[0] = "name"; m_list.Add(l);

			l = new string[size];
			l[0] = "activeColorSpace"; m_list.Add(l);		
						
			l = new string[size];
			l[0] = "anisotropicFiltering"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "antiAliasing"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "blendWeights"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "desiredColorSpace"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "lodBias"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "masterTextureLimit"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "maximumLODLevel"; m_list.Add(l);

			l = new string[size];
			l[0] = "maxQueuedFrames"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "particleRaycastBudget"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "pixelLightCount"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "shadowCascades"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "shadowDistance"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "shadowProjection"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "softVegetation"; m_list.Add(l);
			
			l = new string[size];
			l[0] = "vSyncCount"; m_list.Add(l);
		}
		
		/// <summary>
		/// The row indices here must match the order in which initList adds rows, so adding a
		/// property means changing both methods.
		/// </summary>
		private void setList(int idx, string name)
		{
			m_list[0][idx] = name;
			m_list[1][idx] = QualitySettings.activeColorSpace.ToString();
			m_list[2][idx] = QualitySettings.anisotropicFiltering.ToString();
			m_list[3][idx] = QualitySettings.antiAliasing.ToString();
			m_list[4][idx] = QualitySettings.blendWeights.ToString();
			m_list[5][idx] = QualitySettings.desiredColorSpace.ToString();
			m_list[6][idx] = QualitySettings.lodBias.ToString();
			m_list[7][idx] = QualitySettings.masterTextureLimit.ToString();
			m_list[8][idx] = QualitySettings.maximumLODLevel.ToString();
			m_list[9][idx] = QualitySettings.maxQueuedFrames.ToString();
			m_list[10][idx] = QualitySettings.particleRaycastBudget.ToString();
			m_list[11][idx] = QualitySettings.pixelLightCount.ToString();
			m_list[12][idx] = QualitySettings.shadowCascades.ToString();
			m_list[13][idx] = QualitySettings.shadowDistance.ToString();
			m_list[14][idx] = QualitySettings.shadowProjection.ToString();
			m_list[15][idx] = QualitySettings.softVegetation.ToString();
			m_list[16][idx] = QualitySettings.vSyncCount.ToString();
		}
		
		override public void OnGUI()
		{
			GUIStyle style = new GUIStyle();
			GUILayout.Label("*** QualitySettings dump ***");
			
			GUILayout.BeginHorizontal();
			int curQuality = QualitySettings.GetQualityLevel();

			for(int j=0; j<m_size+1; j++){
				// Column j shows level j-1, so with level 1 active the third column turns yellow,
				// while the name column (j=0) stays white.
				style.normal.textColor = ((j-1)==curQuality)? Color.yellow:Color.white;
				GUILayout.BeginVertical();
				for(int i=0; i<m_list.Count; i++)
					GUILayout.Label(m_list[i][j], style);
				GUILayout.EndVertical();
			}
			GUILayout.EndHorizontal();
		}
	}
}
