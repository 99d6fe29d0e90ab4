/*
 * Extends end-mission reply handling with a settable flag for an already-claimed clear reward.
 */
namespace Rebirth1.Network
{
    public class AddRaidRewardResponse : EndMissionResponse
    {
        public AddRaidRewardResponse() : base() { }

        public bool IsAlreadyGotClearReward { get; set; }
    }
}
