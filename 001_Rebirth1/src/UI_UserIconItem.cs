/*
 * Builds one selectable user-icon entry and loads its image. The entry matching the player's
 * current icon shows a mark and a filter and has its button disabled. Any other entry sends its
 * UserIcon to the target object when clicked.
 */
using UnityEngine;
using Rebirth1.Model;
//================================================================
//アイコン表示
//================================================================
public class UI_UserIconItem : MyMonoBehaviour {
    [SerializeField]
    private GameObject icon;

    [SerializeField]
    private GameObject currentMark;

    [SerializeField]
    private UIButton button;

    [SerializeField]
    private GameObject filter;

    private UserIcon UserIconData;

    private GameObject Target;

    public static GameObject create(GameObject target, GameObject parent, UserIcon userIcon) {
        GameObject obj = PrefabFactory.create("Prefabs/UI/UI_UserIconItem", userIcon.Name, parent);

        UI_UserIconItem item = obj.GetComponent<UI_UserIconItem>();
		// Target is set before setData, and only create sets it, so an entry built any other way
		// has no receiver for clicks.
		item.Target = target;
        item.setData(userIcon);

        return obj;
    }

    private void setData(UserIcon userIcon) {
        UserIconData = userIcon;
        AssetBundleHelper.Instance.loadIcon(icon, userIcon);

        // Icons are matched by Id, not by reference.
        var isCurrentIcon = UniqueComponent<gv>.Instance.My.UserIcon.Id == userIcon.Id;
        currentMark.SetActive (isCurrentIcon);

        // The current icon cannot be picked again because its button is disabled.
        button.enabled = !isCurrentIcon;
        filter.SetActive (isCurrentIcon);
    }

    public void onClick_UserIconItem() {
        Target.SendMessage("onClick_UserIconItem", UserIconData);
    }
}
