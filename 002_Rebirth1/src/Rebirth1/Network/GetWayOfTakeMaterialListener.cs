/*
 * Passes a get-way-of-take-material result to an IEventListener. The constructor creates an empty
 * response, the success override casts it back to its concrete type, and the error override
 * forwards the code.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class GetWayOfTakeMaterialListener : DefaultRequestListener
	{

		public interface IEventListener{
			void onGetWayOfTakeMaterial (GetWayOfTakeMaterialResponse response);
			void onGetWayOfTakeMaterialFailed (int errorCode);
		}
		
		public GetWayOfTakeMaterialListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetWayOfTakeMaterialResponse();
		}
		
		IEventListener Listener { set; get; }

		//Callback
		protected override void success ()
		{
			Listener.onGetWayOfTakeMaterial (Response as GetWayOfTakeMaterialResponse);
		}

		protected override void error (int errorCode)
		{
			// Failure forwards only the integer code.
			Listener.onGetWayOfTakeMaterialFailed (errorCode);
		}
	}
}
