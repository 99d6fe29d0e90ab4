/*
 * Builds a friend list row that starts as a lightweight placeholder and turns into the full row
 * once it scrolls into view. create makes either a UI_DummyItem prefab with this component added
 * (IsCreated false), or the full prefab filled by setFriendData (IsCreated true). Both kinds keep
 * the target, parent, friend and index. Update uses these to rebuild a placeholder as a full row
 * at the same position and then destroys the placeholder. The reject and favorite buttons forward
 * the friend to the target by SendMessage.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;

using UnityLibs;

/// <summary>
/// UI_FriendListItem.
/// </summary>
public class UI_FriendListItem : MonoBehaviour, FriendGrid.IFriend
{
	//表示非表示設定に使用する位置、 強制的に設定 player倍率の設定によって変わると思うから
	private const float ENABLE_TOP		= 1.125f;
	/// <summary>
	/// Together with ENABLE_TOP, this gives the world-space y range, open at both ends, in which a
	/// placeholder row is replaced.
	/// </summary>
	private const float ENABLE_BOTTOM	= -1.125f;
	
	/// <summary>name.</summary>
	[SerializeField]private UILabel name;
	/// <summary>Level.</summary>
	[SerializeField]private UILabel level;
	/// <summary>UserIcon.</summary>
	[SerializeField]private UISprite userIcon;
	/// <summary>LastLogin.</summary>
	[SerializeField]private UILabel LastLogin;
	/// <summary>UserComment.</summary>
	[SerializeField]private UILabel userComment;
	
	/// <summary>フレンド護符アイコン</summary>
	[SerializeField]private GameObject	currentFriendProtect;
	
	/// <summary>拒否ボタンオブジェクト.</summary>
	[SerializeField]private GameObject rejectButton;
	/// <summary>お気に入りボタンオブジェクト.</summary>
	[SerializeField]private GameObject favoritButton;
	/// <summary>ダミーオブジェクト.</summary>
	[SerializeField]GameObject dummy;
	
	/// <summary>
	/// Receives onClick_FriendReject and onClick_FriendFavorite messages carrying FriendData.
	/// </summary>
	private GameObject Target;
	/// <summary>表示状態かどうか.</summary>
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
	/// <summary>The friend data.</summary>
	public Friend FriendData
	{
		get;
		private set;
	}
	/// <summary>The index.</summary>
	public int Index
	{
		get;
		private set;
	}
	/// <summary>生成済みか.</summary>
	public bool IsCreated
	{
		set;
		get;
	}
	/// <summary>遅らせて、動作.</summary>
	private bool UpdateDelay
	{
		set;
		get;
	}

	/// <summary>
	/// アイテム生成.
	/// </summary>
	/// <param name="target">Target.</param>
	public static GameObject create(GameObject target, GameObject parent, Friend friend, int index, bool isDummy = true, bool isShowButton = true)
	{
		GameObject obj;
		UI_FriendListItem friendItem;
		if( isDummy == false ){
			// The object name is the zero-padded index plus the friend id. For example, index 7
			// and id 123 give "007_123".
			obj = PrefabFactory.create("Prefabs/UI/UI_FriendListItem", string.Format("{0:D3}", index) + "_" + friend.Id, parent, true);
			friendItem = obj.GetComponent<UI_FriendListItem>();
			friendItem.setFriendData( friend );
			friendItem.IsCreated = true;
			
			friendItem.IsShowButton = isShowButton;
			// The reject, favorite and dummy objects are all shown or all hidden together.
			friendItem.setActiveButton( friendItem.IsShowButton );
		}else{
			obj = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + friend.Id, parent, true);
			// The placeholder prefab has none of the serialized fields, so setFriendData and
			// setActiveButton must not be called on it.
			obj.GetComponent<UI_DummyItem>().setSpriteSize(parent);
			friendItem = obj.AddComponent<UI_FriendListItem>();
			friendItem.IsCreated = false;
		}
		// These are set on both kinds of row so that a placeholder carries everything Update needs
		// to rebuild itself.
		friendItem.Target = target;
		friendItem.Parent = parent;
		friendItem.FriendData = friend;
		friendItem.Index = index;
		friendItem.UpdateDelay = false;

		return obj;
	}

	/// <summary>
	/// ボタン表示を非表示にする.
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	private void setActiveButton(bool enable)
	{
		this.rejectButton.SetActive( enable );
		this.favoritButton.SetActive( enable );
		this.dummy.SetActive( enable );
	}

	/// <summary>
	/// 表示領域に入っているかどうか.
	/// 入った場合、正式オブジェクトに切り替える.
	/// </summary>
	private void Update()
	{
		// Full rows do nothing here. A placeholder skips its first frame by only setting
		// UpdateDelay, and from the next frame on it checks its world y each frame.
		if( this.IsCreated == false ){
			if( UpdateDelay == true ){
				if( this.gameObject.transform.position.y < ENABLE_TOP ){
					if( this.gameObject.transform.position.y > ENABLE_BOTTOM ){
						// The replacement always passes isShowButton true, whatever the
						// placeholder was created with.
						GameObject obj = create( Target, Parent, FriendData, Index, false, true );
						obj.transform.localPosition = this.gameObject.transform.localPosition;
						// Destroyed only after the replacement is positioned, so the slot never
						// stands empty.
						DelayedDestroy.destroy(this.gameObject, 0);
					}
				}
			}else{
				UpdateDelay = true;
			}
		}
	}

	/// <summary>
	/// Friend設定.
	/// </summary>
	/// <param name="friend">Friend.</param>
	public void setFriendData( Friend friend )
	{
		this.FriendData = friend;
		// The protect icon shows only when the friend is protected.
		this.currentFriendProtect.SetActive( FriendData.IsProtected );
		this.name.text = friend.Name;
		this.level.text = string.Format(Localization.Localize("Label_Menu_Friend_Level"), friend.Level.ToString());
		// The last-login text comes from MenuHelper.getAgoText using LoginDate.
		this.LastLogin.text = MenuHelper.getAgoText(friend.LoginDate);
		this.userComment.text = friend.Introduction;
	}

	/// <summary>
	/// フレンド拒否.
	/// </summary>
	public void onClick_FriendReject()
	{
		this.Target.SendMessage("onClick_FriendReject", FriendData);
	}
	/// <summary>
	/// フレンドお気に入りにする.
	/// </summary>
	public void onClick_FriendFavorite()
	{
		this.Target.SendMessage("onClick_FriendFavorite", FriendData);
	}
}
