/*
 * Builds the entries of a materia list on a strengthening screen. Each entry can start as a cheap
 * placeholder and is later swapped for the full prefab. create with isDummy true adds this
 * component to a dummy prefab. From its second frame, that placeholder's Update checks whether its
 * world y lies inside the band (-1.125, 1.125). If it does, the placeholder creates the real item
 * in the same local slot, hands it to Target through "onCreate_Item", and destroys itself. Real
 * items fill their widgets in setMateriaData. Clicks ask Target to add or remove the item, and
 * setSelectNumber stores the result that decides the next click.
 */
using UnityEngine;
using Rebirth1.Model;
using UnityLibs;

public class UI_StrengthenMateriaItem : ListItemBase, MateriaGrid.IMateria
{
  [SerializeField]
  private UISprite iconBg;
  [SerializeField]
  private GameObject icon;
  [SerializeField]
  private GameObject isEquip;
  [SerializeField]
  private GameObject isProtect;
  [SerializeField]
  private GameObject isNew;
  [SerializeField]
  private UISprite rarity;
  [SerializeField]
  private UILabel name;
  [SerializeField]
  private UILabel level;
  [SerializeField]
  private UILabel cost;
  [SerializeField]
  private  GameObject baseFilter;
  [SerializeField]
  private  GameObject selectFilter;
  [SerializeField]
  private  GameObject protectFilter;
  [SerializeField]
  private UISprite baseIcon;
  [SerializeField]
  private UISprite selectIcon;
  [SerializeField]
  private  string[] selectIconName;
  [SerializeField]
  private  AudioClip audioClipMateriaSelect;
  [SerializeField]
  private  AudioClip audioClipMateriaRelease;

  private GameObject Target { get; set; }

  private GameObject Parent { get; set; }

  public Materia MateriaData { get; set; }

  public int Index { get; private set; }

  public bool IsCreated { get; set; }

  private bool UpdateDelay { get; set; }

  private bool IsBase { get; set; }

  private bool IsProtect { get; set; }

  private int SelectNumber { get; set; }

  private const float ENABLE_TOP = 1.125f;

  private const float ENABLE_BOTTOM = -1.125f;

  public static UI_StrengthenMateriaItem create(GameObject parent, GameObject target, Materia materia, int index, bool isDummy = true)
  {
    GameObject gameObject;
    UI_StrengthenMateriaItem component;
    if (!isDummy)
    {
      // The name is the index padded to three digits plus the materia id. For example, index 7 and
      // id 42 give "007_42".
      gameObject = PrefabFactory.create("Prefabs/UI/UI_StrengthenMateriaItem", string.Format("{0:D3}", index) + "_" + materia.Id.ToString(), parent, true);
      component = gameObject.GetComponent<UI_StrengthenMateriaItem>();
      component.setMateriaData(materia);
      component.IsCreated = true;
    }
    else
    {
      gameObject = PrefabFactory.create("Prefabs/UI/UI_DummyItem", string.Format("{0:D3}", index) + "_" + materia.Id.ToString(), parent, true);
      gameObject.GetComponent<UI_DummyItem>().setSpriteSize(parent);
      // The placeholder has no materia widgets, so setMateriaData is not called on it. It only
      // carries the data needed to build the real item later.
      component = gameObject.AddComponent<UI_StrengthenMateriaItem>();
      component.IsCreated = false;
    }
    component.Target = target;
    component.MateriaData = materia;
    component.Parent = parent;
    component.Index = index;
    // With the flag false, the first Update only sets it, so the position test starts on the
    // following frame.
    component.UpdateDelay = false;
    return component;
  }

  private void Update()
  {
    // Real items have nothing to replace, so only placeholders run this logic.
    if (this.IsCreated)
      return;
    if (this.UpdateDelay)
    {
      // A placeholder stays while y >= 1.125 or y <= -1.125. For example, y = 0.5 is replaced,
      // while y = 2 or y = -1.2 waits.
      if ((double) this.gameObject.transform.position.y >= 1.125)
        return;
      if ((double) this.gameObject.transform.position.y > -1.125)
      {
        UI_StrengthenMateriaItem o = UI_StrengthenMateriaItem.create(this.Parent, this.Target, this.MateriaData, this.Index, false);
        // Copying the local position puts the real item exactly where the grid placed the
        // placeholder.
        o.transform.localPosition = this.gameObject.transform.localPosition;
        if (this.Target != null)
          this.Target.SendMessage("onCreate_Item", o);
        DelayedDestroy.destroy(this.gameObject, 0.0f);
      }
    }
    else
      this.UpdateDelay = true;
  }

  private void setMateriaData(Materia materia)
  {
    // The base is the materia currently chosen in gv for strengthening. It cannot be selected as
    // material and gets the base overlay.
    this.IsBase = UniqueComponent<gv>.Instance.CustomSelectedMateria.Id == materia.Id;
    this.IsProtect = materia.Protected;
    Logger.info("Material Asset: " + materia.AssetBundleName);
    this.iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, materia.Rarity);
    AssetBundleHelper.Instance.loadIcon(this.icon, materia, null, null);
    this.isEquip.SetActive(materia.IsEquipped);
    if (UniqueComponent<gv>.Instance.CurrentEquipWeapon != null)
      MenuHelper.setPresetEquip(this.isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria(materia.Id));
    this.isProtect.SetActive(materia.Protected);
    this.isNew.SetActive(materia.IsNew);
    this.rarity.spriteName = MenuHelper.getRaritySpriteName(materia.Rarity);
    this.name.text = Localization.Get(materia.Name);
    this.level.text = string.Format(Localization.Get("Label_UI_StrengthenMateriaItem_Level"), materia.Level, materia.MaxLevel);
    this.cost.text = MenuHelper.getGilString(materia.StrengthenCost);
    // These base visuals are only switched on here, never off, so a non-base item keeps whatever
    // state the prefab starts with.
    if (this.IsBase)
    {
      this.baseFilter.SetActive(true);
      this.baseIcon.gameObject.SetActive(true);
    }
    // The protect overlay is hidden on the base item even when that materia is protected.
    this.protectFilter.SetActive(!this.IsBase && materia.Protected);
  }

  public void onClick_StrengthenMateriaItem()
  {
    Logger.info("Click => Custom_StrengthenMateria_ItemClick");
    // Base and protected materia ignore clicks entirely, so they can never enter the selection.
    if (this.IsBase || this.IsProtect)
      return;
    // A SelectNumber of zero means unselected, so the click requests adding the item; any positive
    // number makes the click request removal.
    if (this.SelectNumber <= 0)
    {
      Rebirth1.Sys.cSe.PlayOneShot(this.audioClipMateriaSelect);
      this.Target.SendMessage("addSelectMateriaItem", this);
    }
    else
    {
      Rebirth1.Sys.cSe.PlayOneShot(this.audioClipMateriaRelease);
      this.Target.SendMessage("removeSelectMateriaItem", this);
    }
  }

  /// <summary>
  /// A positive number n shows selectIconName[n - 1], so 1 shows the first sprite name. n must not
  /// exceed the array length. Zero or less hides both selection visuals.
  /// </summary>
  public void setSelectNumber(int number)
  {
    this.SelectNumber = number;
    if (number <= 0)
    {
      this.selectFilter.SetActive(false);
      this.selectIcon.gameObject.SetActive(false);
    }
    else
    {
      this.selectFilter.SetActive(true);
      this.selectIcon.gameObject.SetActive(true);
      this.selectIcon.spriteName = this.selectIconName[number - 1];
    }
  }
}
