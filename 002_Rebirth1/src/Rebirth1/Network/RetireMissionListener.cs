/*
 * Forwards a retire-mission result to an IEventListener. The response is made in the constructor;
 * success sends it on, and error sends only the code.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class RetireMissionListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onRetireMission (RetireMissionResponse response);
			void onRetireMissionFailed (int errorCode);
		}
		
		public RetireMissionListener(IEventListener listener)
		{
			Listener = listener;
			Response = new RetireMissionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			// The as cast gives null if Response is replaced.
			Listener.onRetireMission (Response as RetireMissionResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onRetireMissionFailed (errorCode);
		}
		
	}
}
