/*
 * Delivers a get-inherit-unique-id result to an IEventListener. The response is created when the
 * listener is constructed and is passed, cast to its own type, to the success callback.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class GetInheritUniqueIdListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetInheritUniqueId (GetInheritUniqueIdResponse response);
			void onGetInheritUniqueIdFailed (int errorCode);
		}
		
		public GetInheritUniqueIdListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetInheritUniqueIdResponse();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			Listener.onGetInheritUniqueId (Response as GetInheritUniqueIdResponse);
		}
		
		protected override void error (int errorCode)
		{
			// Only the error code reaches the caller on failure.
			Listener.onGetInheritUniqueIdFailed (errorCode);
		}

	}
}
