/*
 * Keeps process-wide device facts as static state. These are a memory tier taken from reported
 * RAM, gyro support, a first-launch flag, and two rendering switches that whitelist files turn on.
 * Setup must run once first, because checkFastBloom reads the memory tier it stores. The two check
 * methods only ever switch their flag on. Each loads a text asset and compares the device model
 * with every line through checkWhiteList.
 */
using System;
using System.Text;
using UnityEngine;

namespace Rebirth1.Sys
{
	/// <summary>
	/// システム情報を管理する
	/// </summary>
	public class cSysInfo
	{
		/// <summary>
		/// When this PlayerPrefs key is present, Setup has already run on this install.
		/// </summary>
		private const string FIRST_LAUNCH = "1stLaunch_131";
		public	const string FIRST_LAUNCH_130 = "1stLaunch";
		
		private static eSysMemory s_sysMemory;		// システムメモリ
		private static bool s_isSupportGyro;		// ジャイロセンサーのサポートがあるか

		public static bool isLowMemory		{get{return (s_sysMemory==eSysMemory._512M);}}
		public static eSysMemory sysMemory	{get{return s_sysMemory;}set{s_sysMemory = value;}}
		public static bool isSupportGyro		{
			get	{
				return s_isSupportGyro;
			}
			set	{
				s_isSupportGyro = value;
				// Turning support on also enables gyro input; setting false leaves Input.gyro as
				// it was.
				if(s_isSupportGyro)	{
					Input.gyro.enabled = true;
				}
			}
		}
		public static bool isFastBloom { get; private set; }
		public static bool isHalfResolution { get; private set; }
		public static bool isResetMarathon { get; set; }
		
		/// <summary>
		/// ロード時に１回だけ呼んで初期設定する
		/// </summary>
		public static void Setup()
		{
			s_sysMemory = getSysMemory();
			isSupportGyro = UnityEngine.SystemInfo.supportsGyroscope;
			isFastBloom = false;
			isHalfResolution = false;
			// マラソン再起動回数のリセットチェック
			isResetMarathon = !PlayerPrefs.HasKey(FIRST_LAUNCH);
			PlayerPrefs.SetInt(FIRST_LAUNCH, 0);
		}
		
		private static eSysMemory getSysMemory()
		{
			// systemMemorySize is in megabytes. For example, 512 gives _512M, 768 falls into the
			// second branch and gives _1G, and 3000 gives _2G.
			int sysMem = UnityEngine.SystemInfo.systemMemorySize;
			if(sysMem <= 512)		{	return eSysMemory._512M;	}
			else if(sysMem <= 1024)	{	return eSysMemory._1G;		}
			else					{	return eSysMemory._2G;		}
		}

#region FastBloom
		/// <summary>
		/// FastBloomのホワイトリストをファイルから読んでチェックする
		/// </summary>
		public static void checkFastBloom()
		{
			// 低メモリは無理
			if(isLowMemory) { return; }
			
			TextAsset ta = cResources.Load("Assets/ABResources/Param/FastBloomWhiteList.txt") as TextAsset;
			if (ta == null)	{
				Logger.error("no Assets/ABResources/Param/FastBloomWhiteList.txt");
				return;
			}
			
			if(checkWhiteList(ta.text, UnityEngine.SystemInfo.deviceModel)) {
				isFastBloom = true;
			}
		}
		
		/// <summary>
		/// HalfResolutionのホワイトリストをファイルから読んでチェックする
		/// </summary>
		public static void checkHalfResolution() {
			TextAsset ta = cResources.Load("Assets/ABResources/Param/HalfResolutionWhiteList.txt") as TextAsset;
			if (ta == null)	{
				Logger.error("no Assets/ABResources/Param/HalfResolutionWhiteList.txt");
				return;
			}
			
			if(checkWhiteList(ta.text, UnityEngine.SystemInfo.deviceModel)) {
				isHalfResolution = true;
			}
		}
		
		/// <summary>
		/// ホワイトリストのチェック
		/// </summary>
		private static bool checkWhiteList(string str, string model)
		{
			// Both CRLF and a lone CR become LF, so files saved with any line ending split into
			// the same lines.
			str = str.Replace("\r\n", "\n");
			str = str.Replace("\r", "\n");
			string[] array = str.Split(new char[] { '\n' });
			string rmodel = regular(model, "0123456789abcdefghijklmnopqrstuvwxyz");
			foreach (string line in array)
			{
				if (line.Length < 1) { continue; }
				if (line[0] == ';') { continue; }
				// A line that starts with a quote matches only the raw model text up to the next
				// quote, and the comparison is case-sensitive. Without a closing quote, IndexOf
				// returns -1 and the line matches nothing.
				if (line[0] == '"')
				{
					int a = line.IndexOf('"', 1);
					if (a >= 1 && line.Substring(1, a - 1) == model) { return true; }
				}
				else
				{
					// Any other line is normalized the same way as the model and matches when it
					// is a substring of it. For example, the line "ab 12" matches the model
					// "AB-12c" (normalized to "ab 12 c"), and so would "b 1".
					string rline = regular(line, "0123456789abcdefghijklmnopqrstuvwxyz");
					// A line with no letters or digits normalizes to empty and is skipped, since
					// an empty string would be contained in every model.
					if (string.IsNullOrEmpty(rline)) { continue; }
					if (rmodel.Contains(rline)) { return true; }
				}
			}
			return false;
		}
		
		/// <summary>
		/// 文字列を正規化する
		/// </summary>
		private static string regular(string org, string alnum)
		{
			// Lowercases the text and keeps only characters found in alnum, writing runs of
			// letters and runs of digits separated by single spaces. A space is added where the
			// run type changes or after any dropped character, but never at the start. For
			// example, "AB-12c" gives "ab 12 c" and "x--y" gives "x y".
			org = org.ToLower();
			StringBuilder sb = new StringBuilder();

			ePrev prev = ePrev.OTHER;
			bool isFirst = true;
			for (int i = 0; i < org.Length; ++i)
			{
				char ch = org[i];
				int index = alnum.IndexOf(ch);
				if (index >= 0)
				{
					// In alnum, positions 10 and above are letters and positions below 10 are
					// digits.
					if (index >= 10)
					{
						if (!isFirst && prev != ePrev.AL)
						{
							sb.Append(' ');
						}
						sb.Append(ch);
						prev = ePrev.AL;
						isFirst = false;
					}
					else
					{
						if (!isFirst && prev != ePrev.NUM)
						{
							sb.Append(' ');
						}
						sb.Append(ch);
						prev = ePrev.NUM;
						isFirst = false;
					}
				}
				else
				{
					prev = ePrev.OTHER;
				}
			}

			return sb.ToString();
		}
		private enum ePrev { AL = 0, NUM = 1, OTHER = 2 }
#endregion
	}
}
