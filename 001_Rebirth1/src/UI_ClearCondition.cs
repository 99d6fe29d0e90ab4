/*
 * Creates one clear-condition row from a prefab: a numbered heading, a localized description
 * chosen by condition type, and for some types an icon. The row is built entirely inside the
 * static create, and nothing is returned.
 */
using UnityEngine;
using Rebirth1.Model;
using UnityLibs;
using Rebirth1.Network;

public class UI_ClearCondition : MyMonoBehaviour
{
	#region 属性
	
	[SerializeField]
	private GameObject ClearConditionNumber;

	[SerializeField]
	private GameObject ClearCondition;

	[SerializeField]
	private GameObject Icon;
	#endregion

	public static void create(GameObject parent, ClearCondition condition,long index, UIAtlas atlas = null)
	{
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_ClearCondition", "ClearCondition", parent, true);
		UI_ClearCondition script = obj.GetComponent<UI_ClearCondition>();

		// index counts from zero and the heading from one, so index 0 shows as condition 1.
		NGUIUtils.setText(script.ClearConditionNumber, string.Format(Localization.Localize("Label_Menu_Mission_ClearCondition"), index+1));

		// Range and Sweep set only the text and leave the prefab's own icon. A type not listed
		// here leaves the description unset.
		switch(condition.ConditionType){
		    case GameEnum.MissionConditionType.Enemy:		        
		        // Enemy passes both the target name and NeedValue to its format. Boss and Escort
		        // pass only the name, while ClearTime, Range and Sweep pass only NeedValue.
		        NGUIUtils.setText(script.ClearCondition, string.Format(Localization.Localize("Message_ClearConditionType_Enemy"), Localization.Get(condition.TargetName), condition.NeedValue));
		        // Enemy and Boss conditions load their icon from the condition's assets, while
		        // Escort and ClearTime use fixed atlas sprites.
		        AssetBundleHelper.Instance.loadIcon(script.Icon, condition);
		        break;
		    case GameEnum.MissionConditionType.Boss:		        
		        NGUIUtils.setText(script.ClearCondition, string.Format(Localization.Localize("Message_ClearConditionType_Boss"), Localization.Get(condition.TargetName)));
		        AssetBundleHelper.Instance.loadIcon(script.Icon, condition);
		        break;
		    case GameEnum.MissionConditionType.Escort:		        
		        NGUIUtils.setText(script.ClearCondition, string.Format(Localization.Localize("Message_ClearConditionType_Escort"), Localization.Get(condition.TargetName)));
		        // Fixed sprite names require the Icon object to carry a UISprite whose atlas holds
		        // them.
		        script.Icon.GetComponent<UISprite>().spriteName = "icon_EscortMission";
		        break;
		    case GameEnum.MissionConditionType.ClearTime:		        
		        NGUIUtils.setText(script.ClearCondition, string.Format(Localization.Localize("Message_ClearConditionType_ClearTime"), condition.NeedValue));
		        script.Icon.GetComponent<UISprite>().spriteName = "icon_DeliveryMission";
		        break;
		    case GameEnum.MissionConditionType.Range:		        
		        NGUIUtils.setText(script.ClearCondition, string.Format(Localization.Localize("Message_ClearConditionType_Range"), condition.NeedValue));
		        break;
		    case GameEnum.MissionConditionType.Sweep:		        
		        NGUIUtils.setText(script.ClearCondition, string.Format(Localization.Localize("Message_ClearConditionType_Sweep"), condition.NeedValue));
		        break;
		}
	}
	
}
