/*
 * A row in the multi-sell material list. create builds either a real row with icon, name, price
 * and counts, or a placeholder carrying the same data. A placeholder waits one frame, then turns
 * into a real row once it scrolls into a vertical band near the origin. The plus and minus buttons
 * change the sell count within 0 and the owned count, and send Target the price change by message.
 */
using UnityEngine;
using Rebirth1.Model;

public class UI_MultiSellMaterialItem : ListItemBase, MaterialGrid.IMaterial {

	/// <summary>
	/// World-space y band inside which a placeholder replaces itself with a real row.
	/// </summary>
	private const float ENABLE_TOP = 1.125f;
	private const float ENABLE_BOTTOM = -1.125f;

	[SerializeField]
	private UISprite iconBg;
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private GameObject isNew;
	[SerializeField]
	private UISprite rarity;

	[SerializeField]
	private UILabel name;
	[SerializeField]
	private UILabel sellPrice;
	[SerializeField]
	private UILabel sellCount;
	[SerializeField]
	private UILabel haveCount;

    private GameObject Target;
	
	private GameObject Parent {
		get;
		set;
	}

    public Item MaterialData {
        get;
        private set;
    }

	public new int Index {
		get;
		private set;
	}
	
	public bool IsCreated {
		get;
		set;
	}

	private bool UpdateDelay {
		get;
		set;
	}

    public int SetSellCount {
        get;
        private set;
    }

    private int BeforeSetSellCount {
        get;
        set;
    }

    public static UI_MultiSellMaterialItem create(GameObject parent, GameObject target, Item item, int index, bool isDummy = true){

		// The object name is the index padded to three digits plus the item id, e.g. index 7 and
		// id 42 give "007_42".
		string name = string.Format ("{0:D3}", index) + "_" + item.Id.ToString ();
		
		GameObject it;
		UI_MultiSellMaterialItem itemScript;
		if (!isDummy) {	// ダミー指定でない場合は本体を作る
			it = PrefabFactory.create ("Prefabs/UI/UI_MultiSellMaterialItem", name, parent, true);
			itemScript = it.GetComponent<UI_MultiSellMaterialItem> ();
            itemScript.Target = target;
            itemScript.MaterialData = item;
            itemScript.setData (item);
            itemScript.IsCreated = true;
		} else {
			it = PrefabFactory.create ("Prefabs/UI/UI_DummyItem", name, parent, true);
			it.GetComponent<UI_DummyItem>().setSpriteSize(parent);
			// The placeholder prefab gets this script added, so it keeps the data needed to build
			// the real row later.
			itemScript = it.AddComponent<UI_MultiSellMaterialItem>();
            itemScript.Target = target;
            itemScript.MaterialData = item;
			itemScript.IsCreated = false;
		}
		
		/// データ挿入（必要な分）
		itemScript.Parent = parent;
		itemScript.Index = index;
		
		itemScript.UpdateDelay = false;
		
		return itemScript;
	}
	
	void Update () {
		// 初期生成時に画面外のアイテムを戻す
		if (!this.IsCreated) {

			// A placeholder skips its first Update and is checked from the second frame on.
			if (this.UpdateDelay) {	// 初期化待ちアイテムの発火が出来ないので、待たせる
				

                if (this.gameObject.transform.position.y < ENABLE_TOP) {
					if (this.gameObject.transform.position.y > ENABLE_BOTTOM) {
						
						// The real row takes the placeholder's local position, then Target is told
						// of it and the placeholder is destroyed.
						UI_MultiSellMaterialItem _item = create (this.Parent, this.Target, this.MaterialData, this.Index, false);						
						_item.transform.localPosition = this.gameObject.transform.localPosition;
                        if (this.Target != null) {                          
							this.Target.SendMessage ("onCreate_Item", _item);
						}

						DelayedDestroy.destroy (this.gameObject);
					}
				}
			} else {
				this.UpdateDelay = true;
			}
		}
	}

	private void setData(Item item) {
		
		this.iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, item.Rarity, item.IconBackground);
		AssetBundleHelper.Instance.loadIcon (this.icon, item);
		this.isNew.SetActive (item.IsNew);
		this.rarity.spriteName = MenuHelper.getRaritySpriteName (item.Rarity);
		this.name.text = Localization.Get (item.Name);
		this.sellPrice.text = MenuHelper.getGilString(item.Price);
		this.haveCount.text = item.Count.ToString ();

        // 売却数の初期化
        this.SetSellCount = 0;
        this.updateDisplay();
	}

    private void updateDisplay() {

        // ラベル更新
        this.sellCount.text = SetSellCount.ToString();

        // 売却額と売却数更新
        Target.SendMessage("onClick_ItemPlusMinus", MaterialData.Price * (SetSellCount - BeforeSetSellCount));
    }

	public void onClick_TenMinus() {
		Logger.info ("Click => Custom_Material_TenMinus");

        BeforeSetSellCount = SetSellCount;
        // The count never drops below 0 or rises above the owned count.
        SetSellCount = Mathf.Max(SetSellCount - 10, 0);

        updateDisplay();
    }

	public void onClick_OneMinus() {
		Logger.info ("Click => Custom_Material_OneMinus");

        BeforeSetSellCount = SetSellCount;
        SetSellCount = Mathf.Max(SetSellCount - 1, 0);
      
        updateDisplay();
    }

	public void onClick_OnePlus() {
		Logger.info ("Click => Custom_Material_OnePlus");

        BeforeSetSellCount = SetSellCount;
        SetSellCount = Mathf.Min(SetSellCount + 1,(int)MaterialData.Count);
        
        updateDisplay();
    }

	public void onClick_TenPlus() {
		Logger.info ("Click => Custom_Material_TenPlus");

        BeforeSetSellCount = SetSellCount;
        SetSellCount =  Mathf.Min(SetSellCount + 10,(int)MaterialData.Count);
      
        updateDisplay();
    }
}
