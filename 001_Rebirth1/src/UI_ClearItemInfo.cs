/*
 * Creates a clear-reward entry from a prefab and stores the given reward and target object on its
 * component.
 */
using Rebirth1.Model;
using UnityEngine;

public class UI_ClearItemInfo : MyMonoBehaviour
{
    [SerializeField]
    private GameObject itemCount;
	
	[SerializeField]
	private GameObject backGround;

	[SerializeField]
	private GameObject itemIcon;

    private GameObject Target { get; set; }

    public Reward RewardData { get; private set; }

    /// <summary>
    /// Returns nothing, so the new entry is reached only through the parent's children.
    /// </summary>
    public static void create(GameObject target, GameObject parent, Reward reward)
    {
        GameObject obj = PrefabFactory.create("Prefabs/UI/UI_ClearItemInfo", "UI_ClearItemInfo", parent, true);
        UI_ClearItemInfo item = obj.GetComponent<UI_ClearItemInfo>();
        item.Target = target;
        item.RewardData = reward;
    }

}
