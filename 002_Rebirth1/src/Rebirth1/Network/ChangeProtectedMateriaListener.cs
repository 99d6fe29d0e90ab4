/*
 * Bridges the base listener's success and error callbacks to a typed IEventListener, handing over
 * the response made in the constructor or the error code.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the ChangeProtectedMateria reply, or its error code, back to the caller.
	/// </summary>
	public class ChangeProtectedMateriaListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeProtectedMateria (ChangeProtectedMateriaResponse response);
			void onChangeProtectedMateriaFailed (int errorCode);
		}
		
		public ChangeProtectedMateriaListener(IEventListener listener, Materia targetMateria)
		{
			Listener = listener;
			// The response is built around targetMateria before any reply exists, and success
			// passes on this same instance.
			Response = new ChangeProtectedMateriaResponse (targetMateria);
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onChangeProtectedMateria (Response as ChangeProtectedMateriaResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeProtectedMateriaFailed (errorCode);
		}
	}
}
