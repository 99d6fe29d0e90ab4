/*
 * Builds one row for a friend request, with approve, cancel and reject buttons. Like the friend
 * list rows, create makes either a UI_DummyItem placeholder with this component added, or the full
 * prefab filled by SetData. A placeholder replaces itself with a full row once its world y enters
 * the visible range. Button clicks send this component to the target, and the target's replies
 * through setApprovaled, setCanceled and setRejected disable the matching button and record the
 * result in a flag.
 */
using UnityEngine;

using Rebirth1.Model;

using UnityLibs;

/// <summary>
/// Friendレシーブするユーザー.
/// </summary>
public partial class UI_FriendReceiveUser : MonoBehaviour, FriendRequestGrid.IFriendReceiveUser
{
	// 表示非表示設定に使用する位置、 強制的に設定 player倍率の設定によって変わると思うから
	private const float ENABLE_TOP		= 1.125f;
	/// <summary>
	/// Together with ENABLE_TOP, this gives the world-space y range, open at both ends, in which a
	/// placeholder row is replaced.
	/// </summary>
	private const float ENABLE_BOTTOM	= -1.125f;
	
	/// <summary>Name.</summary>
	[SerializeField] private GameObject name;
	/// <summary>Level.</summary>
	[SerializeField] public GameObject level;
	/// <summary>Description.</summary>
	[SerializeField] private GameObject description;
	/// <summary>UserIcon.</summary>
	[SerializeField] private GameObject userIcon;
	/// <summary>LastLogin.</summary>
	[SerializeField] private GameObject	lastLogin;
	
	/// <summary>許可ボタンオブジェクト.</summary>
	[SerializeField]private UIButton approvalButton;
	/// <summary>キャンセルボタンオブジェクト.</summary>
	[SerializeField]private UIButton cancelButton;
	/// <summary>拒否ボタンオブジェクト.</summary>
	[SerializeField]private UIButton rejectButton;
	
	/// <summary>ダミーオブジェクト.</summary>
	[SerializeField]GameObject dummy;
	
	/// <summary>ボタンを表示するかどうか.</summary>
	public bool IsShowButton
	{
		set;
		get;
	}
	/// <summary>親.</summary>
	private GameObject Parent
	{
		set;
		get;
	}
	/// <summary>Target.</summary>
	private GameObject Target
	{
		set;
		get;
	}
	/// <summary>The friend request data.</summary>
	public FriendRequest FriendRequestData
	{
		get;
		private set;
	}
	/// <summary>遅らせて、動作.</summary>
	private bool UpdateDelay
	{
		set;
		get;
	}
	/// <summary>生成済みか.</summary>
	public bool IsCreated
	{
		set;
		get;
	}
	
	/// <summary>承諾したかどうか.</summary>
	public bool IsApprovaled
	{
		get;private set;
	}
	/// <summary>キャンセルしたかどうか.</summary>
	public bool IsCanceled
	{
		get;private set;
	}
	/// <summary>拒否したかどうか.</summary>
	public bool IsRejected
	{
		get;private set;
	}
	
	/// <summary>
	/// 申請ユーザー情報の反映.
	/// </summary>
	private void SetData( FriendRequest friendRequestUser )
	{
		// Fills the name, introduction, formatted level and last-login age. It also loads the user
		// icon asset through AssetBundleHelper.
		FriendRequestData = friendRequestUser;
		NGUIUtils.setText(name, friendRequestUser.Name);
		NGUIUtils.setText(description, friendRequestUser.Introduction);
		NGUIUtils.setText(level, string.Format(Localization.Localize("Label_Menu_Friend_Level"), friendRequestUser.Level.ToString()));
		NGUIUtils.setText(lastLogin, MenuHelper.getAgoText(friendRequestUser.LoginDate));
		AssetBundleHelper.Instance.loadIcon(userIcon, friendRequestUser.UserIcon);
	}

	/// <summary>
	/// Runs on every instance, including placeholders, which have no buttons assigned. It sets all
	/// three buttons active before create can hide them.
	/// </summary>
	private void Awake()
	{
		// ボタン
		UI_ButtonLabelColor.setActive(approvalButton, true, true);
		UI_ButtonLabelColor.setActive(cancelButton, true, true);
		UI_ButtonLabelColor.setActive(rejectButton, true, true);
	}

	/// <summary>
	/// 生成.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="target">Target.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="friendRequestUser">Friend request user.</param>
	/// <param name="isDummy">If set to <c>true</c> is dummy.</param>
	/// <param name="isHideButton">If set to <c>true</c> hides the buttons.</param>
	public static UI_FriendReceiveUser create( GameObject target, GameObject parent, FriendRequest friendRequestUser, bool isDummy = true, bool isHideButton = false )
	{
		GameObject obj;
		UI_FriendReceiveUser friend;
		if( isDummy == false ){
			// The row object is named after the requesting user's name, so two requests from the
			// same name give objects with the same name.
			obj = PrefabFactory.create("Prefabs/UI/UI_FriendReceiveUser", friendRequestUser.Name, parent, true);
			friend = obj.GetComponent<UI_FriendReceiveUser>();
			friend.SetData( friendRequestUser );
			friend.IsCreated = true;
			if( isHideButton == true ){
				// Buttons are hidden only when asked. Otherwise they keep the state Awake gave
				// them.
				friend.setActiveButton( false );
			}
		}else{
			obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", friendRequestUser.Name, parent, true);
			obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
			// The placeholder gets this component so that Update can later rebuild it as a full
			// row.
			friend = obj.AddComponent<UI_FriendReceiveUser>();
			friend.IsCreated = false;
		}
		friend.Parent = parent;
		friend.Target = target;
		friend.UpdateDelay = false;
		// Stored on placeholders too, since that is the data Update passes when it builds the full
		// row.
		friend.FriendRequestData = friendRequestUser;
		
		// Returns the component, not the GameObject, unlike UI_FriendListItem.create.
		return friend;
	}
	/// <summary>
	/// The update.
	/// </summary>
	private void Update()
	{
		// Full rows do nothing here. A placeholder waits one frame, then builds its replacement
		// the first frame its world y lies between the bounds.
		if( this.IsCreated == false ){
			if( UpdateDelay == true ){
				if( this.gameObject.transform.position.y < ENABLE_TOP ){
					if( this.gameObject.transform.position.y > ENABLE_BOTTOM ){
						// The replacement passes isHideButton false, so its buttons stay visible.
						UI_FriendReceiveUser friend = create( Target, Parent, FriendRequestData, false, false );
						friend.transform.localPosition = this.gameObject.transform.localPosition;
						DelayedDestroy.destroy(this.gameObject, 0);
					}
				}
			}else{
				UpdateDelay = true;
			}
		}
	}

	/// <summary>
	/// ボタンのアクティブを変更.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	private void setActiveButton(bool value)
	{
		this.approvalButton.gameObject.SetActive(value);
		this.rejectButton.gameObject.SetActive(value);
		this.cancelButton.gameObject.SetActive(value);
		this.dummy.SetActive(value);
	}

	/// <summary>
	/// 承諾完了した.
	/// </summary>
	public void setApprovaled()
	{
		// Marks this button as no longer pressable and records the approval. Nothing shown here
		// resets the flag.
		MenuHelper.setEnableCanPressButton(approvalButton, false);
		IsApprovaled = true;
	}
	/// <summary>
	/// キャンセル完了した.
	/// </summary>
	public void setCanceled()
	{
		MenuHelper.setEnableCanPressButton(cancelButton, false);
		IsCanceled = true;
	}
	/// <summary>
	/// 拒否完了した.
	/// </summary>
	public void setRejected()
	{
		MenuHelper.setEnableCanPressButton(rejectButton, false);
		IsRejected = true;
	}

	/// <summary>
	/// 申請承認が押された.
	/// </summary>
	public void onClick_Approval()
	{
		// Sends this row component, not just the request data, so the target can read
		// FriendRequestData and call setApprovaled back on it.
		this.Target.SendMessage("onClick_FriendApproval", this);
	}
	
	/// <summary>
	/// 申請キャンセルが押されたたとき.
	/// </summary>
	public void onClick_Cancel()
	{
		this.Target.SendMessage("onClick_FriendCancel", this);
	}
	
	/// <summary>
	/// 申請拒否 ボタンが押された.
	/// </summary>
	public void onClick_Reject()
	{
		this.Target.SendMessage("onClick_FriendReject", this);
	}
}
