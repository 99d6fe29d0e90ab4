/*
 * Gathers SystemInfo properties into name/value rows when constructed, plus one row listing which
 * of eight render texture formats the device supports, and draws the rows as two columns. The same
 * rows are also exposed through the list property for other code to read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Rebirth1_Debug {
	public class cDumpSystemInfo : cDumpSettingsBase {
		
		List<string[]> m_list;
		
		public cDumpSystemInfo()
		{			
			m_list = new List<string[]>();
			// Every value is read once here, so the screen shows a snapshot taken at construction.
			m_list.Add(new string[]{"operatingSystem", SystemInfo.operatingSystem.ToString()});
			m_list.Add(new string[]{"processorType", SystemInfo.processorType.ToString()});
			m_list.Add(new string[]{"processorCount", SystemInfo.processorCount.ToString()});
			m_list.Add(new string[]{"systemMemorySize", SystemInfo.systemMemorySize.ToString()});
			m_list.Add(new string[]{"graphicsMemorySize", SystemInfo.graphicsMemorySize.ToString()});
			m_list.Add(new string[]{"graphicsDeviceName", SystemInfo.graphicsDeviceName.ToString()});
			m_list.Add(new string[]{"graphicsDeviceVendor", SystemInfo.graphicsDeviceVendor.ToString()});
			m_list.Add(new string[]{"graphicsDeviceID", SystemInfo.graphicsDeviceID.ToString()});
			m_list.Add(new string[]{"graphicsDeviceVendorID", SystemInfo.graphicsDeviceVendorID.ToString()});
			m_list.Add(new string[]{"graphicsDeviceVersion", SystemInfo.graphicsDeviceVersion.ToString()});
			m_list.Add(new string[]{"graphicsShaderLevel", SystemInfo.graphicsShaderLevel.ToString()});
			m_list.Add(new string[]{"graphicsPixelFillrate", SystemInfo.graphicsPixelFillrate.ToString()});
			m_list.Add(new string[]{"supportsShadows", SystemInfo.supportsShadows.ToString()});
			m_list.Add(new string[]{"supportsRenderTextures", SystemInfo.supportsRenderTextures.ToString()});
			m_list.Add(new string[]{"supportsImageEffects", SystemInfo.supportsImageEffects.ToString()});
			m_list.Add(new string[]{"supportedRenderTargetCount", SystemInfo.supportedRenderTargetCount.ToString()});
			m_list.Add(new string[]{"deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier.ToString()});
			m_list.Add(new string[]{"deviceName", SystemInfo.deviceName.ToString()});
			m_list.Add(new string[]{"deviceModel", SystemInfo.deviceModel.ToString()});
			m_list.Add(new string[]{"supportsAccelerometer", SystemInfo.supportsAccelerometer.ToString()});
			m_list.Add(new string[]{"supportsGyroscope", SystemInfo.supportsGyroscope.ToString()});
			m_list.Add(new string[]{"supportsLocationService", SystemInfo.supportsLocationService.ToString()});
			m_list.Add(new string[]{"supportsVibration", SystemInfo.supportsVibration.ToString()});
			m_list.Add(new string[]{"deviceType", SystemInfo.deviceType.ToString()});
			
			RenderTextureFormat[] rtf = {	RenderTextureFormat.ARGB32,
											RenderTextureFormat.Depth,
											RenderTextureFormat.ARGBHalf,
											RenderTextureFormat.RGB565,
											RenderTextureFormat.ARGB4444,
											RenderTextureFormat.ARGB1555,
											RenderTextureFormat.Default,
											RenderTextureFormat.DefaultHDR};
			// Builds a comma-separated list of the supported formats; for example, if only ARGB32
			// and Depth pass the check, the value is "ARGB32,Depth".
			StringBuilder strBuff = new StringBuilder();
			bool first = true;
			foreach(RenderTextureFormat k in rtf){
				if(SystemInfo.SupportsRenderTextureFormat(k)){
					// The first flag puts a comma before every name except the first one appended,
					// so no leading or trailing comma appears. When no format passes, the value
					// stays empty.
					if(first){
						first = false;
					}else{
						strBuff.Append(",");
					}
					strBuff.Append(k.ToString());
				}
			}
			// This row is appended last, after all the SystemInfo rows.
			m_list.Add(new string[]{ "SupportsRenderTextureFormat", strBuff.ToString()});
		}
		
		override public void OnGUI()
		{
			GUILayout.Label("*** SystemInfo dump ***");
			GUILayout.BeginHorizontal();
			// Both loops walk the rows in the same order, so each value lines up beside its name.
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
		
		/// <summary>
		/// Returns the same list instance that the dump fills and draws, so changes made through it
		/// show up in OnGUI.
		/// </summary>
		public List<string[]> list
		{
			get{ return m_list;}
		}
	}
}
