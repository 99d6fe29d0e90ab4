/*
 * Shows one weapon's detail screen. On entering the menu it registers the back handler, reads the
 * selected weapon from gv, and fills the icon, badges, rarity and name. It then switches the
 * shared common model to weapon mode for that weapon, and a coroutine takes the model's local
 * object into modelRoot one frame later. Leaving puts the model back to NONE before the base leave
 * runs, so onLeave relies on onEnter having set CommonModel.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;
using System.Collections.Generic;
using GameEnum;

public class UI_Custom_Weapon_View : MenuContents {
	
	[SerializeField] private UISprite iconBg;
	[SerializeField] private GameObject icon;
	[SerializeField] private GameObject isEquip;
	[SerializeField] private GameObject isProtect;
	[SerializeField] private GameObject isNew;
	[SerializeField] private GameObject isAntiEnemy;
	[SerializeField] private UISprite rarity;
	[SerializeField] private UILabel name;
	[SerializeField] private GameObject modelRoot;
	[SerializeField] private AudioClip slideClip;
    private Vector3 rotateSpeed = Vector3.zero;
	
	private Weapon SelectedWeaponData;
	private mbCommonModel2 CommonModel;
	private Vector3 touchPos;
    private float Speed = 0.01f;
	private bool IsPlayed = false;
	
	public override void onEnter(MenuContents.CompleteEventHandler handler){
		base.onEnter( handler );
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler( onClick_Back );
		
		// The weapon is read from gv on every entry, so CustomSelectedWeapon has to hold the
		// wanted weapon before this screen opens.
		setWeaponData( UniqueComponent<gv>.Instance.CustomSelectedWeapon );
		
		startFadeIn();
	}
	
	public override void onLeave (MenuContents.CompleteEventHandler handler){
		CommonModel.setMode( eCommonModel2.NONE );
		modelRoot = null;
		base.onLeave( handler );
	}
	
	//装備の個別画面を表示するのに必要なパラメータをセットするメソッド
	private void setWeaponData( Weapon weapon ) {
		SelectedWeaponData = weapon;
		
		//iconbgのスプライトを取得
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, weapon.Rarity);
		//アイコンをセットする
		AssetBundleHelper.Instance.loadIcon(icon, weapon);
		
		//装備中チェック
		isEquip.SetActive( weapon.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId || UniqueComponent<gv>.Instance.My.isPresetWeapon(weapon.Id));
		// The preset marker is on only for a weapon that is in a preset but is not the currently
		// equipped one. A weapon that is both equipped and in a preset shows the equip badge
		// without the preset flag.
		MenuHelper.setPresetEquip( isEquip, weapon.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId && UniqueComponent<gv>.Instance.My.isPresetWeapon(weapon.Id) );
		
		//プロテクトチェック
		isProtect.SetActive( weapon.Protected);
		
		//NEWチェック
		isNew.SetActive( weapon.IsNew);
		
		//対妖魔チェック
		isAntiEnemy.SetActive( weapon.isAntiEnemyEnable( UniqueComponent<gv>.Instance.Now.ServerTime ) );
		
		//レアリティを設定する。
		rarity.spriteName = MenuHelper.getRaritySpriteName( weapon.Rarity );
		
		//武器の名前を表示する。
		name.text = Localization.Get( weapon.Name );
		
		//オブジェクトを用意する。
		CommonModel = MenuHelper.getCommonModel2 ();
		CommonModel.setMode(eCommonModel2.WEAPON);
		CommonModel.setWeapon(weapon.WeaponId, true);
		StartCoroutine(setModelRoot());
	}
	
	IEnumerator setModelRoot() {
		// Waits one frame, so modelRoot is replaced only after the frame in which setWeapon ran.
		yield return 0;
		
		modelRoot = CommonModel.getLocalObj();
	}

	//バックボタンを押したときの動作
	public void onClick_Back() {
		Logger.info ("Click => Back Button");
		
		UniqueComponent<MenuController>.Instance.back();
	}
}
