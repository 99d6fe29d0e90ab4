/*
 * Plays the raid-clear effect and then reports the result. open reads the kill and over-kill flags
 * from shared game state, restarts each tween and starts a stopwatch, and Update closes the effect
 * once directionSecond has elapsed. close picks a message key from three things: whether a running
 * raid is selected, the two flags, and the reward state. It shows that message and runs the
 * caller's callback after OK, or runs the callback at once when no key applies. When only
 * over-kill is set, open skips the effect, clears both shared flags and closes straight away.
 */
using System.Diagnostics;

using UnityEngine;

public class UI_RaidClear : UniqueComponent<UI_RaidClear>
{
    #region ===Delegate===

    public delegate void CompleteCallback();

    /// <summary>
    /// Supplied to open. close runs it after the message's OK, or directly when no message is
    /// shown.
    /// </summary>
    private CompleteCallback Callback { get; set; }

    #endregion

    #region ===Field===

    [SerializeField]
    private float directionSecond;

    [SerializeField]
    private UITweener[] tweens;

    #endregion

    #region ===Component===
    /// <summary>
    /// Non-null only while the effect is playing; close sets it to null so Update stops checking.
    /// </summary>
    private Stopwatch stopwatch;
    #endregion

    #region ===Property===

    /// <summary>
    /// Copies of the shared flags taken in open; close uses these even after open has cleared the
    /// shared ones.
    /// </summary>
    private bool IsKill { get; set; }

    private bool IsOverKill { get; set; }

    #endregion

    #region ===UniqueComponent Override===

    protected override void initialize()
    {
        // Starts hidden until open is called.
        this.deactivate();
    }

    #endregion

    void Start()
    {
    }

    void Update()
    {
        // For example, a directionSecond of 2.5 closes the effect once 2500 ms have elapsed.
        if (this.stopwatch != null && this.stopwatch.ElapsedMilliseconds >= this.directionSecond * 1000f)
        {
            this.close();
        }
    }

    public void open(CompleteCallback callback = null)
    {
        this.activate(true);

        this.Callback = callback;

        // Comparing with true means any value other than true reads as not killed.
        IsKill = (UniqueComponent<gv>.Instance.IsRaidBossKilled == true);
        IsOverKill = (UniqueComponent<gv>.Instance.IsRaidBossOverKilled == true);

        // Over-kill without kill skips the tweens. The local flags keep their values, so close
        // still picks an over-kill-only message.
        if (IsKill == false && IsOverKill)
        {
            UniqueComponent<gv>.Instance.IsRaidBossKilled = false;
            UniqueComponent<gv>.Instance.IsRaidBossOverKilled = false;
            this.close();
            return;
        }

        foreach (var tween in this.tweens)
        {
            // Each tween is reset before Play so that a second open replays it from its start.
            tween.ResetToBeginning();
            tween.Play();
        }

        this.stopwatch = new Stopwatch();
        this.stopwatch.Start();
    }

    public void close()
    {
        this.deactivate();

        this.stopwatch = null;

        string msgCode = string.Empty;

        // A selected running raid leads to the Encounter message keys, and no selected raid leads
        // to the Helper keys. Reward states other than Received and NotReceive leave msgCode
        // empty.
        if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null)
        {
            // Bossキル状態
            if (IsOverKill == false)
            {
                if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.Received)
                {
                    msgCode = "Message_Raid_GetReward_Encounter";
                }
                else if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive)
                {
                    msgCode = "Message_Raid_NotGetReward_Encounter";
                }
            }
            // OverKillキル状態
            else if (IsKill == false)
            {
                // Reached only with IsOverKill true and IsKill false, so the OverKillOnly keys
                // apply; when both flags are true, control falls to the next branch.
                if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.Received)
                {
                    msgCode = "Message_Raid_GetReward_EncounterOverKillOnly";
                }
                else if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive)
                {
                    msgCode = "Message_Raid_NotGetReward_EncounterOverKillOnly";
                }
            }
            else
            {
                if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.Received)
                {
                    msgCode = "Message_Raid_GetReward_EncounterOverKill";
                }
                else if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive)
                {
                    msgCode = "Message_Raid_NotGetReward_EncounterOverKill";
                }
            }
        }
        else
        {
            // Bossキル状態
            if (IsOverKill == false)
            {
                if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.Received)
                {
                    msgCode = "Message_Raid_GetReward_Helper";
                }
                else if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive)
                {
                    msgCode = "Message_Raid_NotGetReward_Helper";
                }
            }
            // OverKillキル状態
            else
            {
                if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.Received)
                {
                    // Helper over-kill picks the OverKillOnly key unless the points are above zero
                    // and the kill flag is set. For example, Received with a RaidBossPoint of 0
                    // gives Message_Raid_GetReward_HelperOverKillOnly.
                    if (UniqueComponent<gv>.Instance.RaidBossPoint > 0 && IsKill == true)
                    {
                        msgCode = "Message_Raid_GetReward_HelperOverKill";
                    }
                    else
                    {
                        msgCode = "Message_Raid_GetReward_HelperOverKillOnly";
                    }

                }
                else if (UniqueComponent<gv>.Instance.RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive)
                {
                    if (UniqueComponent<gv>.Instance.RaidBossPoint > 0 && IsKill == true)
                    {
                        msgCode = "Message_Raid_NotGetReward_HelperOverKill";
                    }
                    else
                    {
                        msgCode = "Message_Raid_NotGetReward_HelperOverKillOnly";
                    }
                }
            }
        }

        // 倒したメッセージを表示
        if (!string.IsNullOrEmpty(msgCode))
        {
            // The caption is empty, and the callback runs only when OK is the selection reported.
            UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get(msgCode), MessageBox.Kind.Ok
                , delegate(MessageBox.Selected Selected)
                {
                    if (Selected == MessageBox.Selected.Ok)
                    {
                        if (this.Callback != null)
                        {
                            this.Callback();
                        }
                    }
                }
                , MessageBox.Selected.Ok, "Label_UI_Common_MessageBox_Message"
            );
        }
        else
        {
            // With no matching key, the callback runs without any message.
            if (this.Callback != null)
            {
                this.Callback();
            }
        }
    }
}
