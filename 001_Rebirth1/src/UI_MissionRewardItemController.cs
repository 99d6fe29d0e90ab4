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
    /// Rare materia or weapon rewards not yet achieved keep their count hidden, so the reward stays
    /// a question mark.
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
        // Counts as a rare question only when the type is RareMateria or RareWeapon and the reward
        // is not achieved.
        return (reward.RewardType == GameEnum.RewardType.RareMateria || reward.RewardType == GameEnum.RewardType.RareWeapon) && !reward.IsAchieved;
    }
}
