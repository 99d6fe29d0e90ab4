/*
 * Captions become flag bits by shifting their index: HOME (1) gives 1<<1 = 2 and ETC (6) gives 64.
 * No caption takes bit 0, and ALL, the OR of the six caption bits, is 126; common screen flags are
 * separate single bits.
 */
namespace Rebirth1.Common
{
	/// <summary>
	/// 	キャプション種類
	/// </summary>
	public enum eCaption
	{
		NONE,				//無し

		HOME,				//HOME
		MISSION,			//ミッション
		CUSTOM,				//改造
		GACHA,				//ガチャ
		FRIEND,				//コミュニティ
		ETC,				//その他

		MAX,				
		/// <summary>
		/// COMMUNITY is only another name for FRIEND (5); MAX, declared before it, stays 7.
		/// </summary>
		COMMUNITY				= FRIEND,
	}

	/// <summary>
	/// 	キャプション種類（フラグ）
	/// </summary>
	[System.Flags]
	public enum eCaptionFlag
	{
		NONE				= 0,
		HOME				= ( 1<<(int)eCaption.HOME ),
		MISSION				= ( 1<<(int)eCaption.MISSION ),
		CUSTOM				= ( 1<<(int)eCaption.CUSTOM ),
		GACHA				= ( 1<<(int)eCaption.GACHA ),
		FRIEND				= ( 1<<(int)eCaption.FRIEND ),
		ETC					= ( 1<<(int)eCaption.ETC ),
		ALL = ( ( 1<<(int)eCaption.HOME ) | ( 1<<(int)eCaption.MISSION ) | ( 1<<(int)eCaption.CUSTOM ) | ( 1<<(int)eCaption.GACHA ) | ( 1<<(int)eCaption.FRIEND ) | ( 1<<(int)eCaption.ETC ) ),

		COMMUNITY           = FRIEND,
	}
	/// <summary>
	/// 	コモン画面フラグ
	/// </summary>
	[System.Flags]
	public enum eCommonScreenFlag
	{
		DEFAULT				= 0,
		NO_CHARA_MODEL		= ( 1<<0 ),
		NO_COMMON_MENU		= ( 1<<1 ),
		NO_USER_STATUS		= ( 1<<2 ),
	}
}
