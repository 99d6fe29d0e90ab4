/*
 * One row of a mission's reward list. create instantiates it from a prefab and fills in the icon,
 * rarity, name, type, quantity, level and over-limit mark from the reward, and setCount adds the
 * owned count later. Rare-drop rewards that are not yet achieved stay masked behind the rare icon,
 * and their count is not shown.
 */
using UnityLibs;
using UnityEngine;

public partial class UI_MissionRewardItem : MyMonoBehaviour
{
    [SerializeField]
    private GameObject icon;

    [SerializeField]
    private UISprite iconBg;

    [SerializeField]
    private UILabel itemName;

    [SerializeField]
    private UILabel itemType;

    [SerializeField]
    private UISprite rarity;

    [SerializeField]
    private GameObject rewardCount;

    [SerializeField]
    private UILabel rewardCountValue;

    [SerializeField]
    private GameObject countLabelSet;

    [SerializeField]
    private UILabel countValue;

    [SerializeField]
    private UISprite rewardType;

    [SerializeField]
    private GameObject ownedLabelObject;

    [SerializeField]
    private GameObject rareIcon;
    [SerializeField]
    private UILabel level;

    [SerializeField]
    private GameObject overLimitMark;
    [SerializeField]
    private UILabel overLimitMarkLabel;

    public UI_MissionStatus.Reward RewardData { get; set; }
    
    public static GameObject create(GameObject parent, UI_MissionStatus.Reward reward, long missionClearCount = 0, long pocket = 0)
    {
        GameObject go = PrefabFactory.create( "Prefabs/UI/UI_MissionRewardItem","UI_MissionRewardItem", parent, true );
        UI_MissionRewardItem ui = go.GetComponent<UI_MissionRewardItem>();
        ui.setRewardData(reward, missionClearCount, pocket);
        return go;
    }

    /// <summary>
    /// Fills the row from the reward. A rare reward not yet achieved shows only the rare mark; the
    /// owned count stays hidden until setCount. Levels are shown for bikes, weapons and materia,
    /// the over-limit mark for bikes and weapons with a count above 0.
    /// </summary>
    private void setRewardData(UI_MissionStatus.Reward reward, long missionClearCount, long pocket)
    {
        RewardData = reward;
        countLabelSet.SetActive(false);

        bool isQuestion = isRareQuestion(reward);
        rareIcon.SetActive(isQuestion);
        icon.SetActive(!isQuestion);
        if (!isQuestion)
        {
            // The icon is loaded only for unmasked rewards; a masked row never requests it.
            AssetBundleHelper.Instance.loadIcon(icon, reward.AssetName);
        }
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(reward.Type, reward.Rarity, reward.IconBackground);
        rarity.spriteName = MenuHelper.getRaritySpriteName(reward.Rarity);
        itemName.text = Localization.Get(reward.Name);
        itemType.text = MenuHelper.getEnumString(reward.Type);

        // The quantity badge appears only for more than one unit, so a single reward shows no
        // badge.
        rewardCount.SetActive(reward.Count > 1);
        rewardCountValue.text = reward.Count.ToString();

        bool hasLevel = reward.Type == GameEnum.Item.Bike || reward.Type == GameEnum.Item.Weapon || reward.Type == GameEnum.Item.Materia;
        level.gameObject.SetActive(hasLevel);
        // The level and over-limit texts are written even when their objects are hidden, so only
        // the active flags decide what shows. Materia shows a level but never the over-limit mark.
        level.text = "LV" + reward.Level.ToString();
        overLimitMark.SetActive(hasLevel && reward.Type != GameEnum.Item.Materia && reward.CompositionCount > 0);
        overLimitMarkLabel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), reward.CompositionCount);
    }

    /// <summary>
    /// Shows the owned count on unmasked rows only; on a masked row the call does nothing. Relies
    /// on RewardData having been set by create.
    /// </summary>
    public void setCount(long count)
    {
        if (!isRareQuestion(RewardData))
        {
            countLabelSet.SetActive(true);
            countValue.text = count.ToString();
        }
    }

    private bool isRareQuestion(UI_MissionStatus.Reward reward)
    {
        // Counts as a rare question only when the type is a rare drop and the reward
        // is not achieved.
        return (reward.RewardType == GameEnum.RewardType.RareDropTreasure || reward.RewardType == GameEnum.RewardType.RareDropDefinite) && !reward.IsAchieved;
    }
}
