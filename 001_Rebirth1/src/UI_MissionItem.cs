/*
 * A mission list row. create builds it from a prefab, fills in the gasoline cost, name and clear
 * state, and stores the object that a click reports to.
 */
using UnityLibs;
using UnityEngine;
using Rebirth1.Model;

public class UI_MissionItem : MyMonoBehaviour
{
    [SerializeField]
    private UILabel name;

    [SerializeField]
    private UILabel limitDate;

    [SerializeField]
    private GameObject clear;
    [SerializeField]
    private GameObject newer;
    [SerializeField]
    private GameObject limitTime;
    [SerializeField]
    private GameObject clearRank;

    [SerializeField]
    private UILabel clearRankValue;

    [SerializeField]
    private UILabel gasoline;

    private GameObject Target { get; set; }

    public Mission MissionData { get; private set; }

    public static void create( GameObject target, GameObject parent, Mission mission )
    {
        GameObject go = PrefabFactory.create("Prefabs/UI/UI_MissionItem","UI_MissionItem", parent, true );
        UI_MissionItem ui = go.GetComponent<UI_MissionItem>();
        ui.Target = target;
        ui.gasoline.text = mission.Gasoline.ToString();
        ui.setMissionData( mission );
    }

    public void setMissionData( Mission mission )
    {
        MissionData = mission;
        // The clear mark and rank appear once the mission has been cleared at least once, and the
        // new mark only before the first play. The rank label key uses ClearRank's numeric value.
        clear.SetActive( mission.ClearCount > 0 );
        newer.SetActive( mission.PlayCount == 0 );
        clearRank.gameObject.SetActive( mission.ClearCount > 0 );
        clearRankValue.text = Localization.Get( "Label_Clear_Rank_"+(int)mission.ClearRank );
        name.text = Localization.Get( mission.Name.ToString() );
    }

    public void onClick_MissionItem()
    {
        // Sends onClick_MissionItem with the mission to the target given in create, so that target
        // needs a method of this name.
        Target.SendMessage( "onClick_MissionItem", MissionData );
    }
}
