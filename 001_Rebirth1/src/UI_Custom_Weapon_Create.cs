/*
 * The weapon creation confirm screen for the unlockable weapon picked on the list screen. Entering
 * the screen sends a preComposition request. Its reply builds the weapon status view, the cost
 * label, one icon per material and the fever gauge, then fades the panel in. Update then fills the
 * material icons one item request at a time, using GetMaterialIndex as a cursor and
 * IsMaterialDataGetting as a lock that onGetItem and onGetItemFailed release. Execute asks for
 * confirmation and sends createWeapon. A success stores the result and plays a direction, which
 * ends on a timeout or a tap and then switches to the result screen. Failures open a message box
 * or go to common error handling, which can retry.
 */
using Rebirth1.Network;
using Rebirth1.Sys;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityLibs;
using Model = Rebirth1.Model;


/// <summary>
/// 武器生成・確認画面のパネルコンポーネント
/// </summary>
public class UI_Custom_Weapon_Create : MenuContents, GetItemListener.IEventListener
                                                   , PreCompositionListener.IEventListener
                                                   , CreateWeaponListener.IEventListener
{
    /// <summary>
    /// フィーバー時の成功確率ラベル
    /// </summary>
    [SerializeField]
    private UILabel successValue;

    /// <summary>
    /// 必要ギルラベル
    /// </summary>
    [SerializeField]
    private UILabel costValue;

    /// <summary>
    /// 素材リストオブジェクト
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
    /// 演出オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject direction;

    /// <summary>
    /// ボイスリスト
    /// </summary>
    [SerializeField]
    private AudioClip[] voiceClips;

    /// <summary>
    /// ボイス再生開始秒数
    /// </summary>
    [SerializeField]
    private float voiceStartSec;

    /// <summary>
    /// 演出を強制終了するまでの時間（秒）
    /// </summary>
    [SerializeField]
    private float directionSecond = 10.0f;

    /// <summary>
    /// 武器ステータスを表示する親オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject weaponStatusParent;

    /// <summary>
    /// 生成武器ステータスコンポーネント
    /// </summary>
    private UI_WeaponStatus weaponStatus;

    /// <summary>
    /// 武器素材オブジェクトのリスト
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
    /// The unlockable weapon this screen works on, read once in onEnter. The preComposition and
    /// createWeapon requests, the labels and the confirm dialog all use it.
    /// </summary>
    private Model.UnlockWeapon SelectedWeaponData { get; set; }

    /// <summary>
    /// 演出を実行中か
    /// </summary>
    private bool IsRunDirection { get; set; }

    /// <summary>
    /// 演出オブジェクト
    /// </summary>
    private GameObject DirectionObject { get; set; }

    /// <summary>
    /// 演出経過時間測定用
    /// </summary>
    private Stopwatch DirectionStopwatch { get; set; }

    /// <summary>
    /// ボイスが再生済であるか
    /// </summary>
    private bool IsPlayVoice { get; set; }

    /// <summary>
    /// 初期化処理を行います。
    /// </summary>
    /// <param name="handler">コールバックデリゲート</param>
    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        // onClick_SelectUnlockWeapon on the list screen sets this value just before it switches to
        // this screen.
        this.SelectedWeaponData = gv.Instance.UnlockSelectWeapon;
        // With an empty list the Update check Count > GetMaterialIndex (0 > 0) is false, so no
        // item request goes out before onPreComposition creates icons.
        this.MaterialObjectList = new List<GameObject>();
        this.GetMaterialIndex = 0;
        this.IsMaterialDataGetting = false;

        // 共通オブジェクトの設定
        CommonInformation.Instance.setClickBackHandler(onClick_Back);

        // 武器生成事前処理API呼び出し
        this.preComposition();
    }

    /// <summary>
    /// 武器生成事前処理API呼び出し
    /// </summary>
    private void preComposition() {
        // The reply comes to onPreComposition or onPreCompositionFailed. The panel only fades in
        // after a successful reply.
        RequestHelper.preComposition(this, this.SelectedWeaponData.Id, GameEnum.CustomCategory.Weapon, GameEnum.CustomExecuteType.Create);
    }

    /// <summary>
    /// 後処理を行います。
    /// </summary>
    /// <param name="handler">コールバックデリゲート</param>
    public override void onLeave(CompleteEventHandler handler)
    {
        base.onLeave(handler);
        // Only the icon objects are removed here. onPreComposition rebuilds them and the list on
        // the next entry.
        base.destroyAllChilds(this.materialParent);
    }

    /// <summary>
    /// 武器生成事前処理受信時の処理
    /// </summary>
    /// <param name="response">武器生成事前処理API返却情報を格納したクラス</param>
    public void onPreComposition(PreCompositionResponse response)
    {
        // 表示されていない場合は処理を終了する
        if (!this.gameObject.activeSelf) {
            // A reply that arrives after the panel was hidden builds nothing and starts no
            // fade-in.
            return;
        }

        // The old status view is cleared first, so a retried request or a repeat reply does not
        // stack two views.
        base.destroyAllChilds(this.weaponStatusParent);

        // 武器キャラクタ生成
        var weaponStatusObj = UI_WeaponStatus.create(this.gameObject, this.weaponStatusParent, Model.Weapon.createWeapon(this.SelectedWeaponData), null, false, false, false, UI_WeaponStatus.DefaultTab.BaseStatus);
        this.weaponStatus = weaponStatusObj.GetComponent<UI_WeaponStatus>();
        weaponStatusObj.transform.localPosition = Vector3.zero;

        // 必要ギル
        this.costValue.text = MenuHelper.getGilString(this.SelectedWeaponData.CreateCost);
        // The text and its color both come from CreateCost, so the label and its color always
        // describe the same amount.
        this.costValue.color = MenuHelper.getNecessaryCostTextColor(this.SelectedWeaponData.CreateCost); ;

        // 必要素材
        base.destroyAllChilds(this.materialParent);
        // The cursor and lock are reset together with the new list, so the Update loop starts
        // again at the first icon.
        MaterialObjectList = new List<GameObject>();
        this.GetMaterialIndex = 0;
        this.IsMaterialDataGetting = false;
        for (int i = 0; i < this.SelectedWeaponData.Materials.Length; i++) {
            // Slots with an empty MaterialId get no icon. For example, four slots with two empty
            // ids give two icons, and Update fetches indices 0 and 1.
            if (!string.IsNullOrEmpty(SelectedWeaponData.Materials[i].MaterialId)) {
                //素材テーブルから素材オブジェクトを生成
                GameObject o = UI_CreateMaterialItem.create(this.materialParent, this.gameObject, this.SelectedWeaponData.Materials[i]);
                MaterialObjectList.Add(o);
            }
        }
        // 素材を配置
        NGUIUtils.reposition(this.materialParent);

        // 共通オブジェクト生成
        this.createCommonObject();

        // フェードイン開始
        this.startFadeIn();
    }

    /// <summary>
    /// 毎フレーム呼び出し処理
    /// </summary>
    private void Update()
    {
        // 素材の生成がすべて完了
        if (MaterialObjectList != null && this.MaterialObjectList.Count > this.GetMaterialIndex)
        {
            // 素材データを1個のみ取得する
            if (!this.IsMaterialDataGetting)
            {
                // The lock is set before the request is sent. Later frames send nothing more until
                // a reply handler clears it, so only one request is in flight.
                this.IsMaterialDataGetting = true;
                RequestHelper.getItem(this, this.MaterialObjectList[this.GetMaterialIndex].GetComponent<UI_CreateMaterialItem>().MaterialId);
            }
        }

        // 演出処理
        if (IsRunDirection)
        {
            // With voiceStartSec 1.5 the voice starts once 1500 ms have passed. playVoice checks
            // IsPlayVoice, so later frames do not play it again.
            if (this.DirectionStopwatch.ElapsedMilliseconds >= voiceStartSec * 1000)
            {
                this.playVoice();
            }
            // 指定時間を経過した場合終了
            // もしくは画面がタップされたら終了
            if ((DirectionStopwatch != null && this.DirectionStopwatch.ElapsedMilliseconds >= this.directionSecond * 1000)
                || Input.GetMouseButtonDown(0))
            {
                this.endDirection();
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
        // The reply is written into the icon the cursor points at. The cursor then moves on and
        // the lock is released, so Update asks for the next item on a later frame.
        this.MaterialObjectList[GetMaterialIndex].GetComponent<UI_CreateMaterialItem>().setItemData(response);
        this.GetMaterialIndex++;
        this.IsMaterialDataGetting = false;
    }

    /// <summary>
    /// 素材アイテム取得に失敗した場合の処理
    /// </summary>
    public void onGetItemFailed()
    {
        Logger.info("===onGetItemFailed===");
        // A failed item request leaves this icon without item data but still moves the cursor on,
        // so one failure does not stop the icons after it.
        this.GetMaterialIndex++;
        this.IsMaterialDataGetting = false;
    }

    /// <summary>
    /// 武器生成共通オブジェクトの生成
    /// </summary>
    private void createCommonObject()
    {
        base.destroyAllChilds(this.feverParent);
        // This screen's gameObject is passed as the third argument. onChargeFeverGauge on this
        // class writes the success rate label.
        UI_Fever.create(this.feverParent, feverPosition, this.gameObject);
    }

    /// <summary>
    /// 武器生成事前取得に失敗した場合の処理
    /// </summary>
    /// <param name="errorCode">エラーコード</param>
    public void onPreCompositionFailed(int errorCode)
    {
        Logger.error("===call onPreCompositionFailed===");
        // processCommonError picks the error type. Title goes back to the title scene and Retry
        // sends the request again. Any other type does nothing here.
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
    /// 武器生成の実行ボタンを押した際の処理
    /// </summary>
    public void onClick_Execute()
    {
        Logger.info("Click => Custom_Weapon_Create");

        // 確認ダイアログ
        UniqueComponent<IconMessageBox>.Instance.open(string.Empty, string.Format(Localization.Get("Message_Menu_Custom_Weapon_WeaponCreate_Check"), Localization.Get(this.SelectedWeaponData.Name))
                                                     , IconMessageBox.Kind.YesNo, (selected) =>
        {
            if (selected == IconMessageBox.Selected.Yes)
            {
                this.createWeapoon();
            }
        }, IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Confirm_Menu_Custom_Weapon_WeaponCreate_Yes", "Label_Menu_Cancel");
        UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Weapon, this.SelectedWeaponData, this.SelectedWeaponData.Rarity);
        // All four flags are off here. The decomposition screen passes the equipped, protected,
        // new and preset states in these positions.
        UniqueComponent<IconMessageBox>.Instance.setIconInfo(false, false, false, false);
    }

    /// <summary>
    /// 武器生成APIコール処理
    /// </summary>
    private void createWeapoon() {
        // The reply comes to onCreateWeapon or onCreateWeaponFailed.
        RequestHelper.createWeapon(this, this.SelectedWeaponData);
    }

    /// <summary>
    /// 武器生成受信時の処理
    /// </summary>
    /// <param name="response">武器生成API返却情報を格納したクラス</param>
    public void onCreateWeapon(CreateWeaponResponse response)
    {
        // The result is stored before the direction starts, so it is already set when endDirection
        // switches to Menu_Custom_Weapon_ResultCreate.
        gv.Instance.CreateWeaponResult = response.DecomposeWeaopn;
        this.startDirection(response);
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    /// <param name="response"></param>
    private void startDirection(CreateWeaponResponse response)
    {
        // Setting this flag makes Update run the voice and timeout checks. It also makes
        // onClick_Back end the direction instead of going back.
        this.IsRunDirection = true;

        // The camera is turned off and the global filter shown while the direction runs.
        // endDirection turns the camera back on and hides the filter.
        MenuHelper.setCameraEnable(false);
        UniqueComponent<GlobalFilter>.Instance.show(true);

        // The object is kept so endDirection can destroy it.
        this.DirectionObject = DirectionCreateBike.create(this.direction, response);

        // Each run gets a new stopwatch, so the voice and timeout checks measure from this start.
        this.DirectionStopwatch = new Stopwatch();
        this.DirectionStopwatch.Start();
    }

    /// <summary>
    /// 演出終了
    /// </summary>
    private void endDirection()
    {
        // The panel is made transparent before the direction object is removed and the screen
        // changes.
        Alpha = 0;
        this.DirectionStopwatch.Stop();
        Destroy(this.DirectionObject);
        UniqueComponent<GlobalFilter>.Instance.hide();

        MenuHelper.setCameraEnable(true);
        

        // ボイス
        this.IsRunDirection = false;
        // IsRunDirection is already false, so Update will not call playVoice again. This call
        // makes sure a tap before voiceStartSec still plays the voice. The flag is then cleared so
        // the next creation can play a voice again.
        this.playVoice();
        this.IsPlayVoice = false;

        // 演出終了後に画面遷移
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_ResultCreate", true);
    }

    /// <summary>
    /// 演出時のボイス再生処理
    /// </summary>
    private void playVoice()
    {
        // ボイスの再生
        if (!this.IsPlayVoice)
        {
            // IsPlayVoice is set right after playing. So whether the call comes from Update or
            // endDirection, the voice plays at most once per direction.
            int voiceIndex = NGUITools.RandomRange(0, this.voiceClips.Length - 1);
            cVoice.Play(this.voiceClips[voiceIndex]);
            this.IsPlayVoice = true;
        }
    }

    /// <summary>
    /// 武器生成失敗時の処理
    /// </summary>
    /// <param name="errorCode">エラーコード</param>
    public void onCreateWeaponFailed(int errorCode)
    {
        Logger.info("===call onCreateWeaponFailed===");
                
        // 固有エラー
        switch (errorCode)
        {
            // 武器生成失敗
            case 169:
                // The specific codes only open an Ok dialog with no callback, so the user stays on
                // this screen. Only the default branch can retry the creation.
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Create_Weapon_Failed"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok");
                break;
            // 素材不足
            case 203:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Material_Not_Enough"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok");
                break;
            // ギル不足
            case 40:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok");
                break;
            // 最大所持数オーバー
            case 212:
                UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Localize("Error_Over_Weapon_Count"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok");
                break;
            // 上記以外(共通エラー)
            default:
                // For any other code processCommonError decides. Retry sends createWeapon again
                // with the same weapon data.
                MenuHelper.processCommonError(errorCode, (t) =>
                {
                    if (t == CommonErrorHelper.Type.Title)
                    {
                        //タイトルへ遷移
                        MenuHelper.changeSceneTitle();
                    }
                    else if (t == CommonErrorHelper.Type.Retry)
                    {
                        this.createWeapoon();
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
        Logger.info("Click => Back Button");

        // The icons are removed before either branch runs, even when the direction is ended and
        // the screen moves on to the result screen.
        base.destroyAllChilds(materialParent);

        // 演出実行中の場合は演出を終了する
        if (this.IsRunDirection)
        {
            // Once onCreateWeapon has started the direction, Back leads to the result screen
            // through endDirection rather than to the previous screen.
            endDirection();
        }
        else
        {
            UniqueComponent<MenuController>.Instance.back();
        }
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
    /// The integer is shown as a percentage, for example 35 becomes "35%". It replaces whatever the
    /// label showed before.
    /// </summary>
    public void onChargeFeverGauge(int greatSuccessProb)
    {
        this.successValue.text = string.Format("{0}%", greatSuccessProb);
    }
}
