/*
 * Lists every invite reward with the invite count that unlocks it, plus the current count and the
 * invites left before the limit. setData rebuilds the list from gv and is guarded by ListUpdating,
 * which Update clears each frame, so repeated calls between two Update runs rebuild only once.
 */
using UnityLibs;
using UnityEngine;

public class UI_Others_InviteCode_Reward : MenuContents
{
    [SerializeField]
    private GameObject scrollView;
    [SerializeField]
    private GameObject inviteRewardListParent;

    [SerializeField]
    private UILabel nowCountLabel;
    [SerializeField]
    private UILabel nowCount;
    [SerializeField]
    private UILabel nextCountLabel;
    [SerializeField]
    private UILabel nextCount;

    private bool ListUpdating { get; set; }

    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        this.setData();

        this.startFadeIn();
    }

    private void Update()
    {
        this.ListUpdating = false;
    }

    private void setData()
    {
        if (this.ListUpdating)
        {
            return;
        }
        this.ListUpdating = true;

        // The flag is set even when the object is inactive and nothing is built.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        this.destroyAllChilds(this.inviteRewardListParent);

        long nowCountValue = UniqueComponent<gv>.Instance.InviteInfo.InviteCount;
        // Remaining is limit minus count, clamped at 0: a limit of 10 with a count of 12 shows 0,
        // not -2.
        long nextCountValue = UniqueComponent<gv>.Instance.InviteLimit - UniqueComponent<gv>.Instance.InviteInfo.InviteCount;
        if (nextCountValue < 0)
        {
            nextCountValue = 0;
        }

        this.nowCount.text = nowCountValue.ToString();
        this.nextCount.text = nextCountValue.ToString();

        long rewardGroupCount = 0;
        long rewardCount = 0;

        foreach (var rewardGroup in UniqueComponent<gv>.Instance.InviteInfo.InviteReward)
        {
            rewardGroupCount++;

            // One row per reward, each labelled with its group's threshold, so a group of three
            // rewards adds three rows.
            foreach (var reward in rewardGroup.Rewards)
            {
                UI_InviteRewardItem.create(this.gameObject, this.inviteRewardListParent, reward, rewardGroup.InviteCount);

                rewardCount++;
            }
        }

        NGUIUtils.resetScroll(this.scrollView, this.inviteRewardListParent);
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back");

        UniqueComponent<MenuController>.Instance.back();
    }

}
