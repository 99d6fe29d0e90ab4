/*
 * Turns game, network and data objects into readable strings for logging, and provides Assert
 * overloads that log a failed condition and pause the Unity editor. Overloads for composite types
 * call the overloads for their parts: Mission formats each LotteryReward, StartMissionResponse
 * formats each Stage, and Stage formats its Boss. The List<int> and UIAtlas dictionary overloads
 * reuse the int[] and List<string> forms. All members are static, and the class holds no state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Diagnostics;

namespace Rebirth1_Debug
{
	public class cDebug
	{
		public static void Assert (bool condition)
		{
			if (condition == false) {
				Logger.error ("ASSERT");
				UnityEngine.Debug.Break ();
			}
		}

		public static void Assert (bool condition, string message)
		{
			if (condition == false) {
				Logger.error ("ASSERT:" + message);
				UnityEngine.Debug.Break ();
			}
		}

		public static void Assert (bool condition, string message, string detail)
		{
			if (condition == false) {
				Logger.error ("ASSERT:" + message + ":" + detail);
				UnityEngine.Debug.Break ();
			}
		}

		/// <summary>
		/// The format string is only built when the assert fails. Its placeholders are filled from
		/// the UnityEngine.Object arguments.
		/// </summary>
		public static void Assert (bool condition, string message, string detailFmt, params UnityEngine.Object[] args)
		{
			if (condition == false) {
				string detail = string.Format (detailFmt, args);
				Logger.error ("ASSERT:" + message + ":" + detail);
				UnityEngine.Debug.Break ();
			}
		}

		/// <summary>
		/// Every entry goes on its own line, so the result ends with a line break. An empty list
		/// gives an empty string.
		/// </summary>
		public static string ToString (List<string> list)
		{
			StringBuilder sb = new StringBuilder ();
			for (int i = 0; i < list.Count; ++i) {
				sb.AppendLine (list [i]);
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Each entry is numbered in the order the dictionary enumerates it. For example, {"a":5,
		/// "b":7} gives "0)a:5" and "1)b:7" on separate lines.
		/// </summary>
		public static string ToString (Dictionary<string, int> dic)
		{
			StringBuilder sb = new StringBuilder ();
			int i = 0;
			foreach (KeyValuePair<string, int> obj in dic) {
				sb.Append (string.Format ("{2}){0}:{1}\n", obj.Key, obj.Value, i++));
			}
			return sb.ToString ();
		}

		public static string ToString (Rebirth1.Model.Mission.LotteryReward p)
		{			
			string str = string.Format ("id:{0} w:{1}", p.Id, p.Weight);
			return str;
		}

		/// <summary>
		/// Builds a single line that starts with "!". Boss and clear-reward entries are each
		/// preceded by a space. Lottery rewards are wrapped in parentheses using the LotteryReward
		/// overload, such as "(id:3 w:10)".
		/// </summary>
		public static string ToString (Rebirth1.Model.Mission m)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("!Id:").Append (m.Id);
			sb.Append (" cat:").Append (m.Category);
			sb.Append (" thema:").Append (m.Theme);
			sb.Append (" name:").Append (m.Name);
			sb.Append (" st:").Append (m.Gasoline);
			sb.Append (" Play:").Append (m.PlayCount);
			sb.Append (" Boss[]:");
			for (int i = 0; i < m.BossList.Count; ++i) {
				sb.Append (" ").Append (m.BossList [i]);
			}
			sb.Append (" ClrReward[]:");
			for (int i = 0; i < m.ClearRewards.Count; ++i) {
				sb.Append (" ").Append (m.ClearRewards [i]);
			}
			sb.Append (" Reward[]:");
			for (int i = 0; i < m.LotteryRewards.Count; ++i) {
				sb.Append ("(").Append (ToString (m.LotteryRewards [i])).Append (")");
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Prints the stage count and then the names, with the " Stage:" label written only before
		/// the first name. For example, ["a","b"] gives "!2 Stage:a,b", and an empty array gives
		/// "!0".
		/// </summary>
		public static string ToString (cChaseMissionBinary p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("!").Append (p.m_StageNames.Length);
			for (int i = 0; i < p.m_StageNames.Length; ++i) {
				if (i == 0) {
					sb.Append (" Stage:");
				} else {
					sb.Append (",");
				}
				sb.Append (p.m_StageNames [i]);
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Each name section gets its label only when its array has at least one element. The
		/// BossAI section is also skipped when its array is null.
		/// </summary>
		public static string ToString (cChaseStageBinary p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("!Param:").Append (p.m_StageParam);
			for (int i = 0; i < p.m_EntryNames.Length; ++i) {
				if (i == 0) {
					sb.Append (" Entry:");
				} else {
					sb.Append (",");
				}
				sb.Append (p.m_EntryNames [i]);
			}
			for (int i = 0; i < p.m_MapNames.Length; ++i) {
				if (i == 0) {
					sb.Append (" Map:");
				} else {
					sb.Append (",");
				}
				sb.Append (p.m_MapNames [i]);
			}
			for (int i = 0; i < p.m_SetNames.Length; ++i) {
				if (i == 0) {
					sb.Append (" Set:");
				} else {
					sb.Append (",");
				}
				sb.Append (p.m_SetNames [i]);
			}
			if (p.m_BossaiNames != null) {
				for (int i = 0; i < p.m_BossaiNames.Length; ++i) {
					if (i == 0) {
						sb.Append (" BossAI:");
					} else {
						sb.Append (",");
					}
					sb.Append (p.m_BossaiNames [i]);
				}
			}
			return sb.ToString ();
		}

		public static string ToString (Rebirth1.Network.StartMissionResponse p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("StartMissionResponse:");
			for (int i = 0; i < p.Stages.Count; ++i) {
				sb.Append ('\n').Append (ToString (p.Stages [i]));
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Only the stage's boss data is included in the output.
		/// </summary>
		public static string ToString (Rebirth1.Network.StartMissionResponse.Stage p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append (ToString (p.BossData));
			return sb.ToString ();
		}

		/// <summary>
		/// The element loop runs up to Boss.ElementCount, so ElementAttribute must hold at least
		/// that many entries. Values are written with no separator between them.
		/// </summary>
		public static string ToString (Rebirth1.Model.Boss p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("id:").Append (p.Id);
			sb.Append (" name:").Append (p.Name);
			sb.Append (" hp:").Append (p.Hp);
			sb.Append (" lv:").Append (p.Level);
			for (int i = 0; i < Rebirth1.Model.Boss.ElementCount; ++i) {
				// A line break comes before every group of four values, including the first group.
				// With 8 elements, the values appear as two lines of four below the header.
				if ((i % 4) == 0) {
					sb.Append ('\n');
				}
				sb.Append (p.ElementAttribute [i].ToString ());
			}
			return sb.ToString ();
		}

		public static string ToString (Rebirth1.Model.DuelBossMateria p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("Materia(id:").Append (p.MateriaId);
			sb.Append (" name:").Append (p.MateriaName);
			sb.Append (" r:").Append (p.Rarity);
			sb.Append (" Atk:").Append (p.Attack);
			sb.Append (" Skill:").Append (p.SkillRate);
			sb.Append (")");
			return sb.ToString ();
		}

		/// <summary>
		/// Gives output such as "int[3]:1,2,3". For an empty array it gives "int[0]:".
		/// </summary>
		public static string ToString (int[] p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("int[").Append (p.Length).Append ("]:");
			for (int i = 0; i < p.Length; ++i) {
				if (i != 0) {
					sb.Append (",");
				}
				sb.Append (p [i]);
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Copies the list into an array so the output matches the int[] form.
		/// </summary>
		public static string ToString (List<int> p)
		{
			return ToString (p.ToArray ());
		}

		/// <summary>
		/// The header sits on its own line, and each string follows on a tab-indented line.
		/// </summary>
		public static string ToString (string[] p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("string[").Append (p.Length).AppendLine ("]:");
			for (int i = 0; i < p.Length; ++i) {
				sb.Append ("\t").AppendLine (p [i]);
			}
			return sb.ToString ();
		}

		public static string ToString (float[] p)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("float[").Append (p.Length).Append ("]:");
			for (int i = 0; i < p.Length; ++i) {
				if (i != 0) {
					sb.Append (",");
				}
				sb.Append (p [i]);
			}
			return sb.ToString ();
		}

		public static string ToString (gv.LoginBonusData p)
		{
			return string.Format ("type-id:{0}-{1},AssetName:{2}", p.ItemType, p.ItemId, p.AssetName);
		}

		/// <summary>
		/// The first line holds the entry count, and each entry follows as key:value. Every value
		/// must be non-null, because ToString is called on it directly.
		/// </summary>
		public static string ToString (Dictionary<string, object> dic)
		{
			StringBuilder sb = new StringBuilder ();
			sb.Append ("dic:").AppendLine (dic.Count.ToString());
			foreach (KeyValuePair<string, object> obj in dic) {
				sb.AppendLine (string.Format ("{0}:{1}", obj.Key, obj.Value.ToString ()));
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Prints only the atlas names, one per line, through the List&lt;string&gt; overload.
		/// </summary>
		public static string ToString (Dictionary<string, UIAtlas> p)
		{
			return ToString (new List<string> (p.Keys));
		}

	}
}
