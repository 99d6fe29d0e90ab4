using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the EvolveMateria reply, or its error code, back to the caller.
	/// </summary>
	public class EvolveMateriaListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onEvolveMateria (EvolveMateriaResponse response);
			void onEvolveMateriaFailed (int errorCode);
		}
		
		public EvolveMateriaListener(IEventListener listener)
		{
			Listener = listener;
			Response = new EvolveMateriaResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onEvolveMateria (Response as EvolveMateriaResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onEvolveMateriaFailed (errorCode);
		}
	}
}
