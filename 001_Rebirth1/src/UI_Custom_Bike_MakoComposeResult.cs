/*
 * Shows the outcome of a mako composition by comparing the bike before it, CustomSelectedBike in
 * gv, with the bike after it, MakoComposeBikeResult. onEnter finds the composition param the
 * result gained, builds a status panel comparing the two bikes with that param passed in, and
 * loads the result bike's 3D model. Confirm stores the result as the selected bike and returns to
 * the compose screen.
 */
using UnityEngine;
using UnityLibs;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Custom_Bike_MakoComposeResult : MenuContents
{
    [SerializeField]
    private GameObject bikeStatusParent = null;
    private UI_BikeStatus bikeStatus = null;

    [SerializeField]
    private GameObject success = null;

    // Reference.
    private Bike SelectedBikeData
    {
        get;
        set;
    }
    private Bike ResultBikeData
    {
        get;
        set;
    }
    private long AddMakoComposeParamId
    {
        get;
        set;
    }

    /// <summary>
    /// Set in setBikeData and reset to NONE in onLeave, so the model does not stay in bike mode
    /// after the screen closes.
    /// </summary>
    private mbCommonModel2 CommonModel;

    // Event systems.
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        this.SelectedBikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;
        this.ResultBikeData = UniqueComponent<gv>.Instance.MakoComposeBikeResult;

        // Picks the first param with a positive Id that the old bike lacks; it stays 0 when
        // nothing was added.
        this.AddMakoComposeParamId = 0;
        foreach (Bike.BikeMakoCompositionParam param in this.ResultBikeData.MakoCompositionParams)
        {
            if (param.Id > 0 && this.SelectedBikeData.MakoCompositionParams.Find(x => { return x.Id == param.Id; }) == null)
            {
                this.AddMakoComposeParamId = param.Id;
                break;
            }
        }

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Confirm);

        this.setBikeData();

        this.startFadeIn();
    }
    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        this.CommonModel.setMode(eCommonModel2.NONE);
        base.onLeave(handler);
    }

    private void setBikeData()
    {
        // Clears any earlier panel first so panels do not pile up on re-entry.
        this.destroyAllChilds(this.bikeStatusParent);
        // Passes the before and after values so the panel can show differences, opening on the
        // mako tab with the new param Id.
        GameObject obj = UI_BikeStatus.create(this.gameObject, this.bikeStatusParent, this.ResultBikeData, PreCompositionResponse.PreBikeValue.create(this.SelectedBikeData, this.ResultBikeData), false, false, false, UI_BikeStatus.DefaultTab.MakoStatus, this.AddMakoComposeParamId);
        this.bikeStatus = obj.GetComponent<UI_BikeStatus>();
        obj.transform.localPosition = Vector3.zero;

        this.success.gameObject.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);

        this.CommonModel = MenuHelper.getCommonModel2();
        this.CommonModel.setMode(eCommonModel2.BIKE);
        this.CommonModel.setBike(this.ResultBikeData.BikeId, true);
        this.StartCoroutine(setModel(this.CommonModel));
    }
    /// <summary>
    /// Keeps the model camera off while the model loads. The do-while waits at least one frame
    /// before checking isLoading, and the viewport and -50 degree Y rotation are set only after
    /// loading ends.
    /// </summary>
    public static IEnumerator setModel(mbCommonModel2 CommonModel)
    {
        CommonModel.getLocalCamera().enabled = false;
        do
        {
            yield return null;
        }
        while (CommonModel.isLoading());
        CommonModel.getLocalCamera().enabled = true;

        Camera cam = CommonModel.getLocalCamera();
        GameObject rot = CommonModel.getLocalRotObj();

        cam.rect = new Rect(0.62f, 0.2f, 0.4f, 0.525f);
        rot.transform.eulerAngles = new Vector3(0, -50, 0);
    }

    // Button events.
    public void onClick_Confirm()
    {
        Logger.info("Click => onClick_Confirm");
        // Writing the result back lets the compose screen show the updated bike when its onEnter
        // reads CustomSelectedBike.
        UniqueComponent<gv>.Instance.CustomSelectedBike = this.ResultBikeData;
        // Pops the menu stack back to the compose screen, then selects it with false as the second
        // argument.
        UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Bike_MakoCompose");
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_MakoCompose", false);
    }
}
