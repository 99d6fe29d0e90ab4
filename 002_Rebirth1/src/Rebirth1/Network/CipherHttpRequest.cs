using UnityLibs.Network;

namespace Rebirth1.Network
{
	/// <summary>
	/// The ciphered channel. HttpClient already sends the body as param = Cipher.Instance.encode(json)
	/// and decodes the reply, so this hands on to DefaultHttpRequest without encoding twice.
	/// </summary>
	public class CipherHttpRequest
	{
		public static void send(HttpRequest request, DefaultHttpRequest.IEventListener target) {
			DefaultHttpRequest.send(request, target);
		}
	}
}
