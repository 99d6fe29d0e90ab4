/*
 * Sends a get-mission-detail outcome to an IEventListener. It follows the same pattern as the
 * other listeners: the response is built in the constructor, and success or error forwards the
 * response or the code.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class GetMissionDetailListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onGetMissionDetail (GetMissionDetailResponse response);
			void onGetMissionDetailFailed (int errorCode);
		}
		
		public GetMissionDetailListener(IEventListener listener)
		{
			Listener = listener;
			Response = new GetMissionDetailResponse();
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			Listener.onGetMissionDetail (Response as GetMissionDetailResponse);
		}
		
		protected override void error (int errorCode)
		{
			// The code is passed on unchanged.
			Listener.onGetMissionDetailFailed (errorCode);
		}
		
	}
}
