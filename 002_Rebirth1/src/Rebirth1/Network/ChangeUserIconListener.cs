/*
 * Forwards a change-user-icon result to an IEventListener. Unlike the favorite listeners, its
 * response is built with no target object, so any details must come from the response itself.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class ChangeUserIconListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeUserIcon(ChangeUserIconResponse response);
			void onChangeUserIconFailed(int errorCode);
		}
		
		public ChangeUserIconListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ChangeUserIconResponse ();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			// The callback gets the same instance the constructor assigned.
			Listener.onChangeUserIcon (Response as ChangeUserIconResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeUserIconFailed (errorCode);
		}

	}
}
