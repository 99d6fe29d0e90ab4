/*
 * Builds one information entry from a prefab and stacks it below the previous one. create places
 * the new object beforeHeight below beforePosition. It then replaces beforeHeight, through the ref
 * parameter, with this entry's height as returned by setInfo.
 */
using UnityEngine;
using System;
using UnityLibs;
using Rebirth1.Model;

public class UI_Information : MyMonoBehaviour {

    [SerializeField]
    private UILabel labelDescription;

    [SerializeField]
    private UILabel labelTitle;

    [SerializeField]
    private UILabel labelStartDate;

    [SerializeField]
    private float objectHeight = 100;

    public static GameObject create(GameObject parent, Information information, Vector3 beforePosition, ref float beforeHeight)
    {
        var g = PrefabFactory.create("Prefabs/UI/UI_Information", "UI_Information - " + information.Id + "_" + information.Priority, parent, true);
        g.transform.localPosition = new Vector3(0, beforePosition.y - beforeHeight, 0);

        var ui_Information = g.GetComponent<UI_Information>();
        beforeHeight = ui_Information.setInfo(information);

        return g;
    }

    public float setInfo(Information information)
    {

        labelStartDate.text = string.Format(
            Localization.Get("Label_Menu_Home_InformationList_StartDate"),
            information.StartDate.Year,
            information.StartDate.Month,
            information.StartDate.Day,
            MenuHelper.getEnumString(information.StartDate.DayOfWeek));
        labelTitle.text = Localization.Get(information.Title);
        labelDescription.text = Localization.Get(information.Description);
        labelDescription.MakePixelPerfect();

        // The height is the description label's height after MakePixelPerfect plus the fixed
        // objectHeight; a 250-high description gives 350 with the default 100.
        return labelDescription.localSize.y + objectHeight;
    }
}
