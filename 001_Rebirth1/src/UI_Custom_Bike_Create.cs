/*
 * Shows the create screen for the bike stored in gv.UnlockSelectBike. On entry it builds the
 * status panel, cost, material icons and fever gauge, and sends a pre-composition request; that
 * reply fills the success label and starts the fade-in. Update then fetches item data for the
 * material icons one at a time. GetMaterialIndex serves as the cursor and IsMaterialDataGetting as
 * the in-flight flag, and onGetItem and onGetItemFailed advance both. Confirming the execute
 * dialog sends the create request. Its reply stores the new bike in gv and runs a timed direction
 * with a voice, after which endDirection opens the result menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;
using Rebirth1.Sys;

/// <summary>
/// バイク作成画面.
/// </summary>
public class UI_Custom_Bike_Create : MenuContents, GetItemListener.IEventListener, PreCompositionListener.IEventListener, CreateBikeListener.IEventListener
{
	/// <summary>
	/// バイクの情報が出るウィンドウの親.
	/// </summary>
	[SerializeField]
	private GameObject bikeStatusParent;

	/// <summary>
	/// バイクの情報のオブジェクト.
	/// </summary>
	private UI_BikeStatus bikeStatus;

	/// <summary>
	/// 成功確率.
	/// </summary>
	[SerializeField]
	private UILabel successValue;

	/// <summary>
	/// 必要資金.
	/// </summary>
	[SerializeField]
	private UILabel costValue;

	/// <summary>
	/// 素材表示の親.
	/// </summary>
	[SerializeField]
	private GameObject materialParent;

	/// <summary>
	/// フィーバーゲージの親.
	/// </summary>
	[SerializeField]
	private GameObject feverParent;

	/// <summary>
	/// フィーバーゲージの座標.
	/// </summary>
	[SerializeField]
	private Vector3 feverPosition;

	/// <summary>
	/// バイク生成演出の親.
	/// </summary>
	[SerializeField]
	private GameObject direction;

	/// <summary>
	/// バイク演出のインスタンス.
	/// </summary>
	private GameObject DirectionObject { get; set; }

	/// <summary>
	/// 経過時間をはかるストップウォッチ.
	/// </summary>
	private System.Diagnostics.Stopwatch DirectionStopwatch { get; set; }

	/// <summary>
	/// バイク演出の表示最大秒数.
	/// </summary>
	[SerializeField]
	private float directionSecond = 10;

	/// <summary>
	/// 選択されたバイク.
	/// </summary>
	private Rebirth1.Model.UnlockBike SelectedBikeData;

	/// <summary>
	/// 素材リスト.
	/// </summary>
	private List<GameObject> MaterialObjectList { get; set; }

	/// <summary>
	/// 新しい素材を取得するインデックス.
	/// </summary>
	private int GetMaterialIndex { get; set; }

	/// <summary>
	/// 素材の取得中です.
	/// </summary>
	private bool IsMaterialDataGetting { get; set; }

	/// <summary>
	/// バイク演出正在运行.
	/// </summary>
	private bool IsRunDirection { get; set; }

	/// <summary>
	/// バイク演出に使うボイス.
	/// </summary>
	[SerializeField]
	private AudioClip[] voiceClips;

	/// <summary>
	/// バイク演出にボイスを再生し始める秒数.
	/// </summary>
	[SerializeField]
	private float voiceStartSec;

	/// <summary>
	/// ボイスが再生されている.
	/// </summary>
	private bool IsPlayVoice { get; set; }

	/// <summary>
	/// OnEnter the specified handler.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);

		// Both setData and preComposition read this field, so it must be set before either call.
		SelectedBikeData = UniqueComponent<gv>.Instance.UnlockSelectBike;

		// The shared back button is routed to onClick_Back, which also cuts a running direction
		// short instead of leaving the screen.
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

		// バイクのデータ
		setData(SelectedBikeData);

		// プリコンポジション
		preComposition();

		// 共通ゲージ
		createCommonObject();
	}

	/// <summary>
	/// プリコンポジション.
	/// </summary>
	private void preComposition()
	{
		// The reply arrives in onPreComposition or onPreCompositionFailed; the Retry branch of the
		// failure handler calls this method again.
		RequestHelper.preComposition(this, SelectedBikeData.Id, GameEnum.CustomCategory.Bike, GameEnum.CustomExecuteType.Create);
	}

	/// <summary>
	/// Raises the leave event.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onLeave(CompleteEventHandler handler)
	{
		// Unity objects compare equal to null once destroyed. This is what lets the guard in
		// onGetItem drop replies for icons cleared here.
		destroyAllChilds(materialParent);
		destroyAllChilds(feverParent);

		base.onLeave(handler);
	}

	/// <summary>
	/// バイクのデータを設定.
	/// </summary>
	/// <param name="unlockBike">Unlock bike.</param>
	public void setData(Rebirth1.Model.UnlockBike unlockBike)
	{
		//バイクの情報
		destroyAllChilds(bikeStatusParent);
		// The panel shows a Bike built from the unlock data, opened on the base status tab. Its
		// local position is reset so it sits at the parent's origin.
		GameObject bikeObject = UI_BikeStatus.create(
			gameObject,
			bikeStatusParent,
			Rebirth1.Model.Bike.createBike(unlockBike),
			null,
			false,
			false,
			false,
			UI_BikeStatus.DefaultTab.BaseStatus);
		bikeStatus = bikeObject.GetComponent<UI_BikeStatus>();
		bikeObject.transform.localPosition = Vector3.zero;

		// 成功確率
		successValue.text = "%";

		// 資金
		costValue.text = MenuHelper.getGilString(unlockBike.CreateCost);
		// The colour comes from MenuHelper for the same cost value that is shown as text.
		costValue.color = MenuHelper.getNecessaryCostTextColor(unlockBike.CreateCost);

		//素材
		destroyAllChilds(materialParent);

		// A fresh list together with a reset index and flag makes the Update fetch loop start
		// again from the first icon.
		MaterialObjectList = new List<GameObject>();

		GetMaterialIndex = 0;
		IsMaterialDataGetting = false;

		// The loop reads SelectedBikeData rather than the parameter, so both must be the same
		// bike, as onEnter ensures. Slots with an empty id get no icon, so list positions can
		// differ from slot positions. For example, ids "A", "", "B" give two icons: index 0 is A
		// and index 1 is B.
		for (int i = 0; i < SelectedBikeData.Materials.Length; i++)
		{
			if (string.IsNullOrEmpty(SelectedBikeData.Materials[i].MaterialId) == false)
			{
				// 所持数が0のものもあるかもしれない
				GameObject obj = UI_CreateMaterialItem.create(
					materialParent,
					gameObject,
					SelectedBikeData.Materials[i]);
				MaterialObjectList.Add(obj);
			}
		}

		// Lays out the icons once they have all been added.
		NGUIUtils.reposition(materialParent);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
        // 素材の情報の更新
        if (MaterialObjectList != null && MaterialObjectList.Count > GetMaterialIndex && !IsMaterialDataGetting)
        {
            // The flag is set before the request so later frames send nothing until a reply clears
            // it. This keeps one request in flight and keeps replies in icon order. Three icons
            // take three requests over successive frames.
            IsMaterialDataGetting = true;
            RequestHelper.getItem(
                this,
                MaterialObjectList[GetMaterialIndex].GetComponent<UI_CreateMaterialItem>().MaterialId);
        }

        // バイク演出
        if (IsRunDirection)
        {
            // Seconds are compared as milliseconds: a voiceStartSec of 1.5 fires at 1500 ms.
            // playVoice itself ensures the clip starts only once per direction.
            if (DirectionStopwatch.ElapsedMilliseconds >= voiceStartSec * 1000)
            {
                playVoice();
            }

            // 時間が来たら終了
            if ((DirectionStopwatch != null && DirectionStopwatch.ElapsedMilliseconds >= directionSecond * 1000)
                || Input.GetMouseButtonDown(0))
            {
                // The direction ends after directionSecond, which defaults to 10 and so means
                // 10000 ms. It also ends on the frame a left mouse button or tap goes down.
                endDirection();
            }
        }
	}

	/// <summary>
	/// アイテムデータのレスポンス.
	/// </summary>
	/// <param name="response">Response.</param>
	public void onGetItem(Rebirth1.Model.Item response)
	{
        Logger.info("===onGetitem===");
		// A reply whose icon no longer exists is ignored.
		if (MaterialObjectList == null || GetMaterialIndex >= MaterialObjectList.Count
			|| MaterialObjectList[GetMaterialIndex] == null)
		{
			return;
		}

		// The reply is applied to the icon at the cursor; this works because only one request is
		// ever in flight.
		MaterialObjectList[GetMaterialIndex].GetComponent<UI_CreateMaterialItem>().setItemData(response);
		// The cursor advances only after a reply has been applied. If the guard returned early,
		// the in-flight flag stays set and Update sends no further requests.
		GetMaterialIndex++;
		IsMaterialDataGetting = false;
	}
	
	/// <summary>
	/// アイテムデータの取得エラー.
	/// </summary>
	public void onGetItemFailed()
	{
        Logger.info("===onGetItemFailed===");

		// A failed fetch still advances the cursor, so one bad item doesn't stop the rest. That
		// icon keeps no item data.
		GetMaterialIndex++;
		IsMaterialDataGetting = false;
	}
	
	#region プリコンポジション

	/// <summary>
	/// プリコンポジションのレスポンス.
	/// </summary>
	/// <param name="response">Response.</param>
	public void onPreComposition(PreCompositionResponse response)
    {
        // For example, a GreatSuccessProb of 35 shows as "35%".
        successValue.text = string.Format("{0}%", response.GreatSuccessProb);

        // The fade-in starts only from this reply, so the screen appears once the probability is
        // known.
        startFadeIn();
    }

	/// <summary>
	/// プリコンポジションが失敗した時のレスポンス.
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	public void onPreCompositionFailed(int errorCode)
	{
        Logger.error("===call onPreCompositionFailed===");

        // Title returns to the title scene and Retry resends the pre-composition request; any
        // other type does nothing more here.
        MenuHelper.processCommonError(errorCode, delegate (CommonErrorHelper.Type type) {
            if (type == CommonErrorHelper.Type.Title)
            {
                MenuHelper.changeSceneTitle();
            }
            else if (type == CommonErrorHelper.Type.Retry)
            {
                preComposition();
            }
        });
	}
	#endregion

	/// <summary>
	/// 共通ゲージ.
	/// </summary>
	private void createCommonObject()
	{
		destroyAllChilds(feverParent);
		// The old gauge is cleared first so repeated calls leave a single gauge. This screen's
		// object is passed as the third argument.
		UI_Fever.create(feverParent, feverPosition, gameObject);
	}

	/// <summary>
	/// 実行ボタンを押した時.
	/// </summary>
	public void onClick_Execute()
	{
		Logger.info("Click => Custom_Bike_Create");
		// This opens a Yes/No confirmation with No as the default; only Yes sends the create
		// request.
		UniqueComponent<IconMessageBox>.Instance.open(
			Localization.Get("Caption_Menu_Custom_Bike_BikeCreate_Check"),
			string.Format(Localization.Get("Message_Menu_Custom_Bike_BikeCreate_Check"),
						Localization.Get(	SelectedBikeData.Name)),
			IconMessageBox.Kind.YesNo,
			(selected) => 
				{
					if (selected == IconMessageBox.Selected.Yes)
					{
						createNewBike();
					}
				},
			IconMessageBox.Selected.No,
			"Label_MessageBox_Ok",
			"Label_Menu_Custom_Bike_BikeCreate_Check_Yes",
			"Label_Menu_Cancel");
		UniqueComponent<IconMessageBox>.Instance.setIcon(
			GameEnum.Item.Bike,
			SelectedBikeData,
			SelectedBikeData.Rarity);
		// Unlike the decomposition dialog, all four icon flags are off here.
		UniqueComponent<IconMessageBox>.Instance.setIconInfo(false, false, false, false);
	}
	
	/// <summary>
	/// バイクを作成.
	/// </summary>
	private void createNewBike()
	{
		// The reply comes back through onCreateBike or onCreateBikeFailed.
		RequestHelper.createNewBike(this, SelectedBikeData);
	}

	/// <summary>
	/// アイテム表示をクリックした時.
	/// </summary>
	/// <param name="selectedMaterial">Selected material.</param>
	public void onClick_MaterialIcon(Item selectedMaterial)
	{
		Logger.info("Click => Material_Icon");

		// The material is handed over through gv to the material screen opened next.
		UniqueComponent<gv>.Instance.CustomSelectedMaterial = selectedMaterial;

		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_Selected", true);
    }

    #region バイク生成

    /// <summary>
    /// バイク生成のレスポンス.
    /// </summary>
    /// <param name="response">Response.</param>
    public void onCreateBike(Rebirth1.Network.CreateBikeResponse response)
    {
        // The new bike is stored before the direction starts because the result menu opened by
        // endDirection is reached only afterwards.
        UniqueComponent<gv>.Instance.CreateBikeResult = response.newBike;
        startDirection(response);
    }

    /// <summary>
    /// 演出開始.
    /// </summary>
    private void startDirection(Rebirth1.Network.CreateBikeResponse response)
    {
        // Setting this flag makes Update start checking the stopwatch for the voice and for the
        // end of the direction.
        IsRunDirection = true;

		// カメラを無効に
		MenuHelper.setCameraEnable(false);

		// The camera is disabled and the global filter shown for the duration; endDirection
		// reverses both.
		UniqueComponent<GlobalFilter>.Instance.show(true);

        // 演出
        DirectionObject = DirectionCreateBike.create(direction, response);

		// ストップウォッチ
		DirectionStopwatch = new System.Diagnostics.Stopwatch();
		// A new stopwatch for each run keeps earlier runs from shortening this one.
		DirectionStopwatch.Start();
    }

    /// <summary>
    /// 演出終了.
    /// </summary>
	private void endDirection()
	{
		// フェードを消して
		Alpha = 0;

		// Stopping the stopwatch and clearing IsRunDirection below stop Update's timer checks.
		DirectionStopwatch.Stop();

		Destroy(DirectionObject);

		UniqueComponent<GlobalFilter>.Instance.hide();

		// カメラを有効に
		MenuHelper.setCameraEnable(true);

		IsRunDirection = false;

		// If the direction was skipped before voiceStartSec, the voice starts now. The flag is
		// then cleared so the next direction can play a clip again.
		playVoice();
		IsPlayVoice = false;

		// The result screen shows the bike stored in gv by onCreateBike.
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_ResultCreate", true);
	}

	/// <summary>
	/// バイク生成演出に使う声を流す.
	/// </summary>
	private void playVoice()
	{
		if (!IsPlayVoice)
		{
			int num = NGUITools.RandomRange(0, voiceClips.Length - 1);

			// The flag set next makes the per-frame calls from Update do nothing after the first
			// one.
			cVoice.Play(voiceClips[num]);
			IsPlayVoice = true;
		}
	}

    /// <summary>
    /// バイク生成のエラー.
    /// </summary>
    /// <param name="errorCode">Error code.</param>
    public void onCreateBikeFailed(int errorCode)
    {
        Logger.info("===call onCreateBikeFailed===");

		// The listed codes show a fixed OK-only message and allow no retry; any other code goes to
		// the common handler.
		switch (errorCode)
		{
		case 191:
			// 生成に失敗しました
			UniqueComponent<MessageBox>.Instance.open(
				"Failed",
				Localization.Localize("Error_Create_Bike_Failed"),
				MessageBox.Kind.Ok,
				null,
				MessageBox.Selected.No);
			break;

		case 203:
			// 素材が足りない
			UniqueComponent<MessageBox>.Instance.open(
				"Failed",
				Localization.Get("Error_Material_Not_Enough"),
				MessageBox.Kind.Ok,
				null,
				MessageBox.Selected.No);
			break;

		case 40:
			// 資金が足りない
			UniqueComponent<MessageBox>.Instance.open(
				"Failed",
				Localization.Get("Error_Gil_Not_Enough"),
				MessageBox.Kind.Ok,
				null,
				MessageBox.Selected.No);
			break;
			//最大数
		case 213:
			// 袋がいっぱいだ
			UniqueComponent<MessageBox>.Instance.open(
				"Failed",
				Localization.Localize("Error_Over_Bike_Count"),
				MessageBox.Kind.Ok,
				null,
				MessageBox.Selected.No);
			break;

		// A Retry here resends the create request for the same bike.
		default:
			// 共通エラー
			MenuHelper.processCommonError(errorCode, delegate (CommonErrorHelper.Type type) {
				if (type == CommonErrorHelper.Type.Title)
                {
                    MenuHelper.changeSceneTitle();
                }
				else if (type == CommonErrorHelper.Type.Retry)
				{
					createNewBike();
				}
			});

			break;
		}
    }

	#endregion

	/// <summary>
	/// 戻るボタンを押した時.
	/// </summary>
	public void onClick_Back()
	{
		Logger.info("Click => Back Button");

		// Icons are cleared in both branches. During a direction, endDirection opens the result
		// menu instead of going back.
		destroyAllChilds(materialParent);

		// バイク作成演出中は
		if (IsRunDirection)
		{
			endDirection();
			return;
		}

		// カスタム画面に戻る
		UniqueComponent<MenuController>.Instance.back();
	}

	/// <summary>
	/// フィーバーゲージの設定.
	/// </summary>
	/// <param name="greatSuccessProb">Great success prob.</param>
	public void onChargeFeverGauge(int greatSuccessProb)
	{
		// The same format as the pre-composition reply is used, so the gauge value simply replaces
		// the shown percentage.
		successValue.text = string.Format("{0}%", greatSuccessProb);
	}
}
