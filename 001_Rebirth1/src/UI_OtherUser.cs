/*
 * Shows one other user's row in a list, first as a lightweight placeholder and later as the full
 * row. create with isDummy true loads the dummy prefab and adds this component with IsCreated
 * false, keeping target, parent, index and data. That placeholder's Update waits one frame, then,
 * once its world y is inside the visible band, calls create with isDummy false and moves the new
 * row to its own local position. It then sends onCreate_Item to Target and destroys itself. A full
 * row fills its labels through SetData and reports clicks to Target by message.
 */
using UnityEngine;
using UnityLibs;

public class UI_OtherUser : MonoBehaviour, gvOtherUserGrid.IOtherUser
{
    /// <summary>
    /// World-space y limits of the visible band; a placeholder converts only while its y is
    /// strictly between them.
    /// </summary>
    private const float ENABLE_TOP = 1.125f;
    private const float ENABLE_BOTTOM = -1.125f;

    #region SerializeField

    [SerializeField]
    private GameObject name;

    [SerializeField]
    public GameObject level;

    [SerializeField]
    private GameObject description;

    [SerializeField]
    private GameObject userIcon;

    [SerializeField]
    private GameObject LastLogin;

    [SerializeField]
    private GameObject requestButton;

    [SerializeField]
    private GameObject dummy;

    [SerializeField]
    private UIButton appliedRequestButton;

    #endregion
    public bool IsCreated { get; set; }

    private GameObject Target { get; set; }

    private GameObject Parent { get; set; }

    public int Index { get; private set; }

    private bool UpdateDelay { get; set; }

    public gv.OtherUser OtherUserData { get; set; }

    public bool IsShowButton { get; set; }

    public bool IsAlereadyFriendRequest { get; set; }


    // Use this for initialization
    void Awake()
    {
        UI_ButtonLabelColor.setActive(this.appliedRequestButton, true, true);
    }

    /// <summary>
    /// Each object is named from the index padded to three digits and the user id, so index 7 with
    /// user id 42 gives 007_42.
    /// </summary>
    public static UI_OtherUser create(GameObject target, GameObject parent, gv.OtherUser otherUser, int index, bool isDummy = true, bool isShowButton = true)
    {

        GameObject prefab;
        UI_OtherUser component = null;

        if (!isDummy)
        {
            //テーブルで使うやつなのでダミーではない
            prefab = PrefabFactory.create("Prefabs/UI/UI_OtherUser", string.Format("{0:D3}", index) + "_" + otherUser.UserId, parent, true);

            component = prefab.GetComponent<UI_OtherUser>();
            component.SetData(otherUser);
            component.IsCreated = true;
            component.IsShowButton = isShowButton;
            component.setActiveButton(component.IsShowButton);

        }
        else
        {
            prefab = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + otherUser.UserId, parent, true);
            UI_DummyItem dummyComponent = prefab.GetComponent<UI_DummyItem>();
            dummyComponent.setSpriteSize(parent);

            component = prefab.AddComponent<UI_OtherUser>();
            component.IsCreated = false;
            component.IsShowButton = isShowButton;
        
        }

        // Set for both kinds, so a placeholder can later rebuild the full row with the same
        // target, parent, index, data and button choice.
        component.Target = target;
        component.Parent = parent;
        component.Index = index;
        component.UpdateDelay = false;
        component.OtherUserData = otherUser;

        return component;
    }

    private void setActiveButton(bool enable)
    {
        this.requestButton.SetActive(enable);
        this.dummy.SetActive(enable);
    }


    // Update is called once per frame
    void Update()
    {
        if (!this.IsCreated)
        {
            // The first Update after create only sets UpdateDelay, so the position check begins
            // one frame later.
            if (this.UpdateDelay)
            {
                if (gameObject.transform.position.y < ENABLE_TOP &&
                    gameObject.transform.position.y > ENABLE_BOTTOM)
                {
                    //画面内にいるのでテーブル表示用を生成
                    UI_OtherUser OtherUser = UI_OtherUser.create(this.Target, this.Parent, this.OtherUserData, this.Index, false, this.IsShowButton);

                    // Copies the local position so the full row takes the placeholder's place.
                    OtherUser.transform.localPosition = gameObject.transform.localPosition;
                    if (this.Target != null)
                    {
                        this.Target.SendMessage("onCreate_Item", OtherUser);
                    }

                    DelayedDestroy.destroy(gameObject, 0f);
                }
            }
            else
            {
                this.UpdateDelay = true;
            }
           
        }
    }

    /// <summary>
    /// Fills the labels and loads the icon; the level is put into a localized format string, so
    /// level 12 appears as "12" in that text.
    /// </summary>
    private void SetData(gv.OtherUser otherUser)
    {
        OtherUserData = otherUser;

        NGUIUtils.setText(name, otherUser.Name.ToString());
        NGUIUtils.setText(description, otherUser.Description);
        NGUIUtils.setText(level, string.Format(Localization.Localize("Label_Menu_Friend_Level"), otherUser.Level.ToString()));
        NGUIUtils.setText(LastLogin, MenuHelper.getAgoText(otherUser.LastLogin));

            AssetBundleHelper.Instance.loadIcon(this.userIcon, otherUser.UserIcon);

    }

    /// <summary>
    /// Stores the flag and makes appliedRequestButton unpressable for either value of enabled.
    /// </summary>
    public void setRequested(bool enabled)
    {
        Logger.debug("===========setRequested===========");
        this.IsAlereadyFriendRequest = enabled;
        MenuHelper.setEnableCanPressButton(this.appliedRequestButton, false);
    }


    #region イベント処理
    public void onClick_ListOtherUser()
    {

        // Target is the object given to create; this row is passed along so the receiver can read
        // the tapped user's OtherUserData.
        this.Target.SendMessage("onClick_FriendRequest", this);
        return;
    }

    #endregion


}
