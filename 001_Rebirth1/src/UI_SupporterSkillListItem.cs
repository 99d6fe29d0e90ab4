/*
 * Builds one row of a supporter's skill list from a prefab, filling its labels from the skill data
 * and covering the row with a filter when the supporter's level is too low.
 */
using Rebirth1.Model;
using UnityEngine;

public class UI_SupporterSkillListItem : MyMonoBehaviour
{
	[SerializeField]
	private UILabel effect1;

	[SerializeField]
	private UILabel effect2;
	
	[SerializeField]
	private UILabel needLevel;

	// アイコン(スキル)
	[SerializeField]
	private GameObject iconSpriteObj;

	// 覆い(未取得時)
	[SerializeField]
	private GameObject filter;
	
	/// <summary>
	/// 生成(スキル参照版)
	/// </summary>
	/// <param name="parent">親Object</param>
	/// <param name="skill">Skill-Data</param>
	/// <param name="supporterLevel">サポーターの親密度</param>
	public static GameObject create(GameObject parent, SupporterSkill skill, long supporterLevel)
	{
		GameObject load = PrefabFactory.create("Prefabs/UI/UI_SupporterSkillListItem", "Skill", parent);
		UI_SupporterSkillListItem script = load.GetComponent<UI_SupporterSkillListItem>();
		// The filter shows while NeedFriendlyLevel exceeds the supporter level: a skill needing 5
		// is covered at level 3 but not at level 5.
		script.filter.gameObject.SetActive (skill.NeedFriendlyLevel > supporterLevel);
		script.setSupporterSkillData(skill);
		
		return load;
	}


	/// <summary>
	/// スキルデータをアイテムにsetする
	/// </summary>
	/// <param name="skill">スキルデータ.</param>
	public void setSupporterSkillData(SupporterSkill skill)
	{
		// The localized skill name and the formatted level text are joined into one label.
		effect1.text = Localization.Get(skill.Name) + string.Format (Localization.Get ("Label_UI_SupporterSkillListItem_Level"), skill.Level);
		effect2.text = skill.Description;
		needLevel.text = string.Format (Localization.Get ("Label_UI_SupporterSkillListItem_NeedLevel"), skill.NeedFriendlyLevel.ToString ());

		skill.AssetName = "iMateria0003";
		if (skill.AssetName != null)
			AssetBundleHelper.Instance.loadIcon (iconSpriteObj, skill, delegate (GameObject obj) {
				iconSpriteObj.SetActive (true);
			});			
	}

}
