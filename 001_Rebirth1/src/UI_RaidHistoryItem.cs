/*
 * Shows one row of the raid history list for a running raid, a raid the player was asked to help
 * with, or a finished raid, and passes its button presses on to the owning list object. Each
 * static create overload either builds the full row at once or, by default, builds a light
 * placeholder that keeps the raid data and swaps itself for the full row once its world position
 * enters the visible band. A full row fills its labels from the raid data. Running and rescue rows
 * start a per-frame countdown to the escape time, while finished rows show elapsed time and the
 * reward state. Clicks reach Target through SendMessage by method name.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Model;

public class UI_RaidHistoryItem : MyMonoBehaviour
{
	/// <summary>
	/// World-space y band. A placeholder row is swapped for the real row only while its y is
	/// strictly between ENABLE_BOTTOM and ENABLE_TOP: for example, 0.4 qualifies, but 1.125 itself
	/// does not.
	/// </summary>
	private const float ENABLE_TOP = 1.125f;
	private const float ENABLE_BOTTOM = -1.125f;
	
	[SerializeField] private GameObject bossIcon;
	[SerializeField] private UILabel raidName;
	[SerializeField] private UILabel hitPointValue;
	[SerializeField] private UILabel helperCount;
	[SerializeField] private UILabel helpPoint;
	[SerializeField] private UILabel helpPointRanking;
	[SerializeField] private UILabel lostLimitLavel;
	[SerializeField] private UILabel lostLimitValue;
	[SerializeField] private UISlider hitPointSlider;
	[SerializeField] private UILabel encounterName;
	[SerializeField] private UIButton button;
	[SerializeField] private UILabel buttonLabel;
	[SerializeField] private UIButton itemButton;
	
	
	[SerializeField] private UILabel endStateMessage;
	[SerializeField] private GameObject endIconFilter;
	[SerializeField] private UILabel endIconFilterState;
	
	[SerializeField] private GameObject rewardNoneMessage;

	/// <summary>
	/// Receives click messages and, for placeholders, the onCreate_Item notice. When it is null,
	/// clicks do nothing.
	/// </summary>
	private GameObject Target { get; set; }

	private GameObject Parent { get; set; }

	/// <summary>
	/// True for a fully built row and false for a placeholder. Update only does work while this is
	/// false.
	/// </summary>
	public bool IsCreated { get; set; }
	
	/// <summary>
	/// Set false by create and flipped on the first Update, so the position check starts one frame
	/// after creation.
	/// </summary>
	private bool UpdateDelay { get; set; }
	
	public bool IsEnableHelpBattleButton { get; set; }
	
	
	/// <summary>
	/// Only the property matching the create overload used is set. Update and onClick_Button test
	/// them in the order Running, Rescue, End.
	/// </summary>
	public RunningRaid RunningRaidData { get; private set; }
	
	public RescueRaid RescueRaidData { get; private set; }
	
	public EndRaid EndRaidData { get; private set; }
	
	/// <summary>
	/// The escape time that the countdown coroutine measures against gv's current time.
	/// </summary>
	private DateTime LostLimit { get; set; }
	
	
	void Awake()
	{
		UI_ButtonLabelColor.setActive(this.button, true,true);
	}
	
	
	
	/// <summary>
	/// With isDummy false, the real prefab is filled at once through setData. Otherwise a
	/// placeholder sized to parent gets this component added and keeps raidData for the later swap
	/// in Update. In both cases the data, Target and Parent are stored on the component.
	/// </summary>
	public static GameObject create(GameObject target, GameObject parent,  RunningRaid raidData, bool isDummy = true)
	{
		GameObject item;

		UI_RaidHistoryItem node;
		if (isDummy == false)
		{
			item = PrefabFactory.create("Prefabs/UI/UI_RaidHistoryItem", null, parent);

			node = item.GetComponent< UI_RaidHistoryItem>();
			node.setData(raidData);
			node.IsCreated = true;
		}
		else
		{
			item = PrefabFactory.create("Prefabs/UI/UI_DummyItem", null, parent);

			item.GetComponent< UI_DummyItem>().setSpriteSize(parent);

			node = item.AddComponent< UI_RaidHistoryItem>();
			node.IsCreated = false;
		}
		
		node.Target = target;
		node.Parent = parent;
		
		node.RunningRaidData = raidData;
		node.UpdateDelay = false;

		return item;
	}
	
	/// <summary>
	/// Same pattern as the RunningRaid overload, but the data is stored in RescueRaidData.
	/// </summary>
	public static GameObject create(GameObject target, GameObject parent, RescueRaid raidData, bool isDummy = true)
	{
		GameObject item;

		UI_RaidHistoryItem node;
		if (isDummy == false)
		{
			item = PrefabFactory.create("Prefabs/UI/UI_RaidHistoryItem", null, parent);

			node = item.GetComponent< UI_RaidHistoryItem>();
			node.setData(raidData);
			node.IsCreated = true;
		}
		else
		{
			item = PrefabFactory.create("Prefabs/UI/UI_DummyItem", null, parent);

			item.GetComponent< UI_DummyItem>().setSpriteSize(parent);

			node = item.AddComponent< UI_RaidHistoryItem>();
			node.IsCreated = false;
		}
		
		node.Target = target;
		node.Parent = parent;
		
		node.RescueRaidData = raidData;
		node.UpdateDelay = false;
		
		return item;
	}
	
	/// <summary>
	/// Same pattern for an ended raid, with the data stored in EndRaidData.
	/// </summary>
	public static GameObject create(GameObject target, GameObject parent, EndRaid raidData, bool isDummy = true)
	{
		GameObject item;

		UI_RaidHistoryItem node;
		if (isDummy == false)
		{
			item = PrefabFactory.create("Prefabs/UI/UI_RaidHistoryItem", null, parent);

			node = item.GetComponent< UI_RaidHistoryItem>();
			node.setData(raidData);
			node.IsCreated = true;
		}
		else
		{
			item = PrefabFactory.create("Prefabs/UI/UI_DummyItem", null, parent);

			item.GetComponent< UI_DummyItem>().setSpriteSize(parent);

			node = item.AddComponent< UI_RaidHistoryItem>();
			node.IsCreated = false;
		}
		
		node.Target = target;
		node.Parent = parent;
		
		node.EndRaidData = raidData;
		node.UpdateDelay = false;
		
		return item;
	}
	
	
	
	/// <summary>
	/// On a placeholder, the first frame only arms UpdateDelay. On later frames, once y is inside
	/// the band, the real row is built from whichever data is set, placed at the placeholder's
	/// local position and reported to Target, and then the placeholder is destroyed. A fully built
	/// row returns at once.
	/// </summary>
	private void Update()
	{
		if (this.IsCreated == false)
		{
			if (this.UpdateDelay == true)
			{
				if (this.gameObject.transform.position.y < ENABLE_TOP)
				{
					if (this.gameObject.transform.position.y > ENABLE_BOTTOM)
					{
						GameObject newItem = null;
						
						if (this.RunningRaidData != null)
						{
							newItem = create(this.Target, this.Parent, this.RunningRaidData, false);
						}
						else if (this.RescueRaidData != null)
						{
							newItem = create(this.Target, this.Parent, this.RescueRaidData, false);
						}
						else
						{
							// Fallback branch, taken whenever both RunningRaidData and
							// RescueRaidData are null.
							newItem = create(this.Target, this.Parent, this.EndRaidData, false);
						}
						
						// Copying localPosition keeps the new row in the placeholder's slot under
						// the same parent.
						newItem.transform.localPosition = this.gameObject.transform.localPosition;

						if (this.Target != null)
						{
							// Hands both the placeholder and its replacement to the list component
							// on Target.
							this.Target.GetComponent<UI_Mission_RaidHistory >().onCreate_Item(this, newItem);
						}
						
						// The placeholder is removed whether or not Target was notified.
						DelayedDestroy.destroy(this.gameObject, 0);
					}
				}
			}
			else
			{
				this.UpdateDelay = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// Running rows hide the encounter-name group, clear any finished-raid styling and start the
	/// countdown coroutine.
	/// </summary>
	private void setData(RunningRaid raidData)
	{
		AssetBundleHelper.Instance.loadIcon(this.bossIcon, raidData.AssetName);
		
		this.raidName.text = string.Format(Localization.Get("Label_RaidHistory_BossLevelName"), raidData.Level,Localization.Get(raidData.Name));
		this.hitPointValue.text = string.Format("{0} / {1}", raidData.NowHp, raidData.MaxHp);
		// Gives the HP ratio for the slider, or 0 when MaxHp is 0 so there is no division by zero.
		// For example, NowHp 300 of MaxHp 1200 gives 0.25.
		this.hitPointSlider.value = (raidData.MaxHp != 0) ? (float)((double)raidData.NowHp / (double)raidData.MaxHp) : 0;
		this.helperCount.text = string.Format(Localization.Get("Label_RaidHistory_HelperValue"), raidData.RescueUserNum);
		this.helpPoint.text = string.Format(Localization.Get("Label_RaidHistory_HelpPointValue"), raidData.Point);
		this.helpPointRanking.text = string.Format(Localization.Get("Label_RaidHistory_PointRankingValue"), raidData.PointRanking);
		this.lostLimitLavel.text = Localization.Get("Label_RaidHistory_LostLimitLabel");		
		
		// Must be set before the coroutine starts, because StartCoroutine runs its first pass
		// right away and reads LostLimit.
		this.LostLimit = raidData.EscapeDateTime;
		
		this.StartCoroutine(updateLostLimit());
		
		this.buttonLabel.text = Localization.Get("Label_RaidHistory_EncountBattleButton");
		
		this.encounterName.transform.parent.gameObject.SetActive(false);
		
		this.endStateMessage.gameObject.SetActive(false);
		this.endIconFilter.gameObject.SetActive(false);
		this.bossIcon.GetComponent<UISprite > ().color = Color.white;
		
		this.rewardNoneMessage.SetActive(false);
		
		this.itemButton.enabled = true;
		
	}

	/// <summary>
	/// Rescue rows also put the requesting user's name in encounterName, leave that group visible
	/// and use the help-battle button label.
	/// </summary>
	private void setData(RescueRaid raidData)
	{
		AssetBundleHelper.Instance.loadIcon(this.bossIcon, raidData.AssetName);

		this.raidName.text = string.Format(Localization.Get("Label_RaidHistory_BossLevelName"), raidData.Level, Localization.Get(raidData.Name));
		this.encounterName.text = raidData.UserName;
		this.hitPointValue.text = string.Format("{0} / {1}", raidData.NowHp, raidData.MaxHp);
		this.hitPointSlider.value = (raidData.MaxHp != 0) ? (float)((double)raidData.NowHp / (double)raidData.MaxHp) : 0;
		this.helperCount.text = string.Format(Localization.Get("Label_RaidHistory_HelperValue"), raidData.RescueUserNum);
		this.helpPoint.text = string.Format(Localization.Get("Label_RaidHistory_HelpPointValue"), raidData.Point);
		this.helpPointRanking.text = string.Format(Localization.Get("Label_RaidHistory_PointRankingValue"), raidData.PointRanking);
		this.lostLimitLavel.text = Localization.Get("Label_RaidHistory_LostLimitLabel");
		
		this.LostLimit = raidData.EscapeDateTime;

		this.StartCoroutine(updateLostLimit());

		this.buttonLabel.text = Localization.Get("Label_RaidHistory_HelpBattleButton");
		
		this.endStateMessage.gameObject.SetActive(false);
		this.endIconFilter.gameObject.SetActive(false);
		this.bossIcon.GetComponent<UISprite > ().color = Color.white;
		
		this.rewardNoneMessage.SetActive(false);
		
		this.itemButton.enabled = true;
	}
	
	/// <summary>
	/// Ended rows have no countdown and no HP bar. The limit label is blanked, the value label
	/// shows time since the kill or the escape, the boss icon is grayed behind the end filter, and
	/// the button reflects the reward state.
	/// </summary>
	private void setData(EndRaid raidData)
	{
		AssetBundleHelper.Instance.loadIcon(this.bossIcon, raidData.AssetName);

		this.raidName.text = string.Format(Localization.Get("Label_RaidHistory_BossLevelName"), raidData.Level, Localization.Get(raidData.Name));
		this.encounterName.text = raidData.UserName;
		
		this.helperCount.text = string.Format(Localization.Get("Label_RaidHistory_HelperValue"), raidData.RescueUserNum);
		this.helpPoint.text = string.Format(Localization.Get("Label_RaidHistory_HelpPointValue"), raidData.Point);
		this.helpPointRanking.text = string.Format(Localization.Get("Label_RaidHistory_PointRankingValue"), raidData.PointRanking);
		this.lostLimitLavel.text = "";

		if (raidData.IsKill == true)
		{
			this.lostLimitValue.text = MenuHelper.getAgoText(raidData.KillDateTime);
		}
		else
		{
			this.lostLimitValue.text = MenuHelper.getAgoText(raidData.EscapeDateTime);
		}
		
		// Turns off the alpha tween on the value label. Running and rescue rows do not touch this
		// component.
		this.lostLimitValue.GetComponent<LinkedTweenAlpha_Child >().enabled = false;
		
		
		// None hides the button and shows the no-reward message. NotReceive labels the button for
		// claiming. Received labels it as claimed and makes it unpressable. Any other value leaves
		// the button as the prefab built it.
		switch (raidData.RaidBossRewardState)
		{
			case GameEnum.RaidBossRewardState.None	: 
				this.button.gameObject.SetActive(false);
				this.rewardNoneMessage.SetActive(true);
				break;
			
			case GameEnum.RaidBossRewardState.NotReceive	: 
				this.buttonLabel.text = Localization.Get("Label_RaidHistory_EndGetRewardButton");
				this.rewardNoneMessage.SetActive(false);
				break;
			
			case GameEnum.RaidBossRewardState.Received	: 
				this.buttonLabel.text = Localization.Get("Label_RaidHistory_EndGotRewardButton");
				MenuHelper.setEnableCanPressButton(this.button , false);
				this.rewardNoneMessage.SetActive(false);
				
				break;
		}
		
		
		this.endStateMessage.gameObject.SetActive(true);
		this.endIconFilter.gameObject.SetActive(true);
		this.bossIcon.GetComponent<UISprite > ().color = Color.gray;
		
		if (raidData.IsKill == true)
		{
			this.endIconFilterState.text = Localization.Get("Label_RaidHistory_EndState_Kill");
			
			// Compares the killer's user id with the current player's to pick the own-kill
			// message.
			if (raidData.UserId == UniqueComponent<gv>.Instance.My.UserId)
			{
				this.endStateMessage.text = Localization.Get("Label_RaidHistory_EndStateMessage_KillOneself");
			}
			else
			{
				this.endStateMessage.text = Localization.Get("Label_RaidHistory_EndStateMessage_Kill");
			}
		}
		else
		{
			this.endStateMessage.text = Localization.Get("Label_RaidHistory_EndStateMessage_Lost");
			this.endIconFilterState.text = Localization.Get("Label_RaidHistory_EndState_Lost");
		}

		this.itemButton.enabled = true;
		
		this.hitPointSlider.gameObject.SetActive(false);
	}
	
	
	
	/// <summary>
	/// Runs once per frame for the life of the row, recoloring and rewriting the time left until
	/// escape. One day or more uses Label_0. Under a day, the loop steps i from 23 down to the
	/// whole hours left and the last assignment wins, so 5.5 hours gives Label_5. Once the limit
	/// has passed, the color stays white.
	/// </summary>
	public IEnumerator updateLostLimit()
	{
		
		while(true)
		{
			TimeSpan lost = this.LostLimit - UniqueComponent<gv>.Instance.Now.DateTimeNow;

			Color setColor = Color.white;
			if (lost.Days >= 1)
			{
				setColor = UniqueComponent<gv>.Instance.DifineColor["Label_0"];
			}
			else if(lost.TotalHours > 0)
			{
				for (int i = 23; i >= (int)lost.TotalHours; i--)
				{
					setColor = UniqueComponent<gv>.Instance.DifineColor["Label_" + i];
				}
			}
			else if (lost.TotalMilliseconds > 0)
			{
				setColor = UniqueComponent<gv>.Instance.DifineColor["Label_Time_Minutes"];
			}

			this.lostLimitValue.color = setColor;
			
			// Uses TimeSpan's default format, for example 05:30:00 for five and a half hours. The
			// text keeps updating after the limit passes.
			this.lostLimitValue.text = lost.ToString();
			
			yield return null;
		}
	}
	
	
	
	/// <summary>
	/// Running and rescue rows check the escape time when clicked, so a row shown before expiry
	/// opens the limit message instead of starting a battle. Ended rows open a message if the
	/// reward was already received; otherwise they ask Target to claim it. Nothing happens when
	/// Target is null.
	/// </summary>
	public void onClick_Button()
	{
		if (this.Target != null)
		{
			if (this.RunningRaidData != null)
			{
				if (this.RunningRaidData.EscapeDateTime < UniqueComponent<gv>.Instance.Now.DateTimeNow)
				{
					UniqueComponent<MessageBox>.Instance.open
						(string.Empty,
						 Localization.Get("Message_Menu_RaidHistory_LostLimit"),
						 MessageBox.Kind.Ok,
						 null,
						 MessageBox.Selected.No,
						 "Label_MessageBox_Ok",
						 "Label_MessageBox_Yes",
						 "Label_MessageBox_No",
						 false
						);
				}
				else
				{
					this.Target.SendMessage("onClick_EncountBattle", this);
				}
			}
			else if (this.RescueRaidData != null)
			{
				if (this.RescueRaidData.EscapeDateTime < UniqueComponent<gv>.Instance.Now.DateTimeNow)
				{
					UniqueComponent<MessageBox>.Instance.open
						(string.Empty,
						 Localization.Get("Message_Menu_RaidHistory_LostLimit"),
						 MessageBox.Kind.Ok,
						 null,
						 MessageBox.Selected.No,
						 "Label_MessageBox_Ok",
						 "Label_MessageBox_Yes",
						 "Label_MessageBox_No",
						 false
						);
				}
				else
				{
					this.Target.SendMessage("onClick_RescueBattle", this);
				}
			}
			else if (this.EndRaidData != null)
			{
				if (this.EndRaidData.RaidBossRewardState == GameEnum.RaidBossRewardState.Received )
				{
					UniqueComponent<MessageBox>.Instance.open
						(string.Empty,
						 Localization.Get("Message_Raid_GotReward"),
						 MessageBox.Kind.Ok,
						 null, 
						 MessageBox.Selected.No,
						 "Label_MessageBox_Ok", 
						 "Label_MessageBox_Yes", 
						 "Label_MessageBox_No", 
						 false
						 );
				}
				else
				{
					this.Target.SendMessage("onClick_EndGetReward", this);
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the row itself so the receiver can read its raid data properties.
	/// </summary>
	public void onClick_Item()
	{
		if (this.Target != null)
		{
			this.Target.SendMessage("onClick_Item", this);
		}
	}
	
	/// <summary>
	/// Call after a reward is claimed. It matches the Received case of setData and records the new
	/// state on EndRaidData, so the next onClick_Button shows the already-received message. Use
	/// only on a row built from EndRaid data.
	/// </summary>
	public void setRecieved()
	{
		this.buttonLabel.text = Localization.Get("Label_RaidHistory_EndGotRewardButton");
		MenuHelper.setEnableCanPressButton(this.button , false);
		this.rewardNoneMessage.SetActive(false);
		
		this.EndRaidData.RaidBossRewardState = GameEnum.RaidBossRewardState.Received;
	}
	
}
