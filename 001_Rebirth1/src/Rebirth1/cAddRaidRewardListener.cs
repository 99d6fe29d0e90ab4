/*
 * Records the result of an add-raid-roulette-reward request in properties that a caller can poll.
 * IsEnd turns true on either callback. IsSuccess, together with Response or ErrorCode, tells which
 * callback came.
 */
using UnityEngine;

namespace Rebirth1
{
	public class cAddRaidRewardListener : Network.AddRaidRouletteRewardListener.IEventListener
	{
		public bool IsEnd {
			get;
			private set;
		}
		public bool IsSuccess {
			get;
			private set;
		}
		public int ErrorCode {
			get;
			private set;
		}
		public Network.AddRaidRouletteRewardResponse Response {
			get;
			private set;
		}
		public bool IsRetry {
			get;
			private set;
		}

		public cAddRaidRewardListener()
		{
			IsEnd = false;
			IsSuccess = false;
			IsRetry = false;
			ErrorCode = 0;
		}

		public void onAddRaidRouletteReward(Network.AddRaidRouletteRewardResponse response)
		{
			IsEnd = true;
			Response = response;
			IsSuccess = true;
			UniqueComponent<gv>.Instance.IsAddRaidRouletteRewardFinish = true;
		}
		
		public void onAddRaidRouletteRewardFailed(int errorCode)
		{
			IsEnd = true;
			ErrorCode = errorCode;
			IsSuccess = false;

			// IsRetry is set only when the common error handling reports the Retry type through
			// this callback.
			MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type)=> {
				if(type == CommonErrorHelper.Type.Retry)
				{
					IsRetry = true;
				}
			});
		}
	}
}
