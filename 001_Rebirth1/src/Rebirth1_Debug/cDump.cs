/*
 * Debug panels that display Unity's Application, AudioSettings and Caching values. Each class
 * reads its values once in the constructor into a list of name and value string pairs, so later
 * changes, such as to dspTime or cache space, appear only in a new instance. OnGUI overrides
 * cDumpSettingsBase and draws a title, then two vertical columns side by side inside a horizontal
 * group, with names on the left and values on the right. The rows line up because both loops walk
 * the same list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1_Debug {
	/// <summary>
	/// アプリケーションセッティングダンプ.
	/// </summary>
	public class cDumpApplication : cDumpSettingsBase {
		
		/// <summary>
		/// Each entry is a two-element array with the label at index 0 and the value text at index
		/// 1.
		/// </summary>
		List<string[]> m_list;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public cDumpApplication() {
			// ToString is called on every property, including the string ones, so each value is
			// stored as text at the moment the object is built.
			m_list = new List<string[]>();
			m_list.Add(new string[2] { "absoluteURL", Application.absoluteURL.ToString() });
			m_list.Add(new string[2] { "backgroundLoadingPriority", Application.backgroundLoadingPriority.ToString() });
			m_list.Add(new string[2] { "dataPath", Application.dataPath.ToString() });
			m_list.Add(new string[2] { "persistentDataPath", Application.persistentDataPath.ToString() });
			m_list.Add(new string[2] { "streamingAssetsPath", Application.streamingAssetsPath.ToString() });
			m_list.Add(new string[2] { "temporaryCachePath", Application.temporaryCachePath.ToString() });
			m_list.Add(new string[2] { "genuine", Application.genuine.ToString() });
			m_list.Add(new string[2] { "genuineCheckAvailable", Application.genuineCheckAvailable.ToString() });
			m_list.Add(new string[2] { "internetReachability", Application.internetReachability.ToString() });
			m_list.Add(new string[2] { "isEditor", Application.isEditor.ToString() });
			m_list.Add(new string[2] { "isWebPlayer", Application.isWebPlayer.ToString() });
			m_list.Add(new string[2] { "isLoadingLevel", Application.isLoadingLevel.ToString() });
			m_list.Add(new string[2] { "isPlaying", Application.isPlaying.ToString() });
			m_list.Add(new string[2] { "levelCount", Application.levelCount.ToString() });
			m_list.Add(new string[2] { "loadedLevel", Application.loadedLevel.ToString() });
			m_list.Add(new string[2] { "loadedLevelName", Application.loadedLevelName.ToString() });
			m_list.Add(new string[2] { "platform", Application.platform.ToString() });
			m_list.Add(new string[2] { "runInBackground", Application.runInBackground.ToString() });
			m_list.Add(new string[2] { "srcValue", Application.srcValue.ToString() });
			m_list.Add(new string[2] { "streamedBytes", Application.streamedBytes.ToString() });
			m_list.Add(new string[2] { "systemLanguage", Application.systemLanguage.ToString() });
			m_list.Add(new string[2] { "targetFrameRate", Application.targetFrameRate.ToString() });
			m_list.Add(new string[2] { "unityVersion", Application.unityVersion.ToString() });
			m_list.Add(new string[2] { "webSecurityEnabled", Application.webSecurityEnabled.ToString() });
		}

		/// <summary>
		/// ダンプ出力.
		/// </summary>
		public override void OnGUI() {
			GUILayout.Label("*** Application dump ***");
			// The Begin and End calls must stay paired and nested in this order, because
			// mismatched groups make GUILayout raise errors.
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			{
				for (int i=0; i<m_list.Count; i++) {
					GUILayout.Label(m_list[i][0]);
				}
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			{
				for (int i=0; i<m_list.Count; i++) {
					GUILayout.Label(m_list[i][1]);
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
	}

	/// <summary>
	/// オーディオセッティングダンプ.
	/// </summary>
	public class cDumpAudioSettings : cDumpSettingsBase {
		
		List<string[]> m_list;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public cDumpAudioSettings() {
			m_list = new List<string[]>();
			m_list.Add(new string[2] { "driverCaps", AudioSettings.driverCaps.ToString() });
			// The clock value is captured once at construction, so the panel shows this snapshot
			// and not a running time.
			m_list.Add(new string[2] { "dspTime", AudioSettings.dspTime.ToString() });
			m_list.Add(new string[2] { "outputSampleRate", AudioSettings.outputSampleRate.ToString() });
			m_list.Add(new string[2] { "speakerMode", AudioSettings.speakerMode.ToString() });
		}
		
		/// <summary>
		/// ダンプ出力.
		/// </summary>
		public override void OnGUI() {
			GUILayout.Label("*** AudioSettings dump ***");
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			{
				for (int i=0; i<m_list.Count; i++) {
					GUILayout.Label(m_list[i][0]);
				}
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			{
				for (int i=0; i<m_list.Count; i++) {
					GUILayout.Label(m_list[i][1]);
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
	}

	/// <summary>
	/// キャッシュセッティングダンプ.
	/// </summary>
	public class cDumpCaching : cDumpSettingsBase {
		
		List<string[]> m_list;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public cDumpCaching() {
			m_list = new List<string[]>();
			m_list.Add(new string[2] { "enabled", Caching.enabled.ToString() });
			// expirationDelay gets a seconds suffix, and the three space values go through
			// StrOfMemSize instead.
			m_list.Add(new string[2] { "expirationDelay", Caching.expirationDelay.ToString() + " sec" });
			m_list.Add(new string[2] { "maximumAvailableDiskSpace", StrOfMemSize(Caching.maximumAvailableDiskSpace) });
			m_list.Add(new string[2] { "ready", Caching.ready.ToString() });
			m_list.Add(new string[2] { "spaceFree", StrOfMemSize(Caching.spaceFree) });
			m_list.Add(new string[2] { "spaceOccupied", StrOfMemSize(Caching.spaceOccupied) });
		}

		/// <summary>
		/// メモリサイズを文字列化.
		/// </summary>
		private string StrOfMemSize(long size) {
			// Divides by 1048576 in float, so 5242880 bytes becomes "5242880 (5.0 MB)" with one
			// decimal place.
			float mb = size / (1024.0f * 1024.0f);
			return string.Format("{0} ({1:f1} MB)", size, mb);
		}
		
		/// <summary>
		/// ダンプ出力.
		/// </summary>
		public override void OnGUI() {
			GUILayout.Label("*** Caching dump ***");
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			{
				for (int i=0; i<m_list.Count; i++) {
					GUILayout.Label(m_list[i][0]);
				}
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			{
				for (int i=0; i<m_list.Count; i++) {
					GUILayout.Label(m_list[i][1]);
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}
	}
}
