/*
 * Holds the build's fixed settings: localization names, external page URLs, per-environment server
 * URLs, cipher parameters and numeric tracking ids. The integer version is private and is exposed
 * raw through Version or as dotted text through getVersionString. The two Bridge account URLs are
 * built by filling a UUID and a fixed type id into private templates.
 */
using System.Security.Cryptography;

public class GameConfig
{
    /// <summary>
    /// These strings equal the literals that GameSetting.LocalizationLanguage stores and falls back
    /// to.
    /// </summary>
    public const string Localization_Japanese_String = "Japanese";
    public const string Localization_English_String = "English";
	
	public const string Official_Site_Url			= "http://www.game.example/bike/";
	public const string Use_Policy_Url				= "http://www.google.co.jp/";
	public const string Bridge_Emark_Url			= "http://bridge.game.example/?utm_source=bike&utm_medium=app";
	public const string Support_Url					= "https://support.game.example/main.php?la=0&id=10121";
	public const string Repayment_Form_Url			= "http://support.game.example/main.php?la=0&id=10121&h=aac5fa72";
	public const string Help_Url					= "http://help.game.example";
	public const string Store_Url					= "https://play.google.com/store/apps/details?id=com.example.bikegame";

    private const string Bridge_Inherit_Url_String= "https://account.bridge.game.example/ntv/35/update/top?UUID={0}&type={1}";
    private const string Bridge_DataBackup_Url_String = "https://account.bridge.game.example/ntv/35/reg/top?UUID={0}&type={1}";
    private const int Bridge_Type_Id = 2;

    /// <summary>
    /// Packs major, minor and patch as major*10000 + minor*100 + patch, so minor and patch must
    /// stay below 100 for getVersionString to split it correctly.
    /// </summary>
    private static int App_Version = 10901; 

    public const string Game_Server_Url_Development         = "http://dev.server.game.example/api";
	public const string Game_Server_Url_SDevelopment2		= "http://sdev2.game.example/api";
	public const string Game_Server_Url_SDevelopment3		= "http://sdev3.game.example/api";
	public const string Game_Server_Url_CDevelopment2		= "http://cdev2.game.example/api";
	public const string Game_Server_Url_CDevelopment3		= "http://cdev3.game.example/api";
	public const string Game_Server_Url_Staging				= "http://stg.server.game.example/api";
    public const string Game_Server_Url_Test                = "http://test.server.game.example/api";
    public const string Game_Server_Url_Test2               = "http://test2.server.game.example/api";
    public const string Game_Server_Url_Test3               = "http://test3.server.game.example/api";
    public const string Game_Server_Url_Check               = "http://chk.server.game.example/api";
    public const string Game_Server_Url_Jdg                 = "http://jdg.server.game.example/api";
	public const string Game_Server_Url_Pre					= "http://pre.game.example/api";
	public const string Game_Server_Url_Product				= "http://app.game.example/api";
	public const string Game_Server_Url_Staging2			= "http://stg2.server.game.example/api";

	/// <summary>
	/// These are public static fields rather than constants, so any code can reassign them at
	/// runtime.
	/// </summary>
	public static CipherMode Cipher_Mode					= CipherMode.ECB;
	public static string Cipher_Key							= "PLACEHOLDER_KEY_";
	public static int Cipher_Key_Size						= 128;
	public static int Cipher_Block_Size						= 128;
	
	public static string Db_Auth_Key						= "DB_AUTH_KEY_PLACEHOLDER";
	public static string Game_Server_Url					= "http://app.game.example/api";

	public static int PartyTrack_Id_Name					= 18362;
	public static int PartyTrack_Id_Tutorial				= 18346;
	public static int PartyTrack_Id_FirstPayment			= 18363;
	public static int PartyTrack_Id_Login					= 18364;
	public static int PartyTrack_Id_Share					= 36358;
	public static int PartyTrack_Id_Invite					= 36359;

	public static string getVersionString() {
		// Worked example: 10901 gives m = 1, n = 901 / 100 = 9 and o = 10901 - 10000 - 900 = 1, so
		// the result is "1.9.1"; the parts are not zero-padded.
		var m = App_Version / 10000;
		var n = (App_Version - m * 10000) / 100;
		var o = App_Version - m * 10000 - n * 100;
		return m.ToString () + "." + n.ToString () + "." + o;
	}

	public static int Version() {
		return App_Version;
	}

	public static void setConnectServerUrl(string url) {
		// Only logs the requested URL; Game_Server_Url keeps its value, which matches
		// Game_Server_Url_Product.
		Logger.info ("[GameConfig] Not supported SetConnectServerUrl() for product build => " + url);
	}

	// 引継ぎ、データ保存URL取得
	public static string getInhertUrl (string uuid) {
		// Fills {0} with the UUID and {1} with Bridge_Type_Id, 2, so the result ends with
		// "type=2".
		return string.Format(GameConfig.Bridge_Inherit_Url_String, uuid, Bridge_Type_Id);
	}
	
	public static string getDataBackupUrl () {
		// Reads the UUID from UniqueComponent<gv>.Instance.My rather than taking a parameter, and
		// the assert checks that it is set first.
		DebugUtils.Assert (UniqueComponent<gv>.Instance.My.Uuid != null);
		return string.Format(GameConfig.Bridge_DataBackup_Url_String, UniqueComponent<gv>.Instance.My.Uuid, Bridge_Type_Id);
	}
}
