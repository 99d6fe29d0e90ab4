/*
 * Reports a change-favorite-friend request to an IEventListener. The response object is built
 * around the target friend before the request runs.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class ChangeFavoriteFriendListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeFavoriteFriend (ChangeFavoriteFriendResponse response);
			void onChangeFavoriteFriendFailed (int errorCode);
		}
		
		public ChangeFavoriteFriendListener(IEventListener listener, Friend targetFriend)
		{
			Listener = listener;
			Response = new ChangeFavoriteFriendResponse(targetFriend);
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			// The as cast gives null if Response has been replaced with an object of another type,
			// and the listener would receive that null.
			Listener.onChangeFavoriteFriend (Response as ChangeFavoriteFriendResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeFavoriteFriendFailed (errorCode);
		}
		
	}
}
