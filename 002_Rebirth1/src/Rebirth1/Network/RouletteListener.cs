/*
 * Sends a roulette request's outcome to an IEventListener. The response is created up front and
 * cast back to its concrete type on success.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class RouletteListener : DefaultRequestListener
	{

		public interface IEventListener{
			void onRoulette (RouletteResponse response);
			void onRouletteFailed (int errorCode);
		}
		
		public RouletteListener(IEventListener listener)
		{
			Listener = listener;
			Response = new RouletteResponse();
		}
		
		IEventListener Listener { set; get; }

		//Callback
		protected override void success ()
		{
			Listener.onRoulette (Response as RouletteResponse);
		}

		protected override void error (int errorCode)
		{
			// Failure passes only the code.
			Listener.onRouletteFailed (errorCode);
		}
	}
}
