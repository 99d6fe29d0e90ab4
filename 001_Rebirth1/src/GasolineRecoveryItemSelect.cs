/*
 * Dialog for refilling gasoline from recovery items, with a last slot that shows the crystal count
 * and leads to a shop box. open takes the item list and setData lays out the slots. Clicking a
 * slot opens the shop, asks for confirmation, or reports that the item has none left. A confirmed
 * use records the gasoline level and sends RequestHelper.useCrystal with this object as listener,
 * and onUseCrystal or onUseCrystalFailed handles the reply. SelectedItemData and SelectedItemIndex
 * carry the choice from the click to the response.
 */
using System.Collections.Generic;
using Rebirth1.Network;
using UnityEngine;

/// <summary>
/// ガソリン回復アイテム選択ダイアログ
/// </summary>
public class GasolineRecoveryItemSelect : UniqueComponent<GasolineRecoveryItemSelect>, Rebirth1.Network.UseCrystalListener.IEventListener {

  /// <summary>
  /// The serialized arrays are indexed by slot; each must be at least as long as tickets, including
  /// both location arrays.
  /// </summary>
  [SerializeField]
  private GameObject[] tickets;

  [SerializeField]
  private UISprite[] ticketIcons;

  [SerializeField]
  private UISprite[] ticketIconBackgrounds;

  [SerializeField]
  private UISprite[] ticketRarities;

  [SerializeField]
  private UILabel[] ticketCountValues;

  [SerializeField]
  private UILabel[] ticketEffectValues;

  [SerializeField]
  private UISprite[] enableButtonList;

  [SerializeField]
  private UISprite[] disableButtonList;

  [SerializeField]
  private UILabel windowMessage;

  [SerializeField]
  private Vector3[] button2Locations;

  [SerializeField]
  private Vector3[] button3Locations;

  //アイテム一覧
  private List<Rebirth1.Model.Item> GasolineRecoveryItemList {
    get;
    set;
  }

  //選択したアイテム
  private Rebirth1.Model.Item SelectedItemData {
    get;
    set;
  }

  // 元のガソリン残量
  private long BeforeGasoline {
    // Captured just before the request so the result message can show the before and after values.
    get;
    set;
  }

  //選択した配列
  private int SelectedItemIndex {
    // Index of the used item in GasolineRecoveryItemList, or -1 for the shop slot; onUseCrystal
    // decrements Count only for 0 or above.
    get;
    set;
  }

  private void Start() {
    deactivate();
  }

  public void open(List<Rebirth1.Model.Item> list) {
    GasolineRecoveryItemList = list;
    activate();
    setData();
  }

  public void close() {
    // Notifies the support-select menu before hiding on every close path: back, shop purchase,
    // full tank and error 228.
    if (UniqueComponent<MenuController>.Instance.CurrentMenuName == "Menu_Mission_SupportSelect") {
      UniqueComponent<MenuController>.Instance.sendMessageCurrentMenu("onRecoveryGasoline");
    }
    deactivate();
  }

  private void setData() {
    // Sorts the caller's list in place, highest EffectValue first, so slot i and list index i
    // refer to the same item in the click handlers.
    GasolineRecoveryItemList.Sort((Rebirth1.Model.Item x, Rebirth1.Model.Item y) => {
      return (int)y.EffectValue - (int)x.EffectValue;
    });

    // Example with three slots and one item: slot 0 shows the item, slot 1 is hidden and the last
    // slot shows the crystal count.
    for (int i = 0; i < tickets.Length; i++) {
      if (i < GasolineRecoveryItemList.Count) {
        tickets[i].SetActive(true);
        AssetBundleHelper.Instance.loadIcon(ticketIcons[i].gameObject, GasolineRecoveryItemList[i].AssetName);
        ticketIconBackgrounds[i].spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, GasolineRecoveryItemList[i].Rarity, GasolineRecoveryItemList[i].IconBackground);
        ticketRarities[i].spriteName = MenuHelper.getRaritySpriteName(GasolineRecoveryItemList[i].Rarity);
        ticketCountValues[i].text = string.Format(Localization.Get("Label_Menu_Mission_SupportSelect_SelectItemCount_Value"), GasolineRecoveryItemList[i].Count);
        ticketEffectValues[i].text = string.Format(Localization.Get("Label_GasolineRecoveryItemSelect_EffectValue"), MenuHelper.getGasolineRecoveryItemEffectValue(GasolineRecoveryItemList[i]));
        // Exactly one of the two buttons is active, depending on whether any of the item remain.
        enableButtonList[i].gameObject.SetActive(GasolineRecoveryItemList[i].Count > 0);
        disableButtonList[i].gameObject.SetActive(GasolineRecoveryItemList[i].Count == 0);
      } else if (i == tickets.Length - 1) {
        tickets[i].SetActive(true);
        ticketCountValues[i].text = string.Format(Localization.Get("Label_Menu_Mission_SupportSelect_SelectGemCount_Value"), gv.Instance.My.Crystal);
        ticketEffectValues[i].text = string.Format(Localization.Get("Label_GasolineRecoveryItemSelect_EffectValue"), "100");
      } else {
        tickets[i].SetActive(false);
      }
    }

    // Two or more items use button3Locations, fewer use button2Locations.
    if (GasolineRecoveryItemList.Count >= 2) {
      for (int idx = 0; idx < tickets.Length; idx++) {
        tickets[idx].transform.localPosition = button3Locations[idx];
      }
    } else {
      for (int idx = 0; idx < tickets.Length; idx++) {
        tickets[idx].transform.localPosition = button2Locations[idx];
      }
    }
  }

  public void onClick_RecoveryItem1() {
    Logger.info("====onClick_RecoveryItem1====");
    SelectedItemIndex = 0;
    onClick_RecoveryItem(GasolineRecoveryItemList[0]);
  }

  public void onClick_RecoveryItem2() {
    Logger.info("====onClick_RecoveryItem2====");
    SelectedItemIndex = 1;
    onClick_RecoveryItem(GasolineRecoveryItemList[1]);
  }

  public void onClick_RecoveryItem3() {
    Logger.info("====onClick_RecoveryItem3====");
    // -1 with a null item takes the shop path and stops onUseCrystal from changing the list.
    SelectedItemIndex = -1;
    onClick_RecoveryItem(null);
  }

  private void onClick_RecoveryItem(Rebirth1.Model.Item recoveryItem) {
    SelectedItemData = recoveryItem;
    if (null == recoveryItem) {
      //ショップへボタン
      UniqueComponent<ShopMessageBox>.Instance.open(GameEnum.Shop.RecoverStamina, (selected) => {
        // Closes this dialog unless the shop box was answered No.
        if (selected != ShopMessageBox.Selected.No) {
          close();
        }
      }, null);
    } else if (recoveryItem.Count > 0) {
      // With items left, asks for confirmation and sends the request only on Yes.
      UniqueComponent<IconMessageBox>.Instance.open(
          string.Empty, string.Format(Localization.Get("Label_GasolineRecoveryItemSelect_ItemState"), recoveryItem.Count, MenuHelper.getGasolineRecoveryItemEffectValue(recoveryItem)),
        IconMessageBox.Kind.YesNo,
        (selected) => {
          if (selected == IconMessageBox.Selected.Yes) {
            recoveryGasoline();
          }
        }, IconMessageBox.Selected.No,
      "Label_MessageBox_Ok", "Label_GasolineRecoveryItemSelect_ItemUseConfirmation_Decision", "Label_Menu_Cancel");
      UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Material,
          recoveryItem, recoveryItem.Rarity, recoveryItem.IconBackground);
      UniqueComponent<IconMessageBox>.Instance.setIconInfo(false, false, false, false);
      UniqueComponent<IconMessageBox>.Instance.setTopMessage(Localization.Get("Message_GasolineRecoveryItemSelect_ItemUseConfirmation"));
    } else {
      UniqueComponent<MessageBox>.Instance.open(
          Localization.Get("Error_Message"), Localization.Localize("Message_GasolineRecoveryItemSelect_TicketNotUsed"),
          MessageBox.Kind.Ok,
          null, MessageBox.Selected.No,
          "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
    }
  }

  private void recoveryGasoline() {
    // Records NowGasoline while Gasoline is at or below MaxGasoline, and Gasoline itself when
    // above.
    if (gv.Instance.My.Gasoline <= gv.Instance.My.MaxGasoline) {
      BeforeGasoline = gv.Instance.My.NowGasoline;
    } else {
      BeforeGasoline = gv.Instance.My.Gasoline;
    }
    // The reply arrives in onUseCrystal or onUseCrystalFailed on this object.
    RequestHelper.useCrystal(this, GameEnum.Shop.RecoverStamina, SelectedItemData);
  }

  #region IEventListener
  public void onUseCrystal(UseCrystalResponse response) {
    // Shows Count and Count minus one. The list entry is decremented only after the box is
    // dismissed; the dialog then closes if the tank is at or above MaxGasoline, or redraws its
    // slots.
    UniqueComponent<IconMessageBox>.Instance.open(
        string.Empty, string.Format(Localization.Get("Message_GasolineRecoveryItemSelect_ResultItemCount"), SelectedItemData.Count, SelectedItemData.Count - 1),
      IconMessageBox.Kind.Ok,
      (selected) => {
        if (SelectedItemIndex >= 0) {
          GasolineRecoveryItemList[SelectedItemIndex].Count--;
        }
        if (gv.Instance.My.Gasoline >= gv.Instance.My.MaxGasoline) {
          close();
        } else {
          setData();
        }
      }, IconMessageBox.Selected.Ok,
      "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
    UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Material,
        SelectedItemData, SelectedItemData.Rarity, SelectedItemData.IconBackground);
    UniqueComponent<IconMessageBox>.Instance.setIconInfo(false, false, false, false);
    UniqueComponent<IconMessageBox>.Instance.setTopMessage(string.Format(
        Localization.Get("Message_GasolineRecoveryItemSelect_ResultMessage"),
        Localization.Get(SelectedItemData.Name), BeforeGasoline, gv.Instance.My.NowGasoline));
  }

  public void onUseCrystalFailed(int errorCode) {
    Logger.error("====onUseCrystalFailed====");
    switch (errorCode) {
      // ガソリン満タン
      case 228:
        // The dialog closes before the error box opens.
        close();
        UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gasoline_Already_Full"),
           MessageBox.Kind.Ok,
           null, MessageBox.Selected.No,
           "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
        break;
      default:
        // For other codes, Title returns to the title scene and Retry resends the request through
        // recoveryGasoline, which records BeforeGasoline again.
        MenuHelper.processCommonError(errorCode, (type) => {
          if (type == CommonErrorHelper.Type.Title) {
            MenuHelper.changeSceneTitle();
          } else if (type == CommonErrorHelper.Type.Retry) {
            recoveryGasoline();
          }
        });
        break;
    }
  }
  #endregion
  public void onClick_Back() {
    close();
  }
}
