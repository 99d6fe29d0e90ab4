using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the DecomposeBike reply, or its error code, back to the caller.
	/// </summary>
	public class DecomposeBikeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onDecomposeBike (DecomposeBikeResponse response);
			void onDecomposeBikeFailed (int errorCode);
		}
		
		public DecomposeBikeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new DecomposeBikeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onDecomposeBike (Response as DecomposeBikeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onDecomposeBikeFailed (errorCode);
		}
	}
}
