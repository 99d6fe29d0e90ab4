using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the GetRanking reply, or its error code, back to the caller.
	/// </summary>
	public class GetRankingListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetRanking (GetRankingResponse response);
			void onGetRankingFailed (int errorCode);
		}
		
		public GetRankingListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetRankingResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onGetRanking (Response as GetRankingResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onGetRankingFailed (errorCode);
		}
	}
}
