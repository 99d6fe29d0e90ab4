/*
 * Runs the customize top menu: once any explanation tutorial step is over, it builds the fever
 * display and decides which category buttons can be pressed. Control goes onEnter, then initialize
 * (at once or after a per-frame wait), then either setDisplay or a chain of skip dialogs. In that
 * chain, Yes on the first dialog shows the menu and advances the tutorial locally. No opens a
 * second dialog, whose Yes sends a Custom tutorial progress update and whose No loops back to the
 * first. The server reply arrives through the UpdateTutorialProgressListener callbacks, which end
 * in setDisplay or in error handling.
 */
using UnityEngine;
using System.Collections;
using System;
using Rebirth1.Network;
using Rebirth1.Model;
using System.Collections.Generic;

/// <summary>
/// 強化パーツ選択メニュー（カスタマイズメニュー）
/// </summary>
public partial class UI_Custom : MenuContents, UpdateTutorialProgressListener.IEventListener
{
		/// <summary>
		/// enter メニューが開かれた時の動作
		/// </summary>
		public override void onEnter (CompleteEventHandler handler)
		{
				// 親関数を呼び出し、先にトップメニューのGameObjectを生成する。
				base.onEnter (handler);

				// TutorialStepのExplanationがnullならば
				if (!UniqueComponent<UI_Tutorial>.Instance.isExplanationStep ()) {
						// 自身のGameObjectを生成
						initialize ();
				} else {
						// チュートリアル終了まで待つ。
						StartCoroutine (waitExplanationStepFinish ());
				}
		}

		/// <summary>
		/// Explanationチュートリアル終了待ち
		/// ※自分でGameObject生成する前提
		/// </summary>
		private IEnumerator waitExplanationStepFinish ()
		{
				// yield return 0 waits one frame, so the explanation flag is polled once per
				// frame, and the menu's own objects are built only after it turns false.
				while( UniqueComponent<UI_Tutorial>.Instance.isExplanationStep() == true ){
						yield return 0;
				}
				initialize ();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void initialize ()
		{
				// チュートリアルスキップ確認を行うか調べる。
				if (gv.Instance.My.Tutorial.IsShowCustomTutorial && !gv.Instance.IsShowedCustomTutorialSkip) {
						// スキップ確認を行い、表示する情報の切り分けをする。
						confirmTutorialSkip ();
				} else {
						// スキップ確認しないで、表示する情報の切り分けをする。
						setDisplay ();
				}
		}

		/// <summary>
		/// チュートリアルスキップ確認
		/// </summary>
		private void confirmTutorialSkip ()
		{
				// The flag is set before the dialog opens, so later calls to initialize go
				// straight to setDisplay. The No/reconfirm loop calls this method directly, so
				// that loop is not stopped by the flag.
				gv.Instance.IsShowedCustomTutorialSkip = true;

				// チュートリアルスキップ確認ダイアログ表示
				UniqueComponent<MessageBox>.Instance.open (
						string.Empty,
						Localization.Get ("Message_Menu_Custom_ConfirmTutorialSkip"),
						MessageBox.Kind.YesNo,
						(MessageBox.Selected selected) =>
				{
						// "はい" が選択されたばあい
						if (selected == MessageBox.Selected.Yes) {
								// 情報の切り分けをする。（チュートリアル進行状況の更新はしない）
								setDisplay ();

								// チュートリアルのステップを進める。
								UniqueComponent<UI_Tutorial>.Instance.nextStepCount (1);

								// チュートリアルUI用のログをサーバーに吐き出す。
								RequestHelper.logging (GameEnum.TutorialLogValue.NotSkipCustomTutorial);
						} else {
								// 再確認を行う。
								reconfirmTutorialSkip ();
						}

				},
						MessageBox.Selected.No,
						"Label_MessageBox_Ok",
						"Label_Title_ConfirmTutorialSkip_MessageBox_Yes",
						"Label_Title_ConfirmTutorialSkip_MessageBox_No"
						);
		}

		/// <summary>
		/// チュートリアルスキップ 再確認
		/// </summary>
		private void reconfirmTutorialSkip ()
		{
				// チュートリアルに関するゲームプレイの告知（再確認ダイアログ）
				UniqueComponent<MessageBox>.Instance.open (
						string.Empty,
						Localization.Get ("Message_Title_ReconfirmTutorialSkip"),
						MessageBox.Kind.YesNo,
						(MessageBox.Selected selected) =>
				{
						// "はい" が選択されたばあい
						if (selected == MessageBox.Selected.Yes) {
								// チュートリアル進行状況の更新送信
								tutorialRequest ();
						} else {
								// 再度、確認ダイアログを表示する。
								confirmTutorialSkip ();
						}

				},
						MessageBox.Selected.No,
						"Label_MessageBox_Ok",
						"Label_Title_ReConfirmTutorialSkip_MessageBox_Yes",
						"Label_Title_ReConfirmTutorialSkip_MessageBox_No"
						);
		}

		/// <summary>
		/// チュートリアル進行状況の更新送信
		/// </summary>
		private void tutorialRequest ()
		{
				// This object is the listener, so the reply comes back to onUpdateTutorialProgress
				// or onUpdateTutorialProgressFailed. The Retry branch of the failure handler calls
				// this method again.
				RequestHelper.updateTutorialProgressRequest (this, GameEnum.TutorialType.Custom);
		}

		//Callback Update Tutorial Progress
		public void onUpdateTutorialProgress (UpdateTutorialProgressResponse response)
		{
				// On success the local tutorial progress is cleared before setDisplay runs, and
				// setDisplay reads isPlayingTutorial.
				Logger.info ("===call onUpdateTutorialProgress===");

				// チュートリアル進行情報が、初期値に戻るのでクリアしておく。
				UniqueComponent<UI_Tutorial>.Instance.clearProgress ();

				// 情報の切り分けをする。
				setDisplay ();
		}
	
		//Callback Update Tutorial Progress Failed
		public void onUpdateTutorialProgressFailed (int errorCode)
		{
				Logger.info ("===call onUpdateTutorialProgressFailed===");

				// エラーコードに応じたエラーポップアップを表示
				MenuHelper.processCommonError (errorCode,
			(CommonErrorHelper.Type type) => {
						// Only Title and Retry act. For any other error type the dialog result is
						// ignored, and setDisplay is not called from here.
						switch (type) {
						case CommonErrorHelper.Type.Title:
								// タイトルに戻る
								MenuHelper.changeSceneTitle ();
								break;
						case CommonErrorHelper.Type.Retry:
								// 送信からやり直し
								tutorialRequest ();
								break;
						default:
								break;
						}
				});
		}

		/// <summary>
		/// 情報の切り分け: during the tutorial only the button of the next pending tutorial
		/// (weapon, then bike, then materia) is enabled and highlighted.
		/// </summary>
		private void setDisplay ()
		{
				// createCommonObject first empties feverParent, so repeated setDisplay calls leave
				// a single fever display.
				createCommonObject ();
				var tutorial = UniqueComponent<gv>.Instance.My.Tutorial;
				bool isTutorial = UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial ();
				// The three flags are exclusive by construction: weapon wins, then bike, then
				// materia. Example: in the tutorial with both weapon flags false and
				// IsShowCustomBikeStrengthen true, weapon=false and bike=true, so materia=false.
				// Only bikeButton stays enabled and only bikeButtonEffect is shown.
				bool weapon = isTutorial && (tutorial.IsShowCustomWeaponStrengthen || tutorial.IsShowCustomEquipMateria);
				bool bike = isTutorial && !weapon && tutorial.IsShowCustomBikeStrengthen;
				bool materia = isTutorial && !weapon && !bike && tutorial.IsShowCustomMateriaStrengthen;
				weaponButton.isEnabled = !isTutorial || weapon;
				bikeButton.isEnabled = !isTutorial || bike;
				materiaButton.isEnabled = !isTutorial || materia;
				// These three buttons are enabled exactly when no tutorial is playing.
				equipChangeButton.isEnabled = !isTutorial;
				costumeButton.isEnabled = !isTutorial;
				materialButton.isEnabled = !isTutorial;
				// Outside the tutorial all three flags are false, so every highlight is hidden and
				// every button is enabled.
				weaponButtonEffect.SetActive (weapon);
				bikeButtonEffect.SetActive (bike);
				materiaButtonEffect.SetActive (materia);
		}

		/// <summary>
		/// ウエポンボタンが押されたときの処理
		/// </summary>
		public void onClick_Weapon ()
		{
				Logger.info ("Click => Custom_TopWeapon");
			
				// チュートリアルのステップを進める。
				UniqueComponent<UI_Tutorial>.Instance.nextStepCount (1);

				// The tutorial step is advanced before the menu switch. The bike and materia
				// handlers do the same, but costume and material do not.
				UniqueComponent<MenuController>.Instance.select ("Menu_Custom_TopWeapon", true);
		}

		/// <summary>
		/// マテリアボタンが押されたときの処理
		/// </summary>
		public void onClick_Materia ()
		{
				Logger.info ("Click => Custom_TopMateria");

				// チュートリアルのステップを進める。
				UniqueComponent<UI_Tutorial>.Instance.nextStepCount (1);

				UniqueComponent<MenuController>.Instance.select ("Menu_Custom_TopMateria", true);
		}

		/// <summary>
		/// ロボボタンが押されたときの処理
		/// </summary>
		public void onClick_Bike ()
		{
				Logger.info ("Click => Custom_TopBike");

				// チュートリアルのステップを進める。
				UniqueComponent<UI_Tutorial>.Instance.nextStepCount (1);

				UniqueComponent<MenuController>.Instance.select ("Menu_Custom_TopBike", true);
		}

		/// <summary>
		/// コスチュームボタンが押されたときの処理
		/// </summary>
		public void onClick_Costume ()
		{
				Logger.info ("Click => Custom_TopCostume");

				// Unlike weapon, materia and bike, this handler does not call nextStepCount.
				UniqueComponent<MenuController>.Instance.select ("Menu_Custom_TopCostume", true);
		}

		/// <summary>
		/// 素材ボタンが押されたときの処理
		/// </summary>
		public void onClick_Material ()
		{
				Logger.info ("Click => Custom_TopMaterial");

				UniqueComponent<MenuController>.Instance.select ("Menu_Custom_TopMaterial", true);
		}

		/// <summary>
		/// モジュールの付け替えボタンが押されたときの処理
		/// </summary>
		public void onClick_ChangeEquip ()
		{
				Logger.info ("Click => Custom_ChangeEquip");
		}
	
		/// <summary>
		/// 共通オブジェクトを生成
		/// </summary>
		private void createCommonObject ()
		{
				// 子要素を全て削除
				base.destroyAllChilds (feverParent);

				// フィーバー表示
				UI_Fever.create(feverParent, feverPosition, null);
		}

		/// <summary>
		/// createCommonObject clears this object's children and places a new fever display at
		/// feverPosition.
		/// </summary>
		[SerializeField]
		private GameObject
				feverParent;
			
		[SerializeField]
		private Vector3
				feverPosition;

		[SerializeField]
		private UIButton
				equipChangeButton;
		[SerializeField]
		private UIButton
				weaponButton;
		[SerializeField]
		private UIButton
				materiaButton;
		[SerializeField]
		private UIButton
				bikeButton;
		[SerializeField]
		private UIButton
				costumeButton;
		[SerializeField]
		private UIButton
				materialButton;

		/// <summary>
		/// These highlight objects are switched on by setDisplay for the one button the tutorial is
		/// waiting on.
		/// </summary>
		[SerializeField]
		private GameObject
				weaponButtonEffect;
		[SerializeField]
		private GameObject
				materiaButtonEffect;
		[SerializeField]
		private GameObject
				bikeButtonEffect;
}
