// Stands in for the game's GameConfig on the server side: a copy of the settings the server needs (the game's file brings in Logger and gv, so it can't be linked).
using System.Security.Cryptography;

public class GameConfig
{
	private static int App_Version = 10901;

	public static CipherMode Cipher_Mode = CipherMode.ECB;
	public static string Cipher_Key = "PLACEHOLDER_KEY_";
	public static int Cipher_Key_Size = 128;
	public static int Cipher_Block_Size = 128;

	public static int Version() { return App_Version; }

	public static string getVersionString()
	{
		return (App_Version / 10000) + "." + (App_Version / 100 % 100) + "." + (App_Version % 100);
	}
}
