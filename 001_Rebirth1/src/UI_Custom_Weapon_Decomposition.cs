/*
 * The screen for confirming that a chosen weapon should be decomposed. onEnter builds the status
 * view and the decompose material icons. The execute button is enabled only when the weapon is
 * neither equipped nor protected. It then sends preComposition, and its reply sets the
 * great-success label and the fever gauge and fades the panel in. Update fills the material icons
 * one item request at a time, using GetMaterialIndex as a cursor and IsMaterialDataGetting as a
 * lock released by the reply handlers. Execute confirms, with an extra line for a preset weapon,
 * then sends DecomposeWeapon. A success stores the returned items and switches to the result
 * screen, and failures show a dialog or go to common error handling.
 */
using Rebirth1.Network;
using Rebirth1.Sys;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Model = Rebirth1.Model;


/// <summary>
/// 分解武器選択画面のパネルコンポーネント
/// </summary>
public class UI_Custom_Weapon_Decomposition : MenuContents, GetItemListener.IEventListener
                                                          , PreCompositionListener.IEventListener
                                                          , DecomposeWeaponListener.IEventListener
{
    /// <summary>
    /// 選択されている武器ステータスを表示する親オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject weaponStatusParent;

    /// <summary>
    /// 選択した武器ステータスコンポーネント
    /// </summary>
    private UI_WeaponStatus weaponStatus;

    /// <summary>
    /// フィーバー時の成功確率ラベル
    /// </summary>
    [SerializeField]
    private UILabel successValue;

    /// <summary>
    /// スクロールビュー
    /// </summary>
    [SerializeField]
    private GameObject scrollView;

    /// <summary>
    /// 武器素材オブジェクトのリスト
    /// </summary>
    [SerializeField]
    private GameObject materialParent;

    /// <summary>
    /// フィーバーオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject feverParent;

    /// <summary>
    /// フィーバー表示位置
    /// </summary>
    [SerializeField]
    private Vector3 feverPosition;
            
    /// <summary>
    /// 選択中の武器データ
    /// </summary>
    private Model.Weapon DecomposeWeapon { get; set; }

    /// <summary>
    /// 素材のオブジェクト格納リスト
    /// </summary>
    private List<GameObject> MaterialObjectList { get; set; }

    /// <summary>
    /// アイテムデータ取得中のインデックス
    /// </summary>
    private int GetMaterialIndex { get; set; }

    /// <summary>
    /// 素材データを1個のみ取得するためのフラグ
    /// </summary>
    private bool IsMaterialDataGetting { get; set; }

    /// <summary>
    /// 分解ボタン
    /// </summary>
    [SerializeField]
    private UIButton buttonDecomposition;

    /// <summary>
    /// 分解ボタン
    /// </summary>
    [SerializeField]
    private GameObject buttonState;

    /// <summary>
    /// 分解ボタン
    /// </summary>
    [SerializeField]
    private UILabel buttonStateLabel;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // Awake runs once when the object is created, before any onEnter. onEnter then sets
        // isEnabled on this button every time.
        UI_ButtonLabelColor.setActive(this.buttonDecomposition, true, true);
    }

    /// <summary>
    /// 初期化処理を行います。
    /// </summary>
    /// <param name="handler">コールバックデリゲート</param>
    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        // The weapon is read once per entry. The status view, icons, button state, requests and
        // dialog all use it.
        this.DecomposeWeapon = gv.Instance.CustomSelectedWeapon;

        // 共通オブジェクトの設定
        CommonInformation.Instance.setClickBackHandler(onClick_Back);

        // The previous status view is removed so that entering again does not stack a second one.
        base.destroyAllChilds(this.weaponStatusParent);

        // 武器キャラクタ生成
        var weaponStatusObj = UI_WeaponStatus.create(this.gameObject, this.weaponStatusParent, this.DecomposeWeapon, null, false, false, false, UI_WeaponStatus.DefaultTab.BaseStatus);
        this.weaponStatus = weaponStatusObj.GetComponent<UI_WeaponStatus>();
        weaponStatusObj.transform.localPosition = Vector3.zero;

        base.destroyAllChilds(this.materialParent);
        // The cursor and lock are reset with the new list, so Update starts fetching at the first
        // icon.
        MaterialObjectList = new List<GameObject>();
        this.GetMaterialIndex = 0;
        this.IsMaterialDataGetting = false;
        foreach (var decomposeMaterial in this.DecomposeWeapon.DecomposeMaterials)
        {
            // Entries with an empty ItemId get no icon, so the icon list can be shorter than
            // DecomposeMaterials.
            if(!string.IsNullOrEmpty(decomposeMaterial.ItemId)) {
                //分解テーブルから分解素材を生成
                var materialObj = UI_DecomposeMaterialItem.create(this.materialParent, this.gameObject, decomposeMaterial);
                this.MaterialObjectList.Add(materialObj);
            }
        }
        // The scroll is reset after every icon has been added, so the list starts at the top.
        NGUIUtils.resetScroll(this.scrollView, this.materialParent);

        // An equipped weapon gives false, and so does a protected one. Only a weapon that is
        // neither gives true.
        bool isDecompose = !(this.DecomposeWeapon.Id == gv.Instance.My.EquipWeaponId) && !this.DecomposeWeapon.Protected;
        this.buttonDecomposition.isEnabled = isDecompose;
        // The state overlay shows only when the button is disabled.
        this.buttonState.SetActive(!isDecompose);
        // Equipped is checked first, so a weapon that is both equipped and protected shows the
        // equipment label. When neither holds, the label is left as it was, but the overlay is
        // hidden.
        if (this.DecomposeWeapon.Id == gv.Instance.My.EquipWeaponId)
        {
            this.buttonStateLabel.text = Localization.Get("Label_Menu_Custom_State_Equipment");
        }
        else if (this.DecomposeWeapon.Protected)
        {
            this.buttonStateLabel.text = Localization.Get("Label_Menu_Custom_State_Protected");
        }

        // 武器分解の事前処理API呼び出し（フェードインは受信時に開始）
        this.preComposition();
    }

    /// <summary>
    /// 武器分解の事前処理API呼び出し
    /// </summary>
    private void preComposition()
    {
        // The reply comes to onPreComposition or onPreCompositionFailed, and the fade-in waits for
        // a successful reply.
        RequestHelper.preComposition(this, this.DecomposeWeapon.Id, GameEnum.CustomCategory.Weapon, GameEnum.CustomExecuteType.Decomposition);
    }

    /// <summary>
    /// The loop runs while some icons still have no item data. For example, with 3 icons it stops
    /// once the cursor reaches 3.
    /// </summary>
    void Update()
    {
        // 素材の生成がすべて完了
        if (MaterialObjectList != null && this.MaterialObjectList.Count > this.GetMaterialIndex)
        {
            // 素材データを1個のみ取得する
            if (!this.IsMaterialDataGetting)
            {
                // The lock is set before the request is sent, so only one item request is in
                // flight until a reply handler clears it.
                this.IsMaterialDataGetting = true;
                RequestHelper.getItem(this, this.MaterialObjectList[this.GetMaterialIndex].GetComponent<UI_DecomposeMaterialItem>().MaterialId);
            }
        }
    }
    
    /// <summary>
    /// 素材アイテム取得時の処理
    /// </summary>
    /// <param name="response">アイテム情報を格納したクラス</param>
    public void onGetItem(Model.Item response)
    {
        Logger.info("===onGetitem===");
        // A reply whose icon no longer exists is ignored.
        if (this.MaterialObjectList == null || this.GetMaterialIndex >= this.MaterialObjectList.Count
            || this.MaterialObjectList[this.GetMaterialIndex] == null)
        {
            return;
        }
        // The reply goes into the icon at the cursor. The cursor then advances and the lock is
        // released for the next request.
        this.MaterialObjectList[this.GetMaterialIndex].GetComponent<UI_DecomposeMaterialItem>().setItemData(response);
        this.GetMaterialIndex++;
        this.IsMaterialDataGetting = false;
    }

    /// <summary>
    /// 素材アイテム取得に失敗した場合の処理
    /// </summary>
    public void onGetItemFailed()
    {
        Logger.info("===onGetItemFailed===");
        // A failed request leaves that icon without data but still advances, so the icons after it
        // are still fetched.
        this.GetMaterialIndex++;
        this.IsMaterialDataGetting = false;
    }

    /// <summary>
    /// 後処理を行います。
    /// </summary>
    /// <param name="handler">コールバックデリゲート</param>
    public override void onLeave(CompleteEventHandler handler)
    {
        base.onLeave(handler);
        // Only the icon objects are removed here. onEnter rebuilds them and the list on the next
        // entry.
        base.destroyAllChilds(this.materialParent);
    }

    /// <summary>
    /// 武器分解の事前処理受信時の処理
    /// </summary>
    /// <param name="response">武器分解の事前処理API返却情報を格納したクラス</param>
    public void onPreComposition(PreCompositionResponse response)
    {
        Logger.info("===call onPreCompositionSuccess===");
        Logger.info(response.GreatSuccessProb.ToString());
        // The localized format is filled with GreatSuccessProb. onChargeFeverGauge may later
        // replace this with a plain "N%".
        this.successValue.text = string.Format(Localization.Get("Label_Common_GreatSuccessProb"), response.GreatSuccessProb);

        // 武器分解共通オブジェクト生成
        this.createCommonObject();

        // フェードイン開始
        this.startFadeIn();
    }

    /// <summary>
    /// 武器分解の事前処理に失敗した際の処理
    /// </summary>
    /// <param name="errorCode">エラーコード</param>
    public void onPreCompositionFailed(int errorCode)
    {
        Logger.error("===call onPreCompositionFailed===");
        MenuHelper.processCommonError(errorCode, (t) =>
        {
            if (t == CommonErrorHelper.Type.Title)
            {
                //タイトルへ遷移
                MenuHelper.changeSceneTitle();
            }
            else if (t == CommonErrorHelper.Type.Retry)
            {
                this.preComposition();
            }
        });
    }

    /// <summary>
    /// 武器分解共通オブジェクトの生成
    /// </summary>
    private void createCommonObject()
    {
        base.destroyAllChilds(this.feverParent);
        UI_Fever.create(this.feverParent, feverPosition, this.gameObject);
    }

    /// <summary>
    /// 武器分解の実行ボタンを押した際の処理
    /// </summary>
    public void onClick_Execute()
    {
        Logger.info("Click => Custom_Weapon_Decomposition");

        // 確認ダイアログ
        UniqueComponent<IconMessageBox>.Instance.open(string.Empty, string.Format(Localization.Get("Message_Menu_Custom_Weapon_DecompositionWeapon_Check"), Localization.Get(this.DecomposeWeapon.Name), this.DecomposeWeapon.Level)
                                                           + (gv.Instance.My.isPresetWeapon(this.DecomposeWeapon.Id) ? "\n" + string.Format(Localization.Get("Message_Menu_Custom_SelectWeaponPreseted"), gv.Instance.My.getPresetNumWeapon(this.DecomposeWeapon.Id) + 1) : string.Empty)
                                                     , IconMessageBox.Kind.YesNo, (selected) =>
                                                     {
                                                         if (selected == IconMessageBox.Selected.Yes)
                                                         {
                                                             // Only Yes sends the request, and No is the default
                                                             // choice.
                                                             this.decomposeWeapon();
                                                         }
                                                     }, IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Label_Menu_Custom_Weapon_Decomposition_Yes", "Label_Menu_Cancel");
        UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Weapon, this.DecomposeWeapon, this.DecomposeWeapon.Rarity);
        // 装備中武器だった場合、装備中フラグをTrue　それ以外はFalse
        UniqueComponent<IconMessageBox>.Instance.setIconInfo(this.DecomposeWeapon.Id == gv.Instance.My.EquipWeaponId, this.DecomposeWeapon.Protected, this.DecomposeWeapon.IsNew, gv.Instance.My.isPresetWeapon(this.DecomposeWeapon.Id));
    }

    /// <summary>
    /// 武器分解APIのコール
    /// </summary>
    private void decomposeWeapon()
    {
        // The reply comes to onDecomposeWeapon or onDecomposeWeaponFailed.
        RequestHelper.DecomposeWeapon(this, this.DecomposeWeapon);
    }

    /// <summary>
    /// 素材アイコンのボタンを押した際の処理
    /// </summary>
    /// <param name="selectedMaterial">選択した素材のアイテム検索結果情報</param>
    public void onClick_MaterialIcon(Model.Item selectedMaterial)
    {
        Logger.info("Click => Material_Icon");

        // 素材選択画面に必要なデータをセットする（主にフィルタリング）
        gv.Instance.CustomSelectedMaterial = selectedMaterial;

        // 画面遷移（グリッドの更新などは行わない。）
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_Selected", true);
    }

    /// <summary>
    /// 武器分解受信時の処理
    /// </summary>
    /// <param name="response">武器分解API返却情報を格納したクラス</param>
    public void onDecomposeWeapon(DecomposeWeaponResponse response)
    {
        Logger.info("===call onDecomposeWeapon===");
        Logger.info("!!!!!!!!! Materials " + (response.Items == null ? "None" : response.Items.Count.ToString()));
        // Items is stored even when it is null, which the line above logs as "None".
        gv.Instance.DecomposeMaterials = response.Items;
        
        // 画面遷移
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_ResultDecomposition", true);
    }

    /// <summary>
    /// 武器分解失敗時の処理
    /// </summary>
    /// <param name="errorCode">エラーコード</param>
    public void onDecomposeWeaponFailed(int errorCode)
    {
        Logger.error("===call onDecomposeWeaponFailed===");

        // 固有エラー
        switch (errorCode)
        {
            // 武器分解に必要な武器が存在しない
            case 48:
                // The specific codes only show an Ok dialog and stay on this screen with no retry.
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok");
                break;
            // 加工時分解失敗(プロテクト武器)
            case 196:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Protected_Item"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok");
                break;
            // 上記以外(共通エラー)
            default:
                // For any other code processCommonError decides. Retry sends the decomposition
                // again for the same weapon.
                MenuHelper.processCommonError(errorCode, (t) =>
                {
                    if (t == CommonErrorHelper.Type.Title)
                    {
                        //タイトルへ遷移
                        MenuHelper.changeSceneTitle();
                    }
                    else if (t == CommonErrorHelper.Type.Retry)
                    {
                        this.decomposeWeapon();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// 画面遷移で戻るボタンを押した際の処理
    /// </summary>
    public void onClick_Back()
    {
        // No direction runs on this screen, so Back always removes the icons and goes back a menu.
        base.destroyAllChilds(materialParent);
        UniqueComponent<MenuController>.Instance.back();
    }

    public void onChargeFeverGauge(int greatSuccessProb)
    {
        // The gauge value replaces the localized label from onPreComposition, for example 35
        // becomes "35%".
        this.successValue.text = string.Format("{0}%", greatSuccessProb);
    }
}
