/*
 * Opens the collaboration menu for the current event's LargeAssetName on entry, passing this
 * object and the handler name onClick_Back. onClick_Back hides that menu and then navigates back,
 * and the common back button is routed to the same handler.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Home_CollaborationTicket : MenuContents
{
    private EventInfo EventInfoData;

	//Others
	private GameObject Target { get; set; }
	private string Message { get; set; }

    //***********************************************************
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        UniqueComponent<CollaborationMenu>.Instance.show(gameObject, "onClick_Back", UniqueComponent<gv>.Instance.EventInfoData.LargeAssetName);

        startFadeIn();
    }

    //***********************************************
    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        base.onLeave(handler);
    }
    
    public void onClick_Back()
    {
        Logger.info("====onClick_Back====");

        UniqueComponent<CollaborationMenu>.Instance.hide();
        UniqueComponent<MenuController>.Instance.back();
    }

}
