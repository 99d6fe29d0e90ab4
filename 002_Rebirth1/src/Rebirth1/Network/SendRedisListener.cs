/*
 * Relays a send-redis result to an IEventListener. The constructor builds the response, and
 * success or error forwards either that response or the code.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class SendRedisListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onSendRedis (SendRedisResponse response);
			void onSendRedisFailed (int errorCode);
		}
		
		public SendRedisListener(IEventListener listener)
		{
			Listener = listener;
			Response = new SendRedisResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onSendRedis (Response as SendRedisResponse);
		}
		
		protected override void error (int errorCode)
		{
			// Only the error code is forwarded here.
			Listener.onSendRedisFailed (errorCode);
		}
	}
}
