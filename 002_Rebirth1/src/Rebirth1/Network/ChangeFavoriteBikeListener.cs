/*
 * Passes the result of a change-favorite-bike request to an IEventListener. The constructor builds
 * the response around the target bike, and the success or error override hands on that response or
 * the error code.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class ChangeFavoriteBikeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeFavoriteBike (ChangeFavoriteBikeResponse response);
			void onChangeFavoriteBikeFailed (int errorCode);
		}
		
		public ChangeFavoriteBikeListener (IEventListener listener, Bike targetBike)
		{
			Listener = listener;
			// The response is created before the request runs, so it already holds the target bike
			// when success reads it.
			Response = new ChangeFavoriteBikeResponse (targetBike);
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			Listener.onChangeFavoriteBike (Response as ChangeFavoriteBikeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeFavoriteBikeFailed (errorCode);
		}
	}
}
