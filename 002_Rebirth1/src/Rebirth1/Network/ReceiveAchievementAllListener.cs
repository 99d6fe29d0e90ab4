/*
 * Reports a receive-all-achievements request to an IEventListener. The response is built in the
 * constructor, and the success or error override forwards that response or the error code to the
 * matching callback.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class ReceiveAchievementAllListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onReceiveAchievementAll (ReceiveAchievementAllResponse response);
			void onReceiveAchievementAllFailed (int errorCode);
		}
		
		public ReceiveAchievementAllListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ReceiveAchievementAllResponse();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			Listener.onReceiveAchievementAll (Response as ReceiveAchievementAllResponse);
		}
		
		protected override void error (int errorCode)
		{
			// The failure path passes only the code.
			Listener.onReceiveAchievementAllFailed (errorCode);
		}

	}
}
