/*
 * Reports a finish-bridge-transaction request to an IEventListener. The constructor builds an
 * empty response, and success hands over that object while error passes on only the integer code.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class FinishBridgeTransactionListener : DefaultRequestListener
	{
		
		public interface IEventListener{
			void onFinishBridgeTransaction (FinishBridgeTransactionResponse response);
			void onFinishBridgeTransactionFailed (int errorCode);
		}
		
		public FinishBridgeTransactionListener(IEventListener listener)
		{
			Listener = listener;
			Response = new FinishBridgeTransactionResponse();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			Listener.onFinishBridgeTransaction (Response as FinishBridgeTransactionResponse);
		}
		
		protected override void error (int errorCode)
		{
			// No response data reaches the caller on failure, only the code.
			Listener.onFinishBridgeTransactionFailed (errorCode);
		}
		
	}
}
