/*
 * Returns a duel boss display name by using the boss id's integer value as an index into a fixed
 * string list.
 */
using Rebirth1.Duel;

namespace Rebirth1.GM
{
	/// <summary> 決戦　Boss のデータベース(文字列) </summary>
	public class cDuelBossData
	{
		private static string[] s_names = new string[]
		{
			string.Empty,
			"神羅隊長",
			"神羅上級兵",	//決戦「Ｍ０２」で戦う民兵(通常)
			"ウータイ　甲兵",
			"ウータイ　兵督",
			"ジェネラルタンク",
			"グロスパンツァー",
			"リスキーボム",
			"グレネード",
			"ガードスコーピオン",
			"ガードスパイダー",
			"ガーディアンアイズ",
			"ベヒーモス",
			"キングベヒーモス",
			"ジャボテンダー",
			"イフリート", "魔晄イフリート",
			"バハムート", "バハムート・烈",
			"神羅下級兵",
			"ガードスパイダー",
		};

		public static string getName(eDuelBoss id)
		{
			// Clamping means a negative id returns the empty first entry and an id past the end
			// returns the last entry, instead of throwing.
			int idx = UnityEngine.Mathf.Clamp((int)id, 0, s_names.Length - 1);
			return s_names[idx];
		}

	}
}
