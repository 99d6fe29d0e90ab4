/*
 * Reports a receive-achievement request to an IEventListener. The constructor takes no target, so
 * the response starts empty, and success passes it on cast to its concrete type.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class ReceiveAchievementListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onReceiveAchievement (ReceiveAchievementResponse response);
			void onReceiveAchievementFailed (int errorCode);
		}
		
		public ReceiveAchievementListener(IEventListener listener)
		{
			Listener = listener;
			Response = new ReceiveAchievementResponse();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			Listener.onReceiveAchievement (Response as ReceiveAchievementResponse);
		}
		
		protected override void error (int errorCode)
		{
			// Failure passes only the code.
			Listener.onReceiveAchievementFailed (errorCode);
		}

	}
}
