/*
 * Ranking page for the current event. onEnter registers onClick_Back for the common back button,
 * caches gv.EventInfoData and passes it to setData, which leaves the page unchanged, then fades
 * in. Back returns through MenuController.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;

//! Menu_Home_EventDetailRanking
public class UI_Home_EventDetailRanking : MenuContents
{
    private EventInfo EventInfoData;

    //***********************************************
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        EventInfoData = UniqueComponent<gv>.Instance.EventInfoData;
        setData(EventInfoData);

        startFadeIn();
    }

    private void setData(EventInfo eventInfo)
    {
    }

    //***********************************************
    public void onClick_Back()
    {
		Logger.info("Click => Back Button");
        UniqueComponent<MenuController>.Instance.back();
    }
}
