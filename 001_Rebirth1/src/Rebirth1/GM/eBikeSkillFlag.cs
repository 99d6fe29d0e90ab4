/*
 * Bike skills as bit flags, so several can be combined with bitwise OR.
 */
using System;

namespace Rebirth1.GM
{
	[Flags]
	public enum eBikeSkillFlag
	{
		None = 0x0,
		/// <summary>
		/// No member uses 0x1; each flag equals 1 shifted left by the matching eBikeSkill value,
		/// for example HeatUp 3 gives 0x8.
		/// </summary>
		SuperWallAttack = 0x2,
		BarricadeBreak = 0x4,
		HeatUp = 0x8,
		ChargeBoost = 0x10,
		SuperWallAttack2 = 0x20,
	}
}
