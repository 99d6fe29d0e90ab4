/*
 * One row of the achievement list, built lazily. create makes either the full row prefab, filled
 * from the achievement, or a light dummy that only holds the data. A dummy's Update skips its
 * first frame. Once its world y is strictly between -1.125 and 1.125, it builds the full row at
 * its own local position, reports the swap to the UI_AchievementList on Target and destroys
 * itself. The receive button forwards to the list through SendMessage, and setReceipted switches a
 * full row to the received state.
 */
using UnityEngine;
using Rebirth1.Model;

public partial class UI_AchievementItem : MyMonoBehaviour{
	
	/// <summary>
	/// A dummy becomes a full row only while its world y is strictly inside this range, for example
	/// at 0.5 but not at 1.2.
	/// </summary>
	private const float ENABLE_TOP					= 1.125f;	//生成可能位置
	private const float ENABLE_BOTTOM				= -1.125f;	//生成可能位置
	
	//--------------------------------------------------
	// インスペクタ
	//--------------------------------------------------
	[SerializeField]
	public UILabel condition;			//説明

	[SerializeField]
	private UILabel point;				//AP

	[SerializeField]
	private UILabel rewardGem;

	[SerializeField]
	private UISlider currentCountSlider;//進行度バー

	[SerializeField]
	private UILabel currentCount;		//現在カウント

	[SerializeField]
	private GameObject clearObj;		//クリアボタン
	[SerializeField]
	private GameObject receiveButtonObj;		//受取りボタン
	[SerializeField]
	private UILabel receiveButtonLabel;				//受取るボタンのラベル

	[SerializeField]
	private UIButton receiveButton;		//受取りボタンのコライダー

	[SerializeField]
	private GameObject[] filterObjects;		//フィルター
	
	//--------------------------------------------------
	// フィールド
	//--------------------------------------------------
	private GameObject Target{ get; set; }

	private GameObject Parent{ get; set; }

	public Achievement AchievementData{ get; private set; }

	/// <summary>
	/// Position in the list's createList; the list uses it to replace the dummy's entry with the
	/// full row.
	/// </summary>
	public int Index{ get; private set; }

	private string Name{ get; set; }

	public bool IsEnableReceiveButton{ get; set; }

	/// <summary>
	/// True for full rows; Update only does work while this is false, which is only for dummies.
	/// </summary>
	public bool IsCreated{ get; set; }

	/// <summary>
	/// Starts false, so the first Update only sets it and a new dummy is first tested one frame
	/// after it is created.
	/// </summary>
	private bool UpdateDelay{ get; set; }

	//--------------------------------------------------
	// 生成
	//--------------------------------------------------
	public static GameObject create(GameObject target, GameObject parent, Achievement achievement, int index, string name, bool isDummy = true)
	{
		GameObject content;
		UI_AchievementItem script;
		if (! isDummy) {
			// A full row: prefab plus setData. IsCreated true keeps its Update idle.
			content = PrefabFactory.create("Prefabs/UI/UI_AchievementItem", name, parent, true);
			script = content.GetComponent<UI_AchievementItem>();
			script.setData(achievement);
			script.IsCreated = true;
		} else {
			// A dummy is sized to the parent and gets this component added, so it keeps the data
			// needed to build the full row later.
			content = PrefabFactory.create("Prefabs/UI/UI_DummyItem", name, parent, true);
			content.GetComponent<UI_DummyItem>().setSpriteSize(parent);
			script = content.AddComponent<UI_AchievementItem>();
			script.IsCreated = false;
		}

		script.Target = target;
		script.Parent = parent;
		script.AchievementData = achievement;
		script.Index = index;
		script.Name = name;
		script.UpdateDelay = false;
		return content;
	}

	//--------------------------------------------------
	// 更新
	//--------------------------------------------------
	private void Update(){
		// ダミーアイテムなら実体を生成する
		if (! IsCreated) {
			if (UpdateDelay) {
				if(transform.position.y < UI_AchievementItem.ENABLE_TOP){
					if(transform.position.y > UI_AchievementItem.ENABLE_BOTTOM){
						// Builds the full row under the same parent, with the same name, data and
						// index as this dummy.
						GameObject content = create(this.Target, this.Parent, this.AchievementData, this.Index, this.Name, false);
						//ローカルポジション補正
						content.transform.localPosition = gameObject.transform.localPosition;
						//ダミー位置を伝える
						if (Target != null) {
							Target.GetComponent<UI_AchievementList>().onCreate_AchievementItem(this, content);
						}
						//表示されているアイテムと重なる場合に消す
						DelayedDestroy.destroy(gameObject, 0f);
					}
				}
			} else {
				UpdateDelay = true;
			}
		}
	}

	/// <summary>
	/// Fills the row: condition, points, gem reward, progress, clear mark and the receive button.
	/// </summary>
	private void setData(Achievement achievement) {
		condition.text = string.Format(MenuHelper.getEnumString(achievement.Type), achievement.ConditionCount);
		point.text = achievement.Point.ToString();
		rewardGem.text = achievement.Gem.ToString();
		// Progress is CurrentCount over ConditionCount, clamped to 0..1: 3 of 10 gives 0.3, and 12
		// of 10 gives 1. A zero ConditionCount shows a full bar instead of dividing by zero.
		currentCountSlider.value = achievement.ConditionCount > 0 ? Mathf.Clamp01((float)achievement.CurrentCount / achievement.ConditionCount) : 1f;
		// The shown count is capped at the target, so 12 of 10 reads "10/10".
		currentCount.text = string.Format("{0}/{1}", System.Math.Min(achievement.CurrentCount, achievement.ConditionCount), achievement.ConditionCount);
		clearObj.SetActive(achievement.IsClear);
		AchievementData = achievement;
		if (achievement.IsReceipt) {
			setReceipted();
		} else {
			// The receive button is shown and clickable only for cleared achievements, and the
			// received filters stay hidden.
			receiveButtonObj.SetActive(achievement.IsClear);
			receiveButton.isEnabled = achievement.IsClear;
			IsEnableReceiveButton = achievement.IsClear;
			foreach (GameObject filterObject in filterObjects) {
				filterObject.SetActive(false);
			}
		}
	}

	public void setReceipted() {
		receiveButtonLabel.text = Localization.Get ("Label_Menu_Others_AchievementList_Received");
		receiveButton.isEnabled = false;
		foreach (GameObject filterObject in filterObjects) {
			filterObject.SetActive(true);
		}
		receiveButtonObj.SetActive (false);
		// This also sets the flag on the Achievement object that the list holds, so the list sees
		// the change.
		AchievementData.IsReceipt = true;
		IsEnableReceiveButton = false;
	}

	public void onClick_Receive()
	{
		if (Target != null) {
			// SendMessage finds the list's private onClick_Receive by name.
			Target.SendMessage("onClick_Receive", this);
		}
	}

}
