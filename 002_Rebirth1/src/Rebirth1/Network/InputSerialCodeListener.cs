/*
 * Routes an input-serial-code result to an IEventListener. The response is created at construction
 * time, and each outcome triggers exactly one of the two callbacks.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class InputSerialCodeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onInputSerialCode (InputSerialCodeResponse response);
			void onInputSerialCodeFailed (int errorCode);
		}
		
		public InputSerialCodeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new InputSerialCodeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			// The callback receives the constructor's response instance.
			Listener.onInputSerialCode (Response as InputSerialCodeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onInputSerialCodeFailed (errorCode);
		}

	}
}
