/*
 * Routes an input-invite-code result to an IEventListener. On success the caller receives the
 * response built in the constructor, and on failure it receives the error code.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class InputInviteCodeListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onInputInviteCode (InputInviteCodeResponse response);
			void onInputInviteCodeFailed (int errorCode);
		}
		
		public InputInviteCodeListener(IEventListener listener)
		{
			Listener = listener;
			Response = new InputInviteCodeResponse();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			// A null Listener makes this call throw.
			Listener.onInputInviteCode (Response as InputInviteCodeResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onInputInviteCodeFailed (errorCode);
		}

	}
}
