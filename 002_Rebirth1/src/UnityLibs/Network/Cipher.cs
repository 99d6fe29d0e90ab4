// The game's wire cipher: AES with GameConfig's Cipher_* settings, the encrypted bytes carried as Base64 text both ways.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityLibs.Network {

	public class Cipher {

		private static Cipher instance;

		public static Cipher
		Instance {
			get {
				if (null == instance) {
					instance = new Cipher();
				}
				return instance;
			}
		}

		private Aes
		create() {
			Aes aes			= Aes.Create();
			aes.Mode		= GameConfig.Cipher_Mode;
			aes.KeySize		= GameConfig.Cipher_Key_Size;
			aes.BlockSize	= GameConfig.Cipher_Block_Size;
			aes.Padding		= PaddingMode.PKCS7;
			// The key is the setting's UTF-8 bytes, cut or zero-filled to the key size; the IV is zero (ECB uses none).
			byte[] key		= new byte[GameConfig.Cipher_Key_Size / 8];
			byte[] text		= Encoding.UTF8.GetBytes(GameConfig.Cipher_Key);
			Array.Copy(text, key, Math.Min(text.Length, key.Length));
			aes.Key			= key;
			aes.IV			= new byte[GameConfig.Cipher_Block_Size / 8];
			return aes;
		}

		/// <summary>
		/// Plain text -> AES -> Base64, the value of the form field "param".
		/// </summary>
		public string
		encode(string text) {
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			using (Aes aes = create()) {
				return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
			}
		}

		/// <summary>
		/// A reply body (Base64 text of the AES bytes) -> plain text.
		/// </summary>
		public string
		decode(byte[] data) {
			byte[] bytes = Convert.FromBase64String(Encoding.ASCII.GetString(data).Trim());
			using (Aes aes = create()) {
				return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
			}
		}
	}
}
