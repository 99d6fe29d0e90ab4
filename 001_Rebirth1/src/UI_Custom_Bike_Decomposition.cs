/*
 * Shows the decomposition screen for the owned bike in gv.CustomSelectedBike. It follows the
 * create screen's pattern: setData builds the status panel and material icons, and Update fetches
 * item data one icon at a time. The pre-composition reply fills the success label, builds the
 * fever gauge and starts the fade-in. The decompose button is disabled, with a reason label, when
 * the bike is equipped or protected. The confirmation adds a preset note when it applies. A
 * successful reply stores the returned materials in gv and opens the result menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

/// <summary>
/// バイク分解画面.
/// </summary>
public class UI_Custom_Bike_Decomposition : MenuContents, GetItemListener.IEventListener, PreCompositionListener.IEventListener, DecomposeBikeListener.IEventListener
{
	/// <summary>
	/// バイクの情報が出る親.
	/// </summary>
	[SerializeField]
	private GameObject bikeStatusParent;

	/// <summary>
	/// バイクの情報.
	/// </summary>
	private UI_BikeStatus bikeStatus;

	/// <summary>
	/// 成功確率.
	/// </summary>
	[SerializeField]
	private UILabel successValue;

	/// <summary>
	/// 素材の入った袋.
	/// </summary>
	[SerializeField]
	private GameObject scrollView;

	/// <summary>
	/// 素材表示の親.
	/// </summary>
	[SerializeField]
	private GameObject materialParent;

	/// <summary>
	/// 共通ゲージの親.
	/// </summary>
	[SerializeField]
	private GameObject feverParent;

	/// <summary>
	/// 共通ゲージの座標.
	/// </summary>
	[SerializeField]
	private Vector3 feverPosition;

	/// <summary>
	/// 分解ボタン.
	/// </summary>
	[SerializeField]
	private UIButton buttonDecomposition;

	/// <summary>
	/// 分解できない理由表示の親.
	/// </summary>
	[SerializeField]
	private GameObject buttonState;

	/// <summary>
	/// ボタンが押せない場合の説明ラベル.
	/// </summary>
	[SerializeField]
	private UILabel buttonStateLabel;

	/// <summary>
	/// 分解対象のバイク.
	/// </summary>
	private Rebirth1.Model.Bike SelectedBikeData { get; set; }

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
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// The button's label colour is prepared once, before any entry sets the button's enabled
		// state.
		UI_ButtonLabelColor.setActive(buttonDecomposition);
	}

	/// <summary>
	/// OnEnter the specified handler.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);

		// The shared back button is routed to onClick_Back for as long as this screen is shown.
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

		// 分解するバイクを取得
		SelectedBikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;

		// バイクのデータ
		setData(SelectedBikeData);

		// Fades in once the pre-composition reply arrives.
		preComposition();
	}

	/// <summary>
	/// Raises the leave event.
	/// </summary>
	/// <param name="handler">Handler.</param>
	public override void onLeave(CompleteEventHandler handler)
	{
		destroyAllChilds(materialParent);
		destroyAllChilds(feverParent);

		base.onLeave(handler);
	}

	/// <summary>
	/// プリコンポジション.
	/// </summary>
	private void preComposition()
	{
		// This uses the same request as the create screen but with the decomposition type; the
		// Retry path calls it again.
		RequestHelper.preComposition(this, SelectedBikeData.Id, GameEnum.CustomCategory.Bike, GameEnum.CustomExecuteType.Decomposition);
	}

	/// <summary>
	/// バイクのデータを設定.
	/// </summary>
	/// <param name="bike">Bike.</param>
	public void setData(Rebirth1.Model.Bike bike)
    {
        //バイクの情報
        destroyAllChilds(bikeStatusParent);
		GameObject bikeObject = UI_BikeStatus.create(
			gameObject,
			bikeStatusParent,
			bike,
			null,
			false,
			false,
			false,
			UI_BikeStatus.DefaultTab.BaseStatus);
		bikeStatus = bikeObject.GetComponent<UI_BikeStatus>();
		bikeObject.transform.localPosition = Vector3.zero;

		// 成功確率
		successValue.text = "%";

		//素材
		destroyAllChilds(materialParent);

		MaterialObjectList = new List<GameObject>();

		GetMaterialIndex = 0;
		IsMaterialDataGetting = false;

		// The null check inside the loop condition lets a bike without decomposition materials
		// produce no icons.
		for (int i = 0; bike.DecompositionMaterials != null && i < bike.DecompositionMaterials.Count; i++)
		{
			// Empty ids are skipped, so list positions may differ from material positions.
			if (string.IsNullOrEmpty(bike.DecompositionMaterials[i].ItemId) == false)
			{
				GameObject obj = UI_DecomposeMaterialItem.create(materialParent, gameObject,
				bike.DecompositionMaterials[i]);
				MaterialObjectList.Add(obj);
			}
		}

		// The scroll view is reset so the new icons start at the top.
		NGUIUtils.resetScroll(scrollView, materialParent);

		// The non-short-circuit & still gives a logical AND of the two bools. An equipped bike, or
		// a protected one, gets false.
		bool flag = bike.Id != UniqueComponent<gv>.Instance.My.EquipBikeId & !bike.Protected;
		buttonDecomposition.isEnabled = flag;

		// The reason is shown only when the button is disabled. An equipped bike that is also
		// protected shows the equipment text, because that check comes first.
		buttonState.SetActive(!flag);
		if (bike.Id == UniqueComponent<gv>.Instance.My.EquipBikeId)
		{
			buttonStateLabel.text = Localization.Get("Label_Menu_Custom_State_Equipment");
		}
		else if (bike.Protected)
		{
			buttonStateLabel.text = Localization.Get("Label_Menu_Custom_State_Protected");
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// 素材の情報の更新
		if (MaterialObjectList != null && MaterialObjectList.Count > GetMaterialIndex && !IsMaterialDataGetting)
		{
			IsMaterialDataGetting = true;
			// One request is in flight at a time; onGetItem or onGetItemFailed clear the flag and
			// advance the cursor.
			RequestHelper.getItem(this, MaterialObjectList[GetMaterialIndex].GetComponent<UI_DecomposeMaterialItem>().MaterialId);
		}
	}

	/// <summary>
	/// 素材のアイテムデータを取得成功時.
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
		// The reply goes to the icon at the cursor, which matches the request because only one was
		// sent.
		MaterialObjectList[GetMaterialIndex].GetComponent<UI_DecomposeMaterialItem>().setItemData(response);
		GetMaterialIndex++;
		IsMaterialDataGetting = false;
	}

	/// <summary>
	/// アイテムデータの取得エラー.
	/// </summary>
	public void onGetItemFailed()
	{
        Logger.info("===onGetItemFailed===");
		// Advancing on failure lets the remaining icons still load.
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
		// Unlike the create screen, the fever gauge is built only once this reply arrives.
		successValue.text = string.Format("{0}%", response.GreatSuccessProb);

		// 共通ゲージ
		createCommonObject();

		// The screen fades in only from this reply, as the onEnter comment notes.
		startFadeIn();
	}

	/// <summary>
	/// プリコンポジションが失敗した時のレスポンス.
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	public void onPreCompositionFailed(int errorCode)
	{
        Logger.error("===call onPreCompositionFailed===");

		// 共通エラー
		MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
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
		UI_Fever.create(feverParent, feverPosition, gameObject);
	}
	
	/// <summary>
	/// 実行ボタンを押した時.
	/// </summary>
	public void onClick_Execute()
    {
        Logger.info("Click => Custom_Bike_Decompose");
        // The preset note adds one to the returned preset number: a return of 0 shows as 1.
        UniqueComponent<IconMessageBox>.Instance.open(
            Localization.Get("Caption_Menu_Custom_Bike_Decomposition_Check"),
            string.Format(Localization.Get("Message_Menu_Custom_Bike_Decomposition_Check"),
                Localization.Get(SelectedBikeData.Name),
                SelectedBikeData.Level) +
            (UniqueComponent<gv>.Instance.My.isPresetBike(SelectedBikeData.Id) ? "\n" + String.Format(Localization.Get("Message_Menu_Custom_SelectBikePreseted"), UniqueComponent<gv>.Instance.My.getPresetNumBike(SelectedBikeData.Id) + 1) : ""),
			IconMessageBox.Kind.YesNo,
			(selected) =>
				{
					if (selected == IconMessageBox.Selected.Yes)
					{
						DecomposeBike();
					}
				},
			IconMessageBox.Selected.No,
			"Label_MessageBox_Ok",
			"Caption_Menu_Custom_Bike_Decomposition_Check_Yes",
			"Label_Menu_Cancel");
		UniqueComponent<IconMessageBox>.Instance.setIcon(
			GameEnum.Item.Bike,
			SelectedBikeData,
			SelectedBikeData.Rarity);
		// The icon flags mark whether the bike is equipped, protected, new or in a preset.
		UniqueComponent<IconMessageBox>.Instance.setIconInfo(
			SelectedBikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId,
			SelectedBikeData.Protected,
			SelectedBikeData.IsNew,
			UniqueComponent<gv>.Instance.My.isPresetBike(SelectedBikeData.Id));
	}

	/// <summary>
	/// バイク分解.
	/// </summary>
	private void DecomposeBike()
	{
		// The reply comes back through onDecomposeBike or onDecomposeBikeFailed.
		RequestHelper.DecomposeBike(this, SelectedBikeData);
	}

	/// <summary>
	/// アイテム表示をクリックした時.
	/// </summary>
	/// <param name="selectedMaterial">Selected material.</param>
	public void onClick_MaterialIcon(Item selectedMaterial)
	{
		Logger.info("Click => Material_Icon");

		// The material is passed through gv to the material screen opened next.
		UniqueComponent<gv>.Instance.CustomSelectedMaterial = selectedMaterial;

		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_Selected", true);
	}

    #region バイク分解
    /// <summary>
    /// バイク分解のレスポンス.
    /// </summary>
    /// <param name="response">Response.</param>
    public void onDecomposeBike(DecomposeBikeResponse response)
    {
        Logger.info("===call onDecomposeBike===");
        Logger.info("!!!!!!!!! Materials " + (response.Items == null ? "None" : response.Items.Count.ToString()));
        // The list is stored as received, possibly null (logged as "None"), for the result screen
        // to read.
        UniqueComponent<gv>.Instance.DecomposeMaterials = response.Items;

        // This moves on to the decomposition result screen, which reads the materials stored just
        // before.
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_ResultDecomposition", true);
    }

    /// <summary>
    /// バイク分解のエラー.
    /// </summary>
    /// <param name="errorCode">Error code.</param>
    public void onDecomposeBikeFailed(int errorCode)
    {
        Logger.error("===call onDecomposeBikeFailed===");

        // Two codes show a fixed OK-only message without retry; the rest go to the common handler.
        switch (errorCode)
        {
        case 45:
            // バイクがない
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Bike_Not_Exist"),
                MessageBox.Kind.Ok,
                null,
                MessageBox.Selected.No);
            break;

        case 196:
            // プロテクト中
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Protected_Item"),
                MessageBox.Kind.Ok,
                null,
                MessageBox.Selected.No);
            break;

        // A Retry resends the decompose request for the same bike.
        default:
            // 共通エラー
            MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
                if (type == CommonErrorHelper.Type.Title)
                {
                    MenuHelper.changeSceneTitle();
                }
                else if (type == CommonErrorHelper.Type.Retry)
                {
                    DecomposeBike();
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
        // Unlike the create screen, nothing is cleared here; onLeave clears the material and gauge
        // parents.
        UniqueComponent<MenuController>.Instance.back();
    }

	/// <summary>
	/// フィーバーゲージの設定.
	/// </summary>
	/// <param name="greatSuccessProb">Great success prob.</param>
	public void onChargeFeverGauge(int greatSuccessProb)
	{
		// A gauge charge overwrites the percentage that came from the pre-composition reply.
		successValue.text = string.Format("{0}%", greatSuccessProb);
	}
}
