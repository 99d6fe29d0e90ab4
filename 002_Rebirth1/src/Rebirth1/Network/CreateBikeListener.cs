using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the CreateBike reply, or its error code, back to the caller.
	/// </summary>
	public class CreateBikeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onCreateBike (CreateBikeResponse response);
			void onCreateBikeFailed (int errorCode);
		}
		
		public CreateBikeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new CreateBikeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onCreateBike (Response as CreateBikeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onCreateBikeFailed (errorCode);
		}
	}
}
