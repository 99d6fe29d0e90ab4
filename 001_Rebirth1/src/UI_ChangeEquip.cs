/*
 * Shows the weapon and bike of one equipment preset, with the weapon's four materia slots, and
 * sends the player to the weapon, materia, bike, costume and item sub-menus. Entry waits out any
 * tutorial explanation step, may ask whether to skip the custom tutorial, and then loads the
 * stored preset. Loading a preset is a chain of server calls: getWeapon, then getMateriaList, then
 * getBike, and only the bike response fills both panels and fades the screen in. The chosen preset
 * index lives in SelectPresetNum. On leave it is sent to the server if it differs from the stored
 * one, and the leave finishes only when that request succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityEngine;
using UnityLibs;

public partial class UI_ChangeEquip : MenuContents, GetWeaponListener.IEventListener, GetBikeListener.IEventListener, IGetMateriaListListener, UpdateTutorialProgressListener.IEventListener, ChangeEquipPresetListener.IEventListener 
{
  [SerializeField]
  private GameObject weaponName;

  [SerializeField]
  private GameObject weaponLevel;

  [SerializeField]
  private GameObject weaponIconBg;

  [SerializeField]
  private GameObject weaponIcon;

  [SerializeField]
  private UISprite weaponRarity;

  [SerializeField]
  private GameObject weaponIconAntiEnemy;

  /// <summary>
  /// Materia icon per slot. controlMateriaDisplay indexes 0 to 3, so this array and the lock icon
  /// and background arrays below each need at least four elements, in slot order.
  /// </summary>
  [SerializeField]
  private GameObject[] weaponMateria;

  [SerializeField]
  private GameObject[] weaponMateriaLockIcon;

  [SerializeField]
  private GameObject[] weaponMateriaBackGround;

  /// <summary>
  /// Link markers between slots: element 0 follows the weapon's IsJoin1 flag and element 1 follows
  /// IsJoin3.
  /// </summary>
  [SerializeField]
  private GameObject[] materiaConnection;

  [SerializeField]
  private GameObject bikeName;

  [SerializeField]
  private GameObject bikeClass;

  [SerializeField]
  private GameObject bikeIconBg;

  [SerializeField]
  private UISprite bikeRarity;

  [SerializeField]
  private GameObject bikeIcon;

  [SerializeField]
  private GameObject bikeIconAntiEnemy;

  [SerializeField]
  private GameObject CostumeName;

  [SerializeField]
  private GameObject CostumeClass;

  [SerializeField]
  private UIButton weaponBoxButton;

  [SerializeField]
  private UIButton weaponStrengthenButton;

  [SerializeField]
  private UILabel weaponStrengthenLabel;

  [SerializeField]
  private UIButton materiaBoxButton;

  [SerializeField]
  private UIButton changeEquipMateriaButton;

  [SerializeField]
  private UIButton weaponMakoComposeButton;

  [SerializeField]
  private UIButton bikeBoxButton;

  [SerializeField]
  private UIButton bikeStrengthenButton;

  [SerializeField]
  private UILabel bikeStrengthenLabel;

  [SerializeField]
  private UIButton bikeMakoComposeButton;

  [SerializeField]
  private UIButton itemBoxButton;

  [SerializeField]
  private UIButton[] otherButtons;

  [SerializeField]
  private GameObject weaponBoxButtonEffect;

  [SerializeField]
  private GameObject materiaBoxButtonEffect;

  [SerializeField]
  private GameObject bikeBoxButtonEffect;

  /// <summary>
  /// The four preset arrays run in parallel. setPresetData walks presetButtons.Length and uses the
  /// same index in the sprite, effect and tween arrays, so none of them may be shorter than
  /// presetButtons.
  /// </summary>
  [SerializeField]
  private UIButton[] presetButtons;

  [SerializeField]
  private UISprite[] presetButtonsSprite;

  [SerializeField]
  private GameObject[] presetButtonsEffect;

  [SerializeField]
  private TweenColor[] presetButtonsTween;

  /// <summary>
  /// Set by onGetWeapon and read by every weapon click handler. It stays null until the first
  /// weapon response arrives.
  /// </summary>
  private Weapon myWeapon;

  private List<Materia> materiaList;

  /// <summary>
  /// Set by onGetBike. It is the last link of the preset load chain.
  /// </summary>
  private Bike myBike;

  /// <summary>
  /// The selected preset button gets this sprite. Every other preset button gets
  /// selectOffButtonSprite.
  /// </summary>
  [SerializeField]
  private string selectOnButtonSprite = "btn_common13";

  [SerializeField]
  private string selectOffButtonSprite = "btn_common3";

  /// <summary>
  /// Holds the completion handler from onLeave while the preset change request is in flight, so
  /// onChangeEquipPreset can finish the leave later.
  /// </summary>
  private MenuContents.CompleteEventHandler handler;

  /// <summary>
  /// Camera offset applied to the diorama in setDisplay. onLeave resets it.
  /// </summary>
  [SerializeField]
  private Vector3 cameraTargetOffset = new Vector3(0.0f, 0.09f, -0.13f);

  /// <summary>
  /// Chosen in setWeaponData from the weapon's level. onClick_EquipWeaponStrengthen reads it to
  /// pick the menu to open.
  /// </summary>
  private UI_ChangeEquip.WeaponState weaponState;

  private UI_ChangeEquip.BikeState bikeState;

  private const int MateriaSlotCount = 4;

  /// <summary>
  /// Zero-based preset index. Preset buttons 1 to 5 map to 0 to 4, and it is compared with
  /// My.SetPresetNum on leave to decide whether the server must be told.
  /// </summary>
  private int SelectPresetNum
  {
    get;
    set;
  }

  /// <summary>
  /// Applies the active label colour once to every fixed button, every entry of otherButtons and
  /// every preset button.
  /// </summary>
  private void Awake()
  {
    UI_ButtonLabelColor.setActive(this.weaponBoxButton, true, true);
    UI_ButtonLabelColor.setActive(this.weaponStrengthenButton, true, true);
    UI_ButtonLabelColor.setActive(this.materiaBoxButton, true, true);
    UI_ButtonLabelColor.setActive(this.changeEquipMateriaButton, true, true);
    UI_ButtonLabelColor.setActive(this.weaponMakoComposeButton, true, true);
    UI_ButtonLabelColor.setActive(this.bikeBoxButton, true, true);
    UI_ButtonLabelColor.setActive(this.bikeStrengthenButton, true, true);
    UI_ButtonLabelColor.setActive(this.bikeMakoComposeButton, true, true);
    UI_ButtonLabelColor.setActive(this.itemBoxButton, true, true);
    foreach (UIButton otherButton in this.otherButtons)
      UI_ButtonLabelColor.setActive(otherButton, true, true);
    foreach (UIButton presetButton in this.presetButtons)
      UI_ButtonLabelColor.setActive(presetButton, true, true);
  }

  /// <summary>
  /// If a tutorial explanation step is showing, setup is put off until that step ends. Otherwise it
  /// runs at once.
  /// </summary>
  public override void onEnter(MenuContents.CompleteEventHandler handler)
  {
    base.onEnter(handler);
    if (UniqueComponent<UI_Tutorial>.Instance.isExplanationStep())
    {
      this.StartCoroutine(this.waitExplanationStepFinish());
    }
    else
    {
      this.initialize();
    }

  }

  /// <summary>
  /// Polls once per frame: yield return 0 resumes on the next frame, and the loop exits as soon as
  /// the explanation step ends.
  /// </summary>
  private IEnumerator waitExplanationStepFinish()
  {
    while (UniqueComponent<UI_Tutorial>.Instance.isExplanationStep())
      yield return 0;
    this.initialize();
  }

  /// <summary>
  /// The skip prompt appears only while the custom tutorial is due and it has not been shown this
  /// session. confirmTutorialSkip sets that flag before opening the dialog, so the prompt is not
  /// shown again on a later entry.
  /// </summary>
  private void initialize()
  {
    if (UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomTutorial && !UniqueComponent<gv>.Instance.IsShowedCustomTutorialSkip)
      this.confirmTutorialSkip();
    else
      this.setDisplay();
  }

  /// <summary>
  /// Shows the character with this screen's camera offset and the costume name, marks the box
  /// button of the next pending custom tutorial, and loads the stored preset into the panels.
  /// </summary>
  private void setDisplay()
  {
    MenuHelper.visibleCharacter(true);
    MenuHelper.getCommonModel2().m_diorama.m_cameraTargetOffset = this.cameraTargetOffset;
    this.CostumeName.GetComponent<UILabel>().text = Localization.Get(UniqueComponent<gv>.Instance.My.Costume.Name);
    gv.User.TutorialData tutorial = UniqueComponent<gv>.Instance.My.Tutorial;
    bool isTutorial = UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
    bool weapon = isTutorial && (tutorial.IsShowCustomWeaponStrengthen || tutorial.IsShowCustomEquipMateria);
    bool bike = isTutorial && !weapon && tutorial.IsShowCustomBikeStrengthen;
    this.weaponBoxButtonEffect.SetActive(weapon);
    this.bikeBoxButtonEffect.SetActive(bike);
    this.materiaBoxButtonEffect.SetActive(isTutorial && !weapon && !bike && tutorial.IsShowCustomMateriaStrengthen);
    this.selectPresetButton(UniqueComponent<gv>.Instance.My.SetPresetNum, false);
  }

  /// <summary>
  /// Choosing Yes here keeps the tutorial: it shows the screen, advances one tutorial step and logs
  /// that the tutorial was not skipped. Choosing No opens a second confirmation. No is the default
  /// choice.
  /// </summary>
  private void confirmTutorialSkip()
  {
    UniqueComponent<gv>.Instance.IsShowedCustomTutorialSkip = true;
    UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Message_Menu_Custom_ConfirmTutorialSkip"), MessageBox.Kind.YesNo, selected =>
    {
      if (selected == MessageBox.Selected.Yes)
      {
        this.setDisplay();
        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
        RequestHelper.logging(GameEnum.TutorialLogValue.NotSkipCustomTutorial);
      }
      else
        this.reconfirmTutorialSkip();
    }, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_Title_ConfirmTutorialSkip_MessageBox_Yes", "Label_Title_ConfirmTutorialSkip_MessageBox_No", false);
  }

  /// <summary>
  /// Yes sends the tutorial progress update, and the screen is built in onUpdateTutorialProgress
  /// after the server answers. No goes back to the first prompt, so the two dialogs repeat until
  /// the player settles.
  /// </summary>
  private void reconfirmTutorialSkip()
  {
    UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Message_Title_ReconfirmTutorialSkip"), MessageBox.Kind.YesNo, selected =>
    {
      if (selected == MessageBox.Selected.Yes)
        this.tutorialRequest();
      else
        this.confirmTutorialSkip();
    }, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_Title_ReConfirmTutorialSkip_MessageBox_Yes", "Label_Title_ReConfirmTutorialSkip_MessageBox_No", false);
  }

  /// <summary>
  /// The character and camera are reset at once. If the preset changed, base.onLeave is put off
  /// until the server accepts the change, so the menu does not close before the new preset is
  /// saved.
  /// </summary>
  public override void onLeave(MenuContents.CompleteEventHandler handler)
  {
    MenuHelper.visibleCharacter(false);
    mbCommonModel2 commonModel2 = MenuHelper.getCommonModel2();
    commonModel2.m_diorama.resetCameraTargetOffset();
    if (UniqueComponent<gv>.Instance.My.SetPresetNum != this.SelectPresetNum)
    {
      this.handler = handler;
      this.requestChangeEpuipPreset();
    }
    else
      base.onLeave(handler);
  }

  private void tutorialRequest()
  {
    RequestHelper.updateTutorialProgressRequest(this, GameEnum.TutorialType.Custom);
  }

  /// <summary>
  /// Clears local tutorial progress and then builds the screen, which is the path taken after the
  /// player confirms the skip twice.
  /// </summary>
  public void onUpdateTutorialProgress(UpdateTutorialProgressResponse response)
  {
    Logger.info("===call onUpdateTutorialProgress===");
    UniqueComponent<UI_Tutorial>.Instance.clearProgress();
    this.setDisplay();
  }

  /// <summary>
  /// On Retry the progress request is sent again. Error types other than Title and Retry do nothing
  /// more.
  /// </summary>
  public void onUpdateTutorialProgressFailed(int errorCode)
  {
    Logger.info("===call onUpdateTutorialProgressFailed===");
    MenuHelper.processCommonError(errorCode, type =>
    {
      if (type == CommonErrorHelper.Type.Title)
        MenuHelper.changeSceneTitle();
      else if (type != CommonErrorHelper.Type.Retry)
        return;
      this.tutorialRequest();
    });
  }

  /// <summary>
  /// Collects the equipped materia ids in slot order and leaves out empty slots, so the list may
  /// hold zero to four ids. The answer comes back in onGetMateriaList, which goes on to the bike
  /// request.
  /// </summary>
  private void getMateriaList()
  {
    List<string> idList = new List<string>();
    if (this.myWeapon.EquippedMateriaId1 != string.Empty)
      idList.Add(this.myWeapon.EquippedMateriaId1);
    if (this.myWeapon.EquippedMateriaId2 != string.Empty)
      idList.Add(this.myWeapon.EquippedMateriaId2);
    if (this.myWeapon.EquippedMateriaId3 != string.Empty)
      idList.Add(this.myWeapon.EquippedMateriaId3);
    if (this.myWeapon.EquippedMateriaId4 != string.Empty)
      idList.Add(this.myWeapon.EquippedMateriaId4);
    RequestHelper.getMateriaList(this, idList);
  }

  private void setEquipData()
  {
    this.setWeaponData();
    this.setBikeData();
  }

  /// <summary>
  /// With false, hides the weapon icons, slots and link markers, clears the labels and disables the
  /// strengthen button while a preset loads. With true, everything is shown again before
  /// setWeaponData fills in real values. The anti-enemy icon is then set from the weapon's actual
  /// state.
  /// </summary>
  private void initWeaponData(bool enable)
  {
    this.weaponIcon.gameObject.SetActive(enable);
    this.weaponIconBg.SetActive(enable);
    this.weaponIconAntiEnemy.SetActive(enable);
    this.weaponName.GetComponent<UILabel>().text = string.Empty;
    this.weaponLevel.GetComponent<UILabel>().text = string.Empty;
    foreach (GameObject gameObject in this.materiaConnection)
      gameObject.SetActive(enable);
    foreach (GameObject gameObject in this.weaponMateria)
      gameObject.SetActive(enable);
    foreach (GameObject gameObject in this.weaponMateriaLockIcon)
      gameObject.SetActive(enable);
    foreach (GameObject gameObject in this.weaponMateriaBackGround)
      gameObject.SetActive(enable);
    this.weaponStrengthenButton.isEnabled = enable;
  }

  /// <summary>
  /// The level label gets Level and the cap LimitLevel + OverLimitLevel. For example, Level 30,
  /// LimitLevel 40 and OverLimitLevel 10 pass 30 and 50 to the format string.
  /// </summary>
  private void setWeaponData()
  {
    Logger.info(this.myWeapon.Id);
    this.initWeaponData(true);
    AssetBundleHelper.Instance.loadIcon(this.weaponIcon, this.myWeapon, null, null);
    NGUIUtils.setSprite(this.weaponIconBg, MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, this.myWeapon.Rarity));
    this.weaponIconAntiEnemy.SetActive(this.myWeapon.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
    this.weaponRarity.spriteName = MenuHelper.getRaritySpriteName(this.myWeapon.Rarity);
    this.weaponName.GetComponent<UILabel>().text = Localization.Get(this.myWeapon.Name);
    this.weaponLevel.GetComponent<UILabel>().text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_LevelValue"), this.myWeapon.Level, this.myWeapon.LimitLevel + this.myWeapon.OverLimitLevel);
    this.materiaConnection[0].gameObject.SetActive(this.myWeapon.IsJoin1);
    this.materiaConnection[1].gameObject.SetActive(this.myWeapon.IsJoin3);
    List<string> stringList = new List<string>();
    stringList.Add(this.myWeapon.MateriaAssetBundleName1);
    stringList.Add(this.myWeapon.MateriaAssetBundleName2);
    stringList.Add(this.myWeapon.MateriaAssetBundleName3);
    stringList.Add(this.myWeapon.MateriaAssetBundleName4);
    // Icons load only for unlocked slots that have a bundle name. With UnlockMateriaSlotNum 2,
    // only slots 0 and 1 can load, whatever names slots 2 and 3 carry.
    for (int index = 0; index < 4; ++index)
    {
      if (index < this.myWeapon.UnlockMateriaSlotNum && !(stringList[index] == string.Empty))
        AssetBundleHelper.Instance.loadIcon(this.weaponMateria[index], this.getCorrectMateria(stringList[index]), null, null);
    }
    this.controlMateriaDisplay();
    // The hard strengthen cap is checked first, so a weapon whose level equals both caps counts as
    // StrengthenLimit and its button is disabled. For example, Level 40 with LimitLevel 40,
    // OverLimitLevel 0 and StrengthenLimit 80 becomes OverLimit with the button enabled.
    if (this.myWeapon.Level == this.myWeapon.StrengthenLimit)
    {
      this.weaponState = UI_ChangeEquip.WeaponState.StrengthenLimit;
      this.weaponStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Equip_StrengthenLimitWeapon");
      MenuHelper.setEnableCanPressButton(this.weaponStrengthenButton, false);
    }
    else if (this.myWeapon.Level == this.myWeapon.LimitLevel + this.myWeapon.OverLimitLevel)
    {
      this.weaponState = UI_ChangeEquip.WeaponState.OverLimit;
      this.weaponStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Equip_OverLimitWeapon");
      MenuHelper.setEnableCanPressButton(this.weaponStrengthenButton, true);
    }
    else
    {
      // Normal strengthening is blocked while the custom tutorial is showing, so the tutorial's
      // steps keep control.
      this.weaponState = UI_ChangeEquip.WeaponState.Strengthen;
      this.weaponStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Equip_StrengthenWeapon");
      MenuHelper.setEnableCanPressButton(this.weaponStrengthenButton, !UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomTutorial);
    }
    // Puts the preset's weapon on the 3D character model.
    mbCommonModel2 commonModel2 = MenuHelper.getCommonModel2();
    commonModel2.setWeapon(this.myWeapon.WeaponId, true);
  }

  /// <summary>
  /// For each slot: the icon shows only if the slot is released and has a bundle name, the lock
  /// icon shows if it is not released and not closed, and the background shows unless it is closed.
  /// A closed slot shows nothing, and a released empty slot shows only its background.
  /// </summary>
  private void controlMateriaDisplay()
  {
    this.weaponMateria[0].SetActive(this.myWeapon.isReleaseMateria1() && !string.IsNullOrEmpty(this.myWeapon.MateriaAssetBundleName1));
    this.weaponMateriaLockIcon[0].SetActive(!this.myWeapon.isReleaseMateria1() && !this.myWeapon.isClosedMateria1());
    this.weaponMateriaBackGround[0].SetActive(!this.myWeapon.isClosedMateria1());
    this.weaponMateria[1].SetActive(this.myWeapon.isReleaseMateria2() && !string.IsNullOrEmpty(this.myWeapon.MateriaAssetBundleName2));
    this.weaponMateriaLockIcon[1].SetActive(!this.myWeapon.isReleaseMateria2() && !this.myWeapon.isClosedMateria2());
    this.weaponMateriaBackGround[1].SetActive(!this.myWeapon.isClosedMateria2());
    this.weaponMateria[2].SetActive(this.myWeapon.isReleaseMateria3() && !string.IsNullOrEmpty(this.myWeapon.MateriaAssetBundleName3));
    this.weaponMateriaLockIcon[2].SetActive(!this.myWeapon.isReleaseMateria3() && !this.myWeapon.isClosedMateria3());
    this.weaponMateriaBackGround[2].SetActive(!this.myWeapon.isClosedMateria3());
    this.weaponMateria[3].SetActive(this.myWeapon.isReleaseMateria4() && !string.IsNullOrEmpty(this.myWeapon.MateriaAssetBundleName4));
    this.weaponMateriaLockIcon[3].SetActive(!this.myWeapon.isReleaseMateria4() && !this.myWeapon.isClosedMateria4());
    this.weaponMateriaBackGround[3].SetActive(!this.myWeapon.isClosedMateria4());
  }

  /// <summary>
  /// Same role as initWeaponData for the bike panel. The bike has no materia slots to toggle.
  /// </summary>
  private void initBikeData(bool enable)
  {
    this.bikeIcon.gameObject.SetActive(enable);
    this.bikeIconBg.SetActive(enable);
    this.bikeIconAntiEnemy.SetActive(enable);
    this.bikeName.GetComponent<UILabel>().text = string.Empty;
    this.bikeClass.GetComponent<UILabel>().text = string.Empty;
    this.bikeStrengthenButton.isEnabled = enable;
  }

  /// <summary>
  /// Built like setWeaponData. The OverLimit case here compares Level with CurrentLimitLevel, while
  /// the label cap is still LimitLevel + OverLimitLevel, and the label reuses the weapon level
  /// format key.
  /// </summary>
  private void setBikeData()
  {
    Logger.info(this.myBike.Id);
    this.initBikeData(true);
    AssetBundleHelper.Instance.loadIcon(this.bikeIcon, this.myBike, null, null);
    NGUIUtils.setSprite(this.bikeIconBg, MenuHelper.getIconBgSpriteName(GameEnum.Item.Bike, this.myBike.Rarity));
    this.bikeIconAntiEnemy.SetActive(this.myBike.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
    this.bikeRarity.spriteName = MenuHelper.getRaritySpriteName(this.myBike.Rarity);
    this.bikeName.GetComponent<UILabel>().text = Localization.Get(this.myBike.Name);
    this.bikeClass.GetComponent<UILabel>().text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_Selected_LevelValue"), this.myBike.Level, this.myBike.LimitLevel + this.myBike.OverLimitLevel);
    if (this.myBike.Level == this.myBike.StrengthenLimit)
    {
      this.bikeState = UI_ChangeEquip.BikeState.StrengthenLimit;
      this.bikeStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Equip_StrengthenLimitBike");
      MenuHelper.setEnableCanPressButton(this.bikeStrengthenButton, false);
    }
    else if (this.myBike.Level == this.myBike.CurrentLimitLevel)
    {
      this.bikeState = UI_ChangeEquip.BikeState.OverLimit;
      this.bikeStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Equip_OverLimitBike");
      MenuHelper.setEnableCanPressButton(this.bikeStrengthenButton, true);
    }
    else
    {
      this.bikeState = UI_ChangeEquip.BikeState.Strengthen;
      this.bikeStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Equip_StrengthenBike");
      MenuHelper.setEnableCanPressButton(this.bikeStrengthenButton, !UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomTutorial);
    }
    // Puts the preset's bike on the 3D character model.
    mbCommonModel2 commonModel2 = MenuHelper.getCommonModel2();
    commonModel2.setBike(this.myBike.BikeId, true);
  }

  /// <summary>
  /// Builds a Materia holding only an asset bundle name, which is all the icon loader needs here.
  /// </summary>
  private Materia getCorrectMateria(string materiaName)
  {
    return new Materia() { AssetBundleName = materiaName };
  }

  /// <summary>
  /// Second step of the load chain. The weapon is stored before the materia request because
  /// getMateriaList reads its equipped ids.
  /// </summary>
  public void onGetWeapon(Weapon weapon)
  {
    Logger.info("===call onGetWeaponList===");
    this.myWeapon = weapon;
    this.getMateriaList();
  }

  /// <summary>
  /// Weapon fetch errors go to the common error handler with the fixed code 218. Only the Title
  /// result acts, by returning to the title scene.
  /// </summary>
  public void onGetWeaponFailed()
  {
    Logger.error("===call onGetWeaponFailed===");
    MenuHelper.processCommonError(218, type =>
    {
      if (type == CommonErrorHelper.Type.Title)
        MenuHelper.changeSceneTitle();
    });
  }

  /// <summary>
  /// Uses the preset's bike if SelectPresetNum is inside PresetList. Otherwise it falls back to the
  /// player's currently equipped bike id.
  /// </summary>
  public void onGetMateriaList(List<Materia> list)
  {
    this.materiaList = list;
    string bikeId = UniqueComponent<gv>.Instance.My.EquipBikeId;
    if (this.SelectPresetNum < UniqueComponent<gv>.Instance.My.PresetList.Count)
      bikeId = UniqueComponent<gv>.Instance.My.PresetList[this.SelectPresetNum].EquipBikeId;
    RequestHelper.getBike(this, bikeId);
  }

  /// <summary>
  /// Last step of the load chain. Both panels are filled only now, after weapon, materia and bike
  /// have all arrived, and then the screen fades in.
  /// </summary>
  public void onGetBike(Bike bike)
  {
    this.myBike = bike;
    this.setEquipData();
    this.startFadeIn();
  }

  /// <summary>
  /// Handled the same way as a weapon fetch failure, with the fixed code 218.
  /// </summary>
  public void onGetBikeFailed()
  {
    Logger.error("===call onGetBikeFailed===");
    MenuHelper.processCommonError(218, type =>
    {
      if (type == CommonErrorHelper.Type.Title)
        MenuHelper.changeSceneTitle();
    });
  }

  /// <summary>
  /// The weapon, materia and bike box handlers advance the tutorial by one step before changing
  /// menu. The costume and item handlers do not.
  /// </summary>
  public void onClick_WeaponBox()
  {
    Logger.info("Click => Custom_TopWeapon");
    UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopWeapon", true);
  }

  public void onClick_MateriaBox()
  {
    Logger.info("Click => Custom_TopMateria");
    UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopMateria", true);
  }

  public void onClick_BikeBox()
  {
    Logger.info("Click => Custom_TopBike");
    UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopBike", true);
  }

  public void onClick_Costume()
  {
    Logger.info("Click => Custom_TopCostume");
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopCostume", true);
  }

  public void onClick_ItemBox()
  {
    Logger.info("Click => Custom_TopMaterial");
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopMaterial", true);
  }

  /// <summary>
  /// The level check repeats the StrengthenLimit test and shows a max-level message. The target
  /// menu reads the weapon from the shared CustomSelectedWeapon, and IsChangeEquip is set for that
  /// menu. Because StrengthenLimit is handled first, only Strengthen and OverLimit reach the branch
  /// below.
  /// </summary>
  public void onClick_EquipWeaponStrengthen()
  {
    Logger.info("Click => onClick_EquipWeaponStrengthen");
    if (this.myWeapon.Level == this.myWeapon.StrengthenLimit)
    {
      UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Message_Menu_Custom_ChangeEquip_MaxLevel"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
    }
    else
    {
      UniqueComponent<gv>.Instance.CustomSelectedWeapon = this.myWeapon;
      UniqueComponent<gv>.Instance.IsChangeEquip = true;
      UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
      if (this.weaponState == UI_ChangeEquip.WeaponState.Strengthen)
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Strengthen", true);
      else if (this.weaponState == UI_ChangeEquip.WeaponState.OverLimit)
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_OverLimit", true);
    }
  }

  /// <summary>
  /// The materia change menu reads the weapon from CustomSelectedWeapon, so it is set before
  /// changing menu.
  /// </summary>
  public void onClick_ChangeEquipWeaponMateria()
  {
    Logger.info("Click => Custom_ChangeEquip_WeaponMateria");
    UniqueComponent<gv>.Instance.CustomSelectedWeapon = this.myWeapon;
    UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_ChangeMateria", true);
  }

  public void onClick_WeaponMakoCompose()
  {
    Logger.info("Click => Custom_Weapon_MakoCompose");
    UniqueComponent<gv>.Instance.CustomSelectedWeapon = this.myWeapon;
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_MakoCompose", true);
  }

  public void onClick_WeaponInfo()
  {
    Logger.info("Click => Custom_ChangeEquip_WeaponInfo");
    UniqueComponent<gv>.Instance.CustomSelectedWeapon = this.myWeapon;
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Selected", true);
  }

  /// <summary>
  /// Mirrors onClick_EquipWeaponStrengthen, passing the bike through CustomSelectedBike and
  /// choosing the menu from bikeState.
  /// </summary>
  public void onClick_EquipBikeStrengthen()
  {
    Logger.info("Click => onClick_EquipBikeStrengthen");
    if (this.myBike.Level == this.myBike.StrengthenLimit)
    {
      UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Message_Menu_Custom_ChangeEquip_MaxLevel"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
    }
    else
    {
      UniqueComponent<gv>.Instance.CustomSelectedBike = this.myBike;
      UniqueComponent<gv>.Instance.IsChangeEquip = true;
      UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
      if (this.bikeState == UI_ChangeEquip.BikeState.Strengthen)
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_Strengthen", true);
      else if (this.bikeState == UI_ChangeEquip.BikeState.OverLimit)
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_OverLimit", true);
    }
  }

  public void onClick_BikeMakoCompose()
  {
    Logger.info("Click => Custom_Bike_MakoCompose");
    UniqueComponent<gv>.Instance.CustomSelectedBike = this.myBike;
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_MakoCompose", true);
  }

  /// <summary>
  /// Advances the tutorial step, then returns to the previous menu. onLeave then decides whether
  /// the preset must be saved first.
  /// </summary>
  public void onClick_Back()
  {
    Logger.info("Click => Back Button");
    UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
    UniqueComponent<MenuController>.Instance.back();
  }

  public void onClick_BikeInfo()
  {
    Logger.info("Click => Custom_ChangeEquip_BikeInfo");
    UniqueComponent<gv>.Instance.CustomSelectedBike = this.myBike;
    UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_Selected", true);
  }

  public void onClick_Preset1()
  {
    Logger.info("Click => Preset1");
    this.selectPresetButton(0, true);
  }

  public void onClick_Preset2()
  {
    Logger.info("Click => Preset2");
    this.selectPresetButton(1, true);
  }

  public void onClick_Preset3()
  {
    Logger.info("Click => Preset3");
    this.selectPresetButton(2, true);
  }

  public void onClick_Preset4()
  {
    Logger.info("Click => Preset4");
    this.selectPresetButton(3, true);
  }

  public void onClick_Preset5()
  {
    Logger.info("Click => Preset5");
    this.selectPresetButton(4, true);
  }

  /// <summary>
  /// The confirmation shows one-based numbers: with preset 0 selected, clicking Preset3 formats 1
  /// and 3. Cancel leaves SelectPresetNum and the panels unchanged.
  /// </summary>
  private void selectPresetButton(int index, bool isConfirm = true)
  {
    if (isConfirm)
      UniqueComponent<MessageBox>.Instance.open(string.Empty, string.Format(Localization.Get("Message_Menu_Custom_ChangeEquip_PresetSelect"), this.SelectPresetNum + 1, index + 1), MessageBox.Kind.YesNo, selected =>
      {
        Logger.info(string.Empty);
        if (selected == MessageBox.Selected.Yes)
        {
          this.SelectPresetNum = index;
          this.setPresetData();
        }
      }, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_Common_Yes", "Label_Menu_Cancel", false);
    else
    {
      this.SelectPresetNum = index;
      this.setPresetData();
    }
  }

  /// <summary>
  /// The selected button gets the on sprite, a playing colour tween and its effect. Every other
  /// button gets its tween rewound and disabled and its effect hidden. ResetDefaultColor runs on
  /// each button so the new normal sprite's colours apply.
  /// </summary>
  private void setPresetData()
  {
    for (int index = 0; index < this.presetButtons.Length; ++index)
    {
      this.presetButtonsSprite[index].spriteName = index == this.SelectPresetNum ? this.selectOnButtonSprite : this.selectOffButtonSprite;
      this.presetButtons[index].normalSprite = this.presetButtonsSprite[index].spriteName;
      if (index == this.SelectPresetNum)
      {
        this.presetButtons[index].ResetDefaultColor();
        this.presetButtonsTween[index].Play();
        this.presetButtonsEffect[index].SetActive(true);
      }
      else
      {
        this.presetButtonsTween[index].ResetToBeginning();
        this.presetButtonsTween[index].enabled = false;
        this.presetButtonsEffect[index].SetActive(false);
        this.presetButtons[index].ResetDefaultColor();
      }
    }
    // Panels are cleared first so the previous preset's equipment is not shown while the requests
    // run.
    this.initWeaponData(false);
    this.initBikeData(false);
    string weaponId = UniqueComponent<gv>.Instance.My.EquipWeaponId;
    // Only a preset index inside PresetList starts the weapon, materia and bike chain. Otherwise
    // the screen fades in with empty panels and no request.
    if (this.SelectPresetNum < UniqueComponent<gv>.Instance.My.PresetList.Count)
    {
      weaponId = UniqueComponent<gv>.Instance.My.PresetList[this.SelectPresetNum].EquipWeaponId;
      RequestHelper.getWeapon(this, weaponId);
    }
    else
      this.startFadeIn();
  }

  /// <summary>
  /// Sends the selected preset index to the server. The reply goes to onChangeEquipPreset or
  /// onChangeEquipPresetFailed.
  /// </summary>
  private void requestChangeEpuipPreset()
  {
    RequestHelper.changeEquipPreset(this, this.SelectPresetNum);
  }

  /// <summary>
  /// Completes the leave that onLeave put off, using the stored handler.
  /// </summary>
  public void onChangeEquipPreset(ChangeEquipPresetResponse response)
  {
    base.onLeave(this.handler);
  }

  /// <summary>
  /// Codes 48, 45 and 259 show the weapon-missing, bike-missing and preset-update-failed messages,
  /// and no further action is taken. Any other code goes to the common handler, where Retry sends
  /// the preset request again.
  /// </summary>
  public void onChangeEquipPresetFailed(int errorCode)
  {
    Logger.error("===call onChangeEquipPresetFailed===");
    switch (errorCode)
    {
      case 48:
        UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
        break;
      case 45:
        UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Bike_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
        break;
      case 259:
        UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Prest_Update_Failed"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
        break;
      default:
        MenuHelper.processCommonError(errorCode, type =>
        {
          if (type == CommonErrorHelper.Type.Title)
            MenuHelper.changeSceneTitle();
          else if (type != CommonErrorHelper.Type.Retry)
            return;
          this.requestChangeEpuipPreset();
        });
        break;
    }
  }

  /// <summary>
  /// Picked in setBikeData by comparing the bike's level with its caps. StrengthenLimit blocks the
  /// strengthen menus.
  /// </summary>
  private enum BikeState
  {
    Strengthen,
    OverLimit,
    StrengthenLimit,
  }

  /// <summary>
  /// Same meaning as BikeState, for the weapon. It is set in setWeaponData.
  /// </summary>
  private enum WeaponState
  {
    Strengthen,
    OverLimit,
    StrengthenLimit,
  }
}
