/*
 * Records the result of an add-raid-reward request, which cRaidRoulette.Sequence polls through
 * IsEnd. Success keeps the response and builds roulette data from it. Failure stores the error
 * code, then either cancels with a gift-box-full message (code 257) or goes through common error
 * handling, which may ask for a retry.
 */
using UnityEngine;
using System;
using Rebirth1.Network;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    public class cRaidRewardListener : AddRaidRewardListener.IEventListener
    {
        public cRaidRewardListener()
        {
            IsEnd = false;
            IsSuccess = false;
            IsRetry = false;
            IsCancel = false;
            ErrorCode = 0;
        }

        public bool IsEnd { get; private set; }
        public bool IsSuccess { get; private set; }
        public int ErrorCode { get; private set; }
        public cRouletteData RouletteData { get; private set; }
        public AddRaidRewardResponse Response { get; private set; }
        public bool IsRetry { get; private set; }
        public bool IsCancel { get; private set; }

        public void onAddRaidReward(AddRaidRewardResponse response)
        {
            IsEnd = true;
            Response = response;
            // The built roulette data is used right away, and the raw raid response is attached to
            // it so later code can reach the raid response from the roulette data.
            RouletteData = cMissionEndBridge.makeRouletteData(response);

            RouletteData.RaidResponse = response;

            // IsRetry is cleared on success, so the caller's retry loop ends.
            IsSuccess = true;
            IsRetry = false;
        }

        public void onAddRaidRewardFailed(int errorCode)
        {
            IsEnd = true;
            ErrorCode = errorCode;
            IsSuccess = false;

            //プレゼントボックス満杯エラー時キャンセル処理
            if (errorCode == 257)
            {
                MessageBox _message_box = UniqueComponent<MessageBox>.Instance;
                MessageBox.ClickEventHandler _finish_handler = null;
                _message_box.open(Localization.Get("Error_Message"), Localization.Get("Error_Gift_Box_Already_Full"), MessageBox.Kind.Ok , _finish_handler, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
                IsCancel = true;
                return ;
            }

            // For every other code, the flag is set only when the handler reports the Retry type.
            MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type){
                if (type == CommonErrorHelper.Type.Retry) { IsRetry = true; }
            });
        }

    }

}
