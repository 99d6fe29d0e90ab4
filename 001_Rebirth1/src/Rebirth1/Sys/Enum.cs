using UnityEngine;
using Rebirth1;

namespace Rebirth1.Sys {
/// <summary>
/// Value order matters: None is 0 and Max is one past the last enemy, so the real enemies run from
/// 1 to Max-1 and Max can serve as a count or loop bound. New entries must go before Max.
/// </summary>
public enum eChaseEnemy {
	None,
	/// <summary>
	/// Each name is z plus a three-digit group and a three-digit variant, for example z003004 is
	/// group 003, variant 004. The trailing comments give the readable names used in kChaseEnemy.
	/// </summary>
	z001001,	// RedSaucer,		// ＲＥＤ ﾚﾎﾞﾘｭｰｼｮﾝ
	z001002,	// BeeSaucer,		// BEE ﾚﾎﾞﾘｭｰｼｮﾝ
	z001003,	// MetalSaucer,		// METAL ﾚﾎﾞﾘｭｰｼｮﾝ
	z002001,	// HeliGunner,		// ﾍﾘｶﾞﾝﾅｰ
	z002002,	// SkyGunner,		// ｽｶｲｶﾞﾝﾅｰ
	z002003,	// SkyArmor,		// ｽｶｲｱｰﾏｰ
	z003001,	// GuardHound,		// ｶﾞｰﾄﾞﾊｳﾝﾄﾞ
	z003002,	// BloodTaste,		// ﾌﾞﾗｯﾄﾞﾃｲｽﾄ
	z003003,	// A_Hound,			// ｱﾝﾄﾞﾛﾝﾄﾞ
	z003004,	// DarkNation,		// ﾀﾞｰｸﾈｲｼｮﾝ
	z004001,	// Ahriman,			// ｱﾘﾏﾝ
	z004002,	// BatEye,			// ﾊﾞｯﾄｱｲ
	z004003,	// A_Ahriman,		// ｱﾝﾄﾞｱﾘﾏﾝ
	z005001,	// Bomb,			// ﾎﾞﾑ
	z005002,	// RemedyBomb,		// ﾚﾒﾃﾞｨｰﾎﾞﾑ
	z005003,	// GrayBomb,		// ｸﾞﾚｲﾎﾞﾑ
	z006001,	// MothSlasher,		// ﾓｽｽﾗｯｼｬｰ
	z006002,	// CrazySaw,		// ｸﾚｲｼﾞｰｿｰ
	z006003,	// HellSlasher,		// ﾍﾙｽﾗｯｼｬｰ
	z007001,	// Kactuar,			// ｶｸﾀｼｭｸﾀｷｭｴﾙ
	z007002,	// Kactaar,			// ｶｸﾀｼｭｸﾀｧｱﾙ
	z008001,	// DorkyFace,		// ﾄﾞｰｷｰﾌｪｲｽ
	z008002,	// Nightmare,		// ﾅｲﾄﾒｱ
	z009001,	// Sentry,			// ｻﾝﾄﾘｰ
	z009002,	// Corporal,		// ｺｰﾎﾟﾗﾙ
	z010001,	// Private,			// ﾌﾟﾗｲﾍﾞｰﾄ
	z010002,	// Sergeant,		// ｻｰｼﾞｪﾝﾄ
Max
}

/// <summary>
/// Readable aliases for the coded enum values. As consts they are copied into calling code when it
/// is compiled, so changing a mapping needs those callers rebuilt.
/// </summary>
public class kChaseEnemy {
	public const eChaseEnemy RedSaucer		= eChaseEnemy.z001001;
	public const eChaseEnemy BeeSaucer		= eChaseEnemy.z001002;
	public const eChaseEnemy MetalSaucer		= eChaseEnemy.z001003;
	public const eChaseEnemy HeliGunner		= eChaseEnemy.z002001;
	public const eChaseEnemy SkyGunner		= eChaseEnemy.z002002;
	public const eChaseEnemy SkyArmor		= eChaseEnemy.z002003;
	public const eChaseEnemy GuardHound		= eChaseEnemy.z003001;
	public const eChaseEnemy BloodTaste		= eChaseEnemy.z003002;
	public const eChaseEnemy A_Hound		= eChaseEnemy.z003003;
	public const eChaseEnemy DarkNation		= eChaseEnemy.z003004;
	public const eChaseEnemy Ahriman		= eChaseEnemy.z004001;
	public const eChaseEnemy BatEye			= eChaseEnemy.z004002;
	public const eChaseEnemy A_Ahriman		= eChaseEnemy.z004003;
	public const eChaseEnemy Bomb			= eChaseEnemy.z005001;
	public const eChaseEnemy RemedyBomb		= eChaseEnemy.z005002;
	public const eChaseEnemy GrayBomb		= eChaseEnemy.z005003;
	public const eChaseEnemy MothSlasher		= eChaseEnemy.z006001;
	public const eChaseEnemy CrazySaw		= eChaseEnemy.z006002;
	public const eChaseEnemy HellSlasher		= eChaseEnemy.z006003;
	public const eChaseEnemy Kactuar		= eChaseEnemy.z007001;
	public const eChaseEnemy Kactaar		= eChaseEnemy.z007002;
	public const eChaseEnemy DorkyFace		= eChaseEnemy.z008001;
	public const eChaseEnemy Nightmare		= eChaseEnemy.z008002;
	public const eChaseEnemy Sentry			= eChaseEnemy.z009001;
	public const eChaseEnemy Corporal		= eChaseEnemy.z009002;
	public const eChaseEnemy Private		= eChaseEnemy.z010001;
	public const eChaseEnemy Sergeant		= eChaseEnemy.z010002;
}

}
