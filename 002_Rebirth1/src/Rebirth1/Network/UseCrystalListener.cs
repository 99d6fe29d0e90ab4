using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the UseCrystal reply, or its error code, back to the caller.
	/// </summary>
	public class UseCrystalListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onUseCrystal (UseCrystalResponse response);
			void onUseCrystalFailed (int errorCode);
		}
		
		public UseCrystalListener(IEventListener listener)
		{
			Listener = listener;
			Response = new UseCrystalResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onUseCrystal (Response as UseCrystalResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onUseCrystalFailed (errorCode);
		}
	}
}
