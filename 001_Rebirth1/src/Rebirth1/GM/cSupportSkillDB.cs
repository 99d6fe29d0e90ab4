/*
 * Maps each support skill tier to its display text, icon sprite name and effect ratio, all held as
 * fixed values in code. Each of the five bonus families has three tiers worth 0.1, 0.2 and 0.3,
 * and getInstruction reads these ratios, so the shown percentage follows any change to them. A
 * ratio getter returns 0 for any skill outside its family, so any getter can be asked about any
 * skill.
 */
using UnityEngine;

namespace Rebirth1.GM
{
	/// <summary>
	/// サポートスキルのDB的な
	/// 殆ど固定で動的要素はないのでJSONファイルやDBアトラスかと思ったけど
	/// プログラムからデータを作った方が早いかなーと思ったのでこの形に
	/// </summary>
	public class cSupportSkillDB
	{
		/// <summary>
		/// Picks the localized template for the skill's family and fills its single placeholder
		/// with the ratio as a whole percentage.
		/// </summary>
		public static string getInstruction( eSupportSkill skill )
		{
			switch (skill) {
			case eSupportSkill.PowerUp1:
			case eSupportSkill.PowerUp2:
			case eSupportSkill.PowerUp3:
				// Worked example: PowerUp2 gives 0.2f * 100f = 20, cast to int, so the text shows
				// 20.
				return string.Format( Localization.Get ("Text_On_Mission_SupportSkill_AttackUp"), (int)(getAttackRatio(skill)*100f));

			case eSupportSkill.GuardUp1:
			case eSupportSkill.GuardUp2:
			case eSupportSkill.GuardUp3:
				return string.Format( Localization.Get ("Text_On_Mission_SupportSkill_DefenceUp"), (int)(getDefenseRatio(skill)*100f));

			case eSupportSkill.MagicUp1:
			case eSupportSkill.MagicUp2:
			case eSupportSkill.MagicUp3:
				return string.Format( Localization.Get ("Text_On_Mission_SupportSkill_MateriaPowerUp"), (int)(getMagicRatio(skill)*100f));

			case eSupportSkill.GilUp1:
			case eSupportSkill.GilUp2:
			case eSupportSkill.GilUp3:
				return string.Format( Localization.Get ("Text_On_Mission_SupportSkill_GilUp"), (int)(getGilRatio(skill)*100f));

			case eSupportSkill.ExpUp1:
			case eSupportSkill.ExpUp2:
			case eSupportSkill.ExpUp3:
				return string.Format( Localization.Get ("Text_On_Mission_SupportSkill_ExpUp"), (int)(getExpRatio(skill)*100f));

			case eSupportSkill.UnisonLimitBreak:
				// The template is still run through string.Format with no arguments, so any brace
				// in the localized text must be escaped.
				return string.Format( Localization.Get ("Text_On_Mission_SupportSkill_UnisonLimitBreak"));
			}
			// Skills with no case here, such as values added to the enum later, get a visible
			// marker string rather than an exception.
			return "error:"+skill.ToString();
		}

		/// <summary>
		/// All three tiers of a family share one icon; only the description text tells the tiers
		/// apart.
		/// </summary>
		public static string getIconName( eSupportSkill skill )
		{
			switch (skill) {
			case eSupportSkill.PowerUp1:
			case eSupportSkill.PowerUp2:
			case eSupportSkill.PowerUp3:
				return "ic_sptskill001";
				
			case eSupportSkill.GuardUp1:
			case eSupportSkill.GuardUp2:
			case eSupportSkill.GuardUp3:
				return "ic_sptskill003";
				
			case eSupportSkill.MagicUp1:
			case eSupportSkill.MagicUp2:
			case eSupportSkill.MagicUp3:
				return "ic_sptskill002";

			case eSupportSkill.ExpUp1:
			case eSupportSkill.ExpUp2:
			case eSupportSkill.ExpUp3:
				return "ic_sptskill004";
				
			case eSupportSkill.GilUp1:
			case eSupportSkill.GilUp2:
			case eSupportSkill.GilUp3:
				return "ic_sptskill005";

			case eSupportSkill.UnisonLimitBreak:
				return "ic_sptskill006";
			}
			// Any skill without a case falls back to the base icon name.
			return "ic_sptskill000";
		}

		/// <summary>
		/// Only the PowerUp tiers yield a nonzero value.
		/// </summary>
		public static float getAttackRatio( eSupportSkill skill )
		{
			switch (skill) {
			case eSupportSkill.PowerUp1:
				return 0.1f;
				
			case eSupportSkill.PowerUp2:
				return 0.2f;
				
			case eSupportSkill.PowerUp3:
				return 0.3f;
			}
			return 0.0f;
		}

		public static float getDefenseRatio( eSupportSkill skill )
		{
			switch (skill) {
			case eSupportSkill.GuardUp1:
				return 0.1f;
				
			case eSupportSkill.GuardUp2:
				return 0.2f;
				
			case eSupportSkill.GuardUp3:
				return 0.3f;
				
			}
			return 0.0f;
		}

		public static float getMagicRatio( eSupportSkill skill )
		{
			switch (skill) {
			case eSupportSkill.MagicUp1:
				return 0.1f;
				
			case eSupportSkill.MagicUp2:
				return 0.2f;
				
			case eSupportSkill.MagicUp3:
				return 0.3f;
			}
			return 0.0f;
		}

		public static float getExpRatio( eSupportSkill skill )
		{
			switch (skill) {
			case eSupportSkill.ExpUp1:
				return 0.1f;
				
			case eSupportSkill.ExpUp2:
				return 0.2f;
				
			case eSupportSkill.ExpUp3:
				return 0.3f;
			}
			return 0.0f;
		}

		public static float getGilRatio( eSupportSkill skill )
		{
			switch (skill) {
			case eSupportSkill.GilUp1:
				return 0.1f;
				
			case eSupportSkill.GilUp2:
				return 0.2f;
				
			case eSupportSkill.GilUp3:
				return 0.3f;
			}
			return 0.0f;
		}

	}
}
