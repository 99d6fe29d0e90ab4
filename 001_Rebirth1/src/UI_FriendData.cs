/*
 * Shows one row of friend data: name, introduction, level, and a last-update age. create
 * instantiates the row prefab under parent, fills its texts and resets the parent's scroll. A
 * click on the row sends the stored friend to the target.
 */
using UnityEngine;

using Rebirth1.Model;
using UnityLibs;

/// <summary>
/// UIフレンドのデータ欄.
/// </summary>
public class UI_FriendData : MonoBehaviour {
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

	private GameObject Target
	{
		set;
		get;
	}
	private Friend FriendData
	{
		set;
		get;
	}

	/// <summary>
	/// 生成.
	/// </summary>
	/// <param name="target">targetを設定すると、子ボタンが押された時のメッセージがとんできます.</param>
	/// <param name="parent">親の設定.</param>
	/// <param name="friendData">Friend data.</param>
	/// <param name="atlas">アトラスはデフォルト値.</param>
	public static void create( GameObject target, GameObject parent, Friend friendData, UIAtlas atlas = null )
	{
		GameObject obj = PrefabFactory.create( "Prefabs/UI/UI_FriendData", friendData.Name, parent, true );
		
		UI_FriendData indent = obj.GetComponent< UI_FriendData >();
		indent.Target = target;
		indent.FriendData = friendData;
		
		// The age is measured from the friend's UpdateDate to the game's current time.
		var time = gv.Instance.Now.DateTimeNow - friendData.UpdateDate;
		string LastLogin = string.Empty;
		
		// テキスト設定
		NGUIUtils.setText(indent.name, friendData.Name.ToString());
		NGUIUtils.setText(indent.description, friendData.Introduction);
		NGUIUtils.setText(indent.level, friendData.Level.ToString());
		
		// The unit is picked by thresholds. For example, 2 days 3 hours exceeds 23:59:59, so it
		// shows 2 with a days suffix. 5 hours 30 minutes shows 5 with an hours suffix. 45 minutes
		// shows 45 with a minutes suffix. Exactly 24:00:00 already counts as 1 day.
		if (time > System.TimeSpan.Parse("23:59:59")) {
			LastLogin = time.Days.ToString() + "日前";
		} else if (time > System.TimeSpan.Parse("00:59:59")) {
			LastLogin = time.Hours.ToString() + "時間前";
		} else {
			LastLogin = time.Minutes.ToString() + "分前";
		}
		
		NGUIUtils.setText(indent.LastLogin, LastLogin);
		NGUIUtils.resetScroll(parent, parent);
	}


	/// <summary>
	/// リスト内の、フレンドが押された.
	/// </summary>
	public void onClick_ListFriendData()
	{
		// Sends onClick_FriendRequest with the friend to every script on the target given to
		// create.
		Target.SendMessage("onClick_FriendRequest", FriendData);
	}
}
