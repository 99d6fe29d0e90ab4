/*
 * Shows the pre-battle screen for the mission held in gv: its name, gasoline cost, raid points and
 * ranking when a raid is selected, and buttons to change equipment, toggle auto play and get
 * ready. onEnter builds a UI_MissionStatus child for the mission, fills the labels through setData
 * and fades in. onLeave flags that child as released before destroying it. Ready moves on to
 * support selection, and back returns to the previous menu.
 */
using Rebirth1.GM;
using Rebirth1.Model;

using UnityLibs;

using UnityEngine;


public class UI_MissionSelect : MenuContents
{
    [SerializeField] private GameObject missionStatusParent;
    [SerializeField] private GameObject missionName;
    [SerializeField] private GameObject useGasoline;
    [SerializeField] private UIButton changeEquipButton;
    [SerializeField] private UIButton ready;
    [SerializeField] private GameObject raidPointObj;
    [SerializeField] private UILabel raidPoint;
    [SerializeField] private UILabel raidPointRanking;

    [SerializeField]
    private UIButton autoPlayButton;
    [SerializeField]
    private UILabel autoPlayLabel;
    [SerializeField]
    private GameObject autoPlayOnSprite;
    [SerializeField]
    private GameObject autoPlayOffSprite;

	[SerializeField] private UIAtlas menuAtlas;
	   
    private Mission MissionData { get; set; }
    private UI_MissionStatus MissionStatus { get; set; }

    private void Awake()
    {
        // Puts all three buttons in their active label colour at start; setData and
        // setAutoPlayButton decide later whether each is enabled.
        UI_ButtonLabelColor.setActive(changeEquipButton, true, true);
        UI_ButtonLabelColor.setActive(ready, true, true);
        UI_ButtonLabelColor.setActive(autoPlayButton, true, true);
    }

    #region MenuContents 実装

    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(new CommonInformation.ClickBackHandler(onClick_Back));

        destroyAllChilds(missionStatusParent);
		// The status panel is rebuilt on every entry, after the old children are removed, and is
		// placed at the parent's origin.
		GameObject UI_MissionStatus_Robe = UI_MissionStatus.create( base.gameObject, missionStatusParent, UniqueComponent<gv>.Instance.MissionData, false );
		UI_MissionStatus_Robe.transform.localPosition = Vector3.zero;

		MissionStatus = UI_MissionStatus_Robe.GetComponent<UI_MissionStatus>();
        setData( UniqueComponent<gv>.Instance.MissionData );
        startFadeIn();
    }

    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        // Flags the status component as released before its object is destroyed.
        MissionStatus.IsRelease = true;
        destroyAllChilds(missionStatusParent);
        base.onLeave(handler);
    }
    #endregion

    private void setData(Mission mission)
    {
        MissionData = mission;

        NGUIUtils.setText(missionName, Localization.Get(mission.Name));
        // The raid block is shown when a running or a rescue raid is selected. If both are set,
        // the running raid's point and ranking are used.
        if (UniqueComponent<gv>.Instance.SelectedRunningRaidData == null && UniqueComponent<gv>.Instance.SelectedRescueRaidData == null)
        {
            raidPointObj.SetActive(false);
        }
        else
        {
            raidPointObj.SetActive(true);
            long point = 0;
            long ranking = 0;
            if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null)
            {
                point = UniqueComponent<gv>.Instance.SelectedRunningRaidData.Point;
                ranking = UniqueComponent<gv>.Instance.SelectedRunningRaidData.PointRanking;
            }
            else if (UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
            {
                point = UniqueComponent<gv>.Instance.SelectedRescueRaidData.Point;
                ranking = UniqueComponent<gv>.Instance.SelectedRescueRaidData.PointRanking;
            }
            raidPoint.text = string.Format(Localization.Get("Label_RaidHistory_HelpPointValue"), point);
            raidPointRanking.text = string.Format(Localization.Get("Label_Menu_Mission_Raid_Ranking"), ranking);
        }
        // The gasoline cost comes from the mission unless a raid is selected. The running raid
        // takes precedence over the rescue raid, in the same order as the raid block above.
        long gasoline = mission.Gasoline;
        if (UniqueComponent<gv>.Instance.SelectedRunningRaidData != null)
        {
            gasoline = UniqueComponent<gv>.Instance.SelectedRunningRaidData.Gasoline;
        }
        else if (UniqueComponent<gv>.Instance.SelectedRescueRaidData != null)
        {
            gasoline = UniqueComponent<gv>.Instance.SelectedRescueRaidData.Gasoline;
        }
        NGUIUtils.setText( useGasoline, gasoline.ToString() );

        setAutoPlayButton();

        // Ready is enabled when the cost does not exceed the player's maximum gasoline, not their
        // current gasoline. A cost of 30 with a maximum of 25 disables it, and a cost of 25
        // enables it.
        ready.isEnabled = gasoline <= UniqueComponent<gv>.Instance.My.MaxGasoline;
        // Equipment changes are blocked while the tutorial is playing.
        changeEquipButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
    }

    private void setAutoPlayButton()
    {
        // The button is hidden for missions that do not allow auto play. Otherwise the label and
        // on/off sprites follow the stored per-mission setting, and the button is disabled during
        // the tutorial.
        if (GameSetting.IsAutoPlayEnabled(MissionData))
        {
            autoPlayButton.gameObject.SetActive(true);
            if (GameSetting.AutoPlay[MissionData])//true = on
            {
                autoPlayLabel.text = Localization.Get("Label_AutoPlay_On");
                autoPlayOnSprite.SetActive(true);
                autoPlayOffSprite.SetActive(false);
            }
            else
            {
                autoPlayLabel.text = Localization.Get("Label_AutoPlay_Off");
                autoPlayOnSprite.SetActive(false);
                autoPlayOffSprite.SetActive(true);
            }
            autoPlayButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
        }
        else
        {
            autoPlayButton.gameObject.SetActive(false);
        }
    }
    public void onClick_Ready()
    {
        Logger.info("UI_MissionSelect::onClick_Ready()");
        // Advances the tutorial step counter by 1 before moving to support selection.
        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
        UniqueComponent<MenuController>.Instance.select("Menu_Mission_SupportSelect", true);
    }

    public void onClick_ChangeWeapon()
    {
        Logger.info("Click => MissionSelect Change Weapon");
        UniqueComponent<MenuController>.Instance.select( "Menu_Custom_ChangeEquip", true );
    }

    public void onClick_AutoPlay()
    {
        Logger.info("====onClick_AutoPlay====");
        // Flips the stored per-mission setting and then redraws the button from that stored value.
        GameSetting.AutoPlay[MissionData] = !GameSetting.AutoPlay[MissionData];
        setAutoPlayButton();
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back Button");
        UniqueComponent<MenuController>.Instance.back();
    }
}
