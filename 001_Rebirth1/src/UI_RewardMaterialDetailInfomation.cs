/*
 * Shows, for one reward material, which equipment can be built with it and which can be
 * strengthened with it, plus how many of each needed material the player holds. Create
 * instantiates the prefab, and setRewardItemParameter sends the requests: the reward's own held
 * count, unlocked bikes, unlocked weapons and the material's equipment info. Each list callback
 * starts a sequence coroutine. The m_isActiveAddList flag runs these sequences one at a time, and
 * within each entry m_isActiveGetItemCount keeps count requests one at a time, because results
 * come back through shared fields. checkLoadedList waits for all three load flags, then shows
 * empty-list text where no rows were added and resets scrolling.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using Rebirth1.Network;
using Rebirth1.Model;
using Rebirth1.GM;
using GameEnum;
using Rebirth1.Roulette.MaterialInfo;
using UnityLibs;

public class UI_RewardMaterialDetailInfomation : MonoBehaviour
													, GetItemListener.IEventListener
													, GetUnlockBikeListListener.IEventListener
													, GetUnlockWeaponListListener.IEventListener
													, GetMaterialEquipmentInfoListener.IEventListener
{
	#region define param

	[SerializeField]
	GameObject	m_createInfoSelectedTab;

	[SerializeField]
	GameObject	m_strengthInfoSelectedTab;

	[SerializeField]
	GameObject	m_createInfoParent;

	[SerializeField]
	GameObject	m_strengthInfoParent;

	[SerializeField]
	UILabel		m_createInfoTitle;

	[SerializeField]
	UILabel		m_strengthInfoTitle;

	[SerializeField]
	GameObject	m_createListParent;

	[SerializeField]
	GameObject	m_strengthListParent;

	[SerializeField]
	GameObject	m_createListEmptyText;
	
	[SerializeField]
	GameObject	m_strengthListEmptyText;

	/// <summary>商品ID</summary>
	string m_rewardMaterialId = string.Empty;

	/// <summary>
	/// Reward icon made in setRewardItemParameter; onGetItem writes the reward's held count into
	/// it.
	/// </summary>
	GameObject	m_rewardItemObj;

	/// <summary>商品の所持数</summary>
	int			m_rewardMaterialCount =-1;
	
	/// <summary>
	/// Each flag is set by its request's success sequence or its failure handler; checkLoadedList
	/// waits until all three are true.
	/// </summary>
	bool		m_loadedCreateWeapons;
	bool		m_loadedCreateBikes;
	bool		m_loadedEquipments;
	/// <summary>
	/// True while a sequence coroutine is adding rows; the list callbacks wait on it, so their
	/// conversions never interleave on m_equipParam.
	/// </summary>
	bool		m_isActiveAddList;

	/// <summary>
	/// True while a getItem request is outstanding. It is raised before the reward's own count
	/// request, and onGetItem or onGetItemFailed clears it.
	/// </summary>
	bool		m_isActiveGetItemCount = false;

	/// <summary>
	/// Last count received for a non-reward material, read by getItemCountCoroutine right after its
	/// request finishes.
	/// </summary>
	int			m_selectItemCount;

	/// <summary>
	/// One parameter object reused by every converter. Each entry overwrites it, and its row is
	/// created before the next conversion starts. It is cleared in checkLoadedList once loading
	/// ends.
	/// </summary>
	cEquipmentParameter	m_equipParam = null;

	#endregion

	/// <summary>
	/// 作成子画面を生成する (親オブジェクトと紐づけ)
	/// </summary>
	/// <returns>生成した子画面</returns>
	/// <param name="parent">親オブジェクト</param>
	public static GameObject Create ( GameObject parent, cRewardItem rewardItem)
	{
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_RewardMaterialDetailInfomation", 
												"rewardMaterialInfo", 
												parent,
												true);

		// A missing prefab gives null; an instance without this component is destroyed, so no
		// half-built window is left under the parent.
		if (obj == null)	return null;
		
		UI_RewardMaterialDetailInfomation ret = obj.GetComponent< UI_RewardMaterialDetailInfomation >();
		if (ret == null) {
			GameObject.Destroy(obj);
			return null;
		}

		ret.setRewardItemParameter(rewardItem);

		return obj;
	}

	/// <summary>
	/// ラベルにテキストをセットする
	/// </summary>
	/// <remarks>
	/// 指定ラベルがない場合は何もしない
	/// </remarks>
	/// <param name="labelObj">設定するテキストラベル</param>
	/// <param name="text">設定する文字</param>
	void setLabelText(GameObject labelObj, string text)
	{
		// The implicit bool check is also false for a destroyed Unity object, not just for null.
		if (!labelObj) return;
		var ret = labelObj.GetComponent< UILabel >();
		if (ret == null)	return;
		
		ret.text = text;
	}

	/// <summary>
	/// 報酬アイテムの情報をセットする
	/// </summary>
	/// <param name="rewardItem">表示する報酬アイテムの情報</param>
	private void setRewardItemParameter(cRewardItem rewardItem)
	{
		m_rewardItemObj = UI_MissionClearRewardItem.create(this.gameObject,
		                                                         rewardItem,
		                                                         UI_MissionClearRewardItem.eItemRareType.NORMAL,
		                                                         false, true);
		// If the reward icon cannot be made, nothing else is set up: no requests are sent and no
		// loading coroutine starts.
		if(m_rewardItemObj==null){
			return;
		}

			m_rewardItemObj.transform.localPosition = new Vector3(45f, 220f, 0f);
		
		m_rewardMaterialId = rewardItem.ID.ToString();

		// Raising the flag first makes getItemCountCoroutine hold every other count request until
		// this one answers. onGetItem treats an answer as the reward's count while
		// m_rewardMaterialCount is still -1.
		m_isActiveGetItemCount = true;
		// 商品の所持数を取得
		RequestHelper.getItem (this, m_rewardMaterialId);

		m_createInfoTitle.text = string.Format( Localization.Get("Label_Roulette_Reward_Info_Creatable_Equipment"), Localization.Get(rewardItem.getName()) );
		m_strengthInfoTitle.text = string.Format( Localization.Get("Label_Roulette_Reward_Info_Strengthenable_Equipment"), Localization.Get(rewardItem.getName()) );

		//副官コンポーネント作成可能一覧ボタン
		setTextForChildLabel( m_createInfoSelectedTab.transform.parent.gameObject, Localization.Get("Label_Roulette_Reward_Info_CreateInfo"));

		//軍神強化可能一覧ボタン
		setTextForChildLabel( m_strengthInfoSelectedTab.transform.parent.gameObject, Localization.Get("Label_Roulette_Reward_Info_StrengthInfo"));

		m_equipParam = new cEquipmentParameter();
		
		setLabelText(m_createListEmptyText, Localization.Get("Label_Roulette_Reward_Info_EmptyCreatable"));
		setLabelText(m_strengthListEmptyText, Localization.Get("Label_Roulette_Reward_Info_EmptyEnableStrength"));

		// Both empty-list texts start hidden; checkLoadedList later shows whichever ones were not
		// destroyed by a row being added.
		m_createListEmptyText.SetActive(false);
		m_strengthListEmptyText.SetActive(false);
		
		//解放済みバイクリストを取得
		RequestHelper.getUnlockBikeList(this);
		//解放済み武器リストを取得
		RequestHelper.getUnlockWeaponList(this);
		//強化に使える武器・バイクリストを取得
		RequestHelper.getMaterialEquipmentInfoRequest(this, m_rewardMaterialId);

		// Started after the list requests are sent; it keeps the loading indicator up until each
		// of them has succeeded or failed.
		this.StartCoroutine(checkLoadedList());
	}

	/// <summary>
	/// 親オブジェクトの子についてるラベル(UILabel)にテキストをセットする
	/// </summary>
	/// <param name="parentObj">設定するラベルを子に持つオブジェクト</param>
	/// <param name="text">設定する文字</param>
	private void setTextForChildLabel(GameObject parentObj, string text)
	{
		UILabel T = parentObj.GetComponentInChildren<UILabel>();
		if (T != null) {
			T.text = text;
		}
	}

	/// <summary>
	/// 一覧取得確認コルーチン<br>
	/// 読み込み済みかどうかを確認し、空欄なら空欄メッセージを出す<br>
	/// スクロールを初期位置に戻す
	/// </summary>
	/// <returns></returns>
	private IEnumerator checkLoadedList()
    {
		m_createListParent.SetActive(false);

		UniqueComponent<NowLoading>.Instance.show();
		
		// Each flag is set either after a list's rows are built or in that list's failure handler,
		// so a failed request does not leave the loading indicator up.
		while(!(m_loadedCreateBikes& m_loadedCreateWeapons & m_loadedEquipments))
		{
			yield return null;
		}

		// Still non-null only when no row was added to that list, because adding the first row
		// destroys the text and nulls the field.
		if (m_createListEmptyText != null) {
			m_createListEmptyText.SetActive(true);
		}
		
		if (m_strengthListEmptyText != null) {
			m_strengthListEmptyText.SetActive(true);
		}

		UniqueComponent<NowLoading>.Instance.hide();

		m_createListParent.SetActive(true);
		
		NGUIUtils.resetScroll( m_createListParent.transform.parent.gameObject, m_createListParent );
		NGUIUtils.resetScroll( m_strengthListParent.transform.parent.gameObject, m_strengthListParent );

		// Loading is over, so the shared converter object is released.
		m_equipParam = null;
	}

	/// <summary>
	/// オブジェクトのアクティブを切り替える
	/// </summary>
	/// <param name="obj">設定するオブジェクト</param>
	/// <param name="isActive">設定値</param>
	private void setActive(GameObject obj, bool isActive)
	{
		if (obj != null) {
			obj.SetActive(isActive);
		}
	}

	/// <summary>
	/// 作成可能部品リストと作成ウインドボタンのアクティブを切り替える
	/// </summary>
	/// <param name="enable">アクティブ値</param>
	private void showCreateInfomation(bool enable)
	{
		setActive(m_createInfoParent, enable);
		setActive(m_createInfoSelectedTab, enable);
	}

	/// <summary>
	/// 強化可能リストと軍神強化ウインドボタンのアクティブを切り替える
	/// </summary>
	/// <param name="enable">アクティブ値</param>
	private void showStrengthInfomation(bool enable)
	{
		setActive(m_strengthInfoParent, enable);
		setActive(m_strengthInfoSelectedTab, enable);
	}

	#region onClick

	/// <summary>
	/// The two tabs are exclusive: selecting one hides the other list and its selected-tab marker.
	/// </summary>
	public void onClickCreateInfomation()
	{
		showCreateInfomation(true);
		showStrengthInfomation(false);
	}

	public void onClickStrengthInfomation()
	{
		showCreateInfomation(false);
		showStrengthInfomation(true);
	}
	#endregion

	/// <summary>
	/// 画像の背景用Enumを取得する
	/// </summary>
	/// <param name="rarity">レアリティ</param>
	/// <returns></returns>
	private IconBackground getEquipmentIconBackGround(Rarity rarity)
	{
		// Rarities at Sr or above share one background. Lower rarities map directly by enum value,
		// so the two enums must keep the same order below Sr.
		return (int)rarity >= (int)Rarity.Sr ? IconBackground.NormalRarity5 : (IconBackground)rarity;
	}
	
	/// <summary>
	/// 教えられた素材と報酬の素材が同義か確認
	/// </summary>
	/// <param name="material"></param>
	/// <returns></returns>
	private bool checkSameMaterial(UnlockWeapon.CreateMaterial[] material)
	{
		// Compares each MaterialId with the reward id; an empty material array gives false, so
		// that equipment gets no create-list row.
		for(int i=0; i<material.Length; ++i)
		{
			if(material[i].MaterialId == m_rewardMaterialId)
			{
				return true;
			}
		}

		return false;
	}
	
	private bool checkSameMaterial(UnlockBike.CreateMaterial[] material)
	{
		for(int i=0; i<material.Length; ++i)
		{
			if(material[i].MaterialId == m_rewardMaterialId)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 同じアイテムデータが素材に使われていないか確認する
	/// </summary>
	/// <returns><c>true</c>同じアイテムが入っている<c>false</c>同じデータがない</returns>
	/// <param name="param"></param>
	/// <param name="paramMax"></param>
	/// <param name="iconName"></param>
	private bool checkEqualItem(	cEquipmentParameter	param,
									int					paramMax,
									string				iconName	)
	{
		// Only the first paramMax slots are compared, which are the ones already filled for the
		// current entry, so values left in later slots by a previous entry are ignored. Example:
		// materials A, B, A fill slots A and B, and the second A is skipped.
		for ( int i = 0; i < paramMax; ++i ){

			if ( param.MaterialIconParam[i].IconAssetName == iconName ) {
				return true;
			}
		}
		return false;
	}

	#region convert WeaponList info

	//解放済み武器情報を基底変数に変換する
	private cEquipmentParameter convertWeaponInfo(UnlockWeapon weapon)
	{
		cEquipmentParameter	ret = m_equipParam;

		ret.EquipType = cEquipmentParameter.eEquipmentType.WEAPON;
		ret.SelectedMaterialId = m_rewardMaterialId;
		ret.EquipmentName = weapon.Name;
		ret.EquipIcon.IconAssetName = weapon.AssetName;
		ret.EquipIcon.Rarity = weapon.Rarity;
		ret.EquipIcon.Background = getEquipmentIconBackGround( weapon.Rarity );
		ret.CurrentLevel = ( int )weapon.Level;
		ret.MaxLevel = ( int )weapon.LimitLevel;
		ret.EquipParameter = ( int )weapon.getTotalAttackPower();
		ret.OverLimitCount = 0;
		ret.MakoCount = 0;
		ret.IsCurrentEquip = false;
		// True only while server time lies between the start and end dates, with both ends
		// included.
		ret.IsAntiEnemy = ( weapon.AntiEnemyStartDate <= UniqueComponent<gv>.Instance.Now.ServerTime && weapon.AntiEnemyEndDate >= UniqueComponent<gv>.Instance.Now.ServerTime) ? true : false;

		int materialNum = 0;
		for ( int i = 0; i < weapon.Materials.Length; ++i ) {					// 素材アイコンリストを作成
			// Skips null materials, zero counts and empty asset names, then skips duplicate asset
			// names, so materialNum counts only distinct filled slots.
			if( weapon.Materials[ i ] == null ||
				weapon.Materials[ i ].Count == 0 ||
				weapon.Materials[ i ].AssetName == string.Empty )				continue;
			var material = weapon.Materials[ i ];

			if ( checkEqualItem(ret, materialNum, material.AssetName) ) {
				continue;
			}
			ret.MaterialIconParam[materialNum].IconAssetName = material.AssetName;
			ret.MaterialIconParam[materialNum].Rarity = material.Rarity;
			ret.MaterialIconParam[materialNum].Background = material.IconBackground;
			ret.MaterialIconParam[materialNum].NeedCount = (int)material.Count;
			ret.MaterialIconParam[materialNum].MaterialId = material.MaterialId;
			++materialNum;
		}
		// Passes the number of filled slots; slots after that may still hold data from the
		// previous entry that used this shared object.
		ret.SetEmptyMaterial(materialNum);
		return ret;
	}

	//解放済みバイク情報を基底変数に変換する
	private cEquipmentParameter convertBikeInfo(UnlockBike bike)
	{
		cEquipmentParameter	ret = m_equipParam;

		ret.EquipType = cEquipmentParameter.eEquipmentType.BIKE;
		ret.SelectedMaterialId = m_rewardMaterialId;
		ret.EquipmentName = bike.Name;
		ret.EquipIcon.IconAssetName = bike.AssetName;
		ret.EquipIcon.Rarity = bike.Rarity;
		ret.EquipIcon.Background = getEquipmentIconBackGround( bike.Rarity );
		ret.CurrentLevel = ( int )bike.Level;
		ret.MaxLevel = ( int )bike.MaxLevel;
		ret.EquipParameter = ( int )bike.getTotalDefence();
		ret.OverLimitCount = 0;
		ret.MakoCount = 0;
		ret.IsCurrentEquip =false;
		ret.IsAntiEnemy = ( bike.AntiEnemyStartDate <= UniqueComponent<gv>.Instance.Now.ServerTime && bike.AntiEnemyEndDate >=  UniqueComponent<gv>.Instance.Now.ServerTime) ?  true : false;

		int tmpNum = 0;
		
		for( var i = 0; i < bike.Materials.Length; ++i ){						// 素材アイコンリストを作成

			if ( bike.Materials[ i ] == null ||
				bike.Materials[ i ].Count == 0 ||
				bike.Materials[ i ].AssetName == string.Empty ) {
				continue;
			}

			var material = bike.Materials[i];

			if ( checkEqualItem(ret, tmpNum, material.AssetName) ) {
				continue;
			}
			ret.MaterialIconParam[tmpNum].IconAssetName = material.AssetName;
			ret.MaterialIconParam[tmpNum].Rarity = material.Rarity;
			ret.MaterialIconParam[tmpNum].Background = material.IconBackground;
			ret.MaterialIconParam[tmpNum].NeedCount = (int)material.Count;
			ret.MaterialIconParam[tmpNum].MaterialId = material.MaterialId;
			++tmpNum;
		}
		ret.SetEmptyMaterial(tmpNum);
		return ret;
	}
	#endregion	convert WeaponList info

	#region convert StrengthList Info
	//軍神リストの武器マテリアルを基底変数に変換する
	private cEquipmentParameter convertWeaponInfo(GetMaterialEquipmentInfoResponse.WeaponInfo weaponInfo)
	{
		cEquipmentParameter	ret = m_equipParam;

		ret.EquipType = cEquipmentParameter.eEquipmentType.WEAPON;
		ret.SelectedMaterialId = m_rewardMaterialId;
		
		Weapon weapon = weaponInfo.WeaponData;

		ret.EquipmentName = weapon.Name;
		ret.EquipIcon.IconAssetName = weapon.AssetName;
		ret.EquipIcon.Rarity = weapon.Rarity;
		ret.EquipIcon.Background = getEquipmentIconBackGround( weapon.Rarity  );
		ret.CurrentLevel = ( int )weapon.Level;
		// Strengthen entries take CurrentLimitLevel and the composition counts, where unlocked
		// entries use LimitLevel or MaxLevel and zero counts.
		ret.MaxLevel = ( int )weapon.CurrentLimitLevel;
		ret.EquipParameter = ( int )weapon.getTotalAttackPower();
		ret.OverLimitCount = ( int )weapon.CompositionCount;
		ret.MakoCount = ( int )weapon.MakoCompositionCount;
		ret.IsCurrentEquip = false;
		ret.IsAntiEnemy = weapon.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime);

		int materialNum = 0;
		foreach (var material in weaponInfo.StrengthenMaterials) {
			if ( material == null ||
				material.Count == 0 ||
				material.AssetName == string.Empty ) {
				continue;
			}

			if ( checkEqualItem(ret, materialNum, material.AssetName) ) {
				continue;
			}
			
			// This converter replaces the slot object before filling it, while the other three
			// converters overwrite the fields of the slot already there.
			ret.MaterialIconParam[materialNum] = new cEquipMaterialIconParam();
			ret.MaterialIconParam[materialNum].IconAssetName = material.AssetName;
			ret.MaterialIconParam[materialNum].Rarity = material.Rarity;
			ret.MaterialIconParam[materialNum].Background = material.IconBackground;
			ret.MaterialIconParam[materialNum].NeedCount = (int)material.Count;
			// Strengthen materials carry their id as ItemId, which goes into the same MaterialId
			// field that the count lookups read.
			ret.MaterialIconParam[materialNum].MaterialId = material.ItemId;
			++materialNum;
		}
		ret.SetEmptyMaterial(materialNum);
		return ret;
	}

	//軍神リストのバイクマテリアルを基底変数に変換する
	private cEquipmentParameter convertBikeInfo(GetMaterialEquipmentInfoResponse.BikeInfo bikeInfo)
	{
		cEquipmentParameter	ret = m_equipParam;
		ret.EquipType = cEquipmentParameter.eEquipmentType.BIKE;
		ret.SelectedMaterialId = m_rewardMaterialId;
		Bike bike = bikeInfo.BikeData;
		ret.EquipmentName = bike.Name;
		ret.EquipIcon.IconAssetName = bike.AssetName;
		ret.EquipIcon.Rarity = bike.Rarity;
		ret.EquipIcon.Background = getEquipmentIconBackGround(bike.Rarity);
		ret.CurrentLevel = ( int )bike.Level;
		ret.MaxLevel = ( int )bike.CurrentLimitLevel;
		ret.EquipParameter = ( int )bike.getTotalDefence();
		ret.OverLimitCount = ( int ) bike.CompositionCount;
		ret.MakoCount = ( int ) bike.MakoCompositionCount;
		ret.IsCurrentEquip = false;
		ret.IsAntiEnemy = bike.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime);

		int materialNum = 0;
		foreach (var material in bikeInfo.StrengthenMaterials) {
			if ( material == null ||
				material.Count == 0 ||
				material.AssetName == string.Empty ) {
				continue;
			}

			if ( checkEqualItem(ret, materialNum, material.AssetName) ) {
				continue;
			}

			ret.MaterialIconParam[materialNum].IconAssetName = material.AssetName;
			ret.MaterialIconParam[materialNum].Rarity = material.Rarity;
			ret.MaterialIconParam[materialNum].Background = material.IconBackground;
			ret.MaterialIconParam[materialNum].NeedCount = (int)material.Count;
			ret.MaterialIconParam[materialNum].MaterialId = material.ItemId;
			++materialNum;
		}
		ret.SetEmptyMaterial(materialNum);
		return ret;
	}

	#endregion convert StrengthList Info

	#region add WeaponList	

	//解放済み武器リストを作成
	private IEnumerator addWeaponInfo (List<UnlockWeapon> weapons)
	{
		foreach (UnlockWeapon weapon in weapons) {
			if( ! checkSameMaterial(weapon.Materials) ){
				continue;
			}

			// The first matching weapon removes the create list's empty text for good, so
			// checkLoadedList will not show it.
			if(m_createListEmptyText != null){
				UnityEngine.Object.Destroy(m_createListEmptyText);
				m_createListEmptyText = null;
			}

			cEquipmentParameter param = convertWeaponInfo(weapon);
			// Counts are fetched before the row is created, so the row is built with every slot's
			// held count already filled in.
			yield return this.StartCoroutine(getItemCountCoroutine(param));
			UI_MaterialDetailItem.Create (m_createListParent, param);
			param = null;
		}
	}

	//解放済みバイクリストを作成
	private IEnumerator addBikeInfo (List<UnlockBike> bikes)
	{
		foreach (UnlockBike bike in bikes) {
			if( ! checkSameMaterial(bike.Materials)){
				continue;
			}

			if(m_createListEmptyText != null){
				UnityEngine.Object.Destroy(m_createListEmptyText);
				m_createListEmptyText = null;
			}
			

			cEquipmentParameter param = convertBikeInfo(bike);
			yield return this.StartCoroutine(getItemCountCoroutine(param));
			UI_MaterialDetailItem.Create (m_createListParent, param);
			param = null;
		}
	}

	#endregion add WeaponList

	#region add StrengthList

	//軍神武器リストを作成
	private IEnumerator addWeaponInfo (List<GetMaterialEquipmentInfoResponse.WeaponInfo> weapons)
	{
		// Here the empty text goes as soon as the list has any entry, because these lists are not
		// filtered by material.
		if(m_strengthListEmptyText != null && weapons != null &&  weapons.Count>0 ){
			UnityEngine.Object.Destroy(m_strengthListEmptyText);
			m_strengthListEmptyText = null;
		}

		// A null list ends the coroutine without rows; an empty list just adds none.
		if (weapons == null) yield break;

		foreach (GetMaterialEquipmentInfoResponse.WeaponInfo weaponInfo in weapons) {
			cEquipmentParameter param = convertWeaponInfo (weaponInfo);
			yield return this.StartCoroutine(getItemCountCoroutine(param));
			UI_MaterialDetailItem.Create (m_strengthListParent, param);
			param = null;
		}
	}

	//軍神バイクリストを作成
	private IEnumerator addBikeInfo (List<GetMaterialEquipmentInfoResponse.BikeInfo> bikes)
	{
		if(m_strengthListEmptyText != null && bikes != null &&  bikes.Count>0 ){
			UnityEngine.Object.Destroy(m_strengthListEmptyText);
			m_strengthListEmptyText = null;
		}

		if (bikes == null) yield break;

		foreach (GetMaterialEquipmentInfoResponse.BikeInfo bikeInfo in bikes) {
			cEquipmentParameter param = convertBikeInfo (bikeInfo);
			yield return this.StartCoroutine(getItemCountCoroutine(param));
			UI_MaterialDetailItem.Create (m_strengthListParent, param);

			param = null;
		}
	}
		
	#endregion add StrengthList

	#region get ItemCount

	//商品の所持数を取得する
	private IEnumerator getItemCountCoroutine(cEquipmentParameter param)
	{
		// Walks the whole MaterialIconParam array, not only the filled slots. Each lookup waits
		// for the one before it, so counts land in slot order.
		for( int i = 0; i < param.MaterialIconParam.Length;++i){
			yield return this.StartCoroutine(getItemCountCoroutine(param.MaterialIconParam[i].MaterialId));
			param.MaterialIconParam[i].ProsessionCount= m_selectItemCount;
		}
	}
	
	//アイテムIDから所持数を取得する
	private IEnumerator getItemCountCoroutine(string itemId)
	{
		// Waits out any request in flight, including the reward's first request, because the
		// answer comes back through the shared m_selectItemCount.
		while (m_isActiveGetItemCount) {
			yield return null;
		}

		// The reward material is not requested again; its count was cached from the reward's own
		// request.
		if(itemId == m_rewardMaterialId){
			m_selectItemCount = m_rewardMaterialCount;
			yield break;
		}

		m_isActiveGetItemCount = true;
		// 商品の所持数を取得
		RequestHelper.getItem (this, itemId);

		while(m_isActiveGetItemCount){
			yield return null;
		}
	}

	#endregion

	#region GetUnlockWeaponItemList
	
	/// <summary>
	/// 解放済みの武器リストを取得したとき
	/// </summary>
	public void onGetUnlockWeaponList (List<UnlockWeapon> result)
	{
		Logger.info ("===onGetUnlockWeaponListSucceed===");
		// The callback only starts the sequence; rows are built later, after any running sequence
		// finishes.
		this.StartCoroutine(getUnlockWeaponListSeq(result));
	}

	private IEnumerator getUnlockWeaponListSeq(List<UnlockWeapon> result)
	{
		// Coroutines run on the main thread, so nothing can run between checking the flag and
		// setting it; whichever sequence resumes first takes the turn.
		while (m_isActiveAddList) {
			yield return null;
		}

		m_isActiveAddList = true;

		yield return this.StartCoroutine (addWeaponInfo (result));

		// Set only after the rows are built, so checkLoadedList keeps the loading indicator up
		// until then.
		m_loadedCreateWeapons = true;

		m_isActiveAddList = false;
	}
	
	/// <summary>
	/// 解放済みの武器リストを取得できなかったとき
	/// </summary>
	public void onGetUnlockWeaponListFailed ()
	{
		Logger.info ("===onGetUnlockWeaponListFailed===");
		// Marking the list loaded on failure lets checkLoadedList finish; this list simply adds no
		// rows.
		m_loadedCreateWeapons = true;
	}

	#endregion

	#region GetUnlockBikeItemList
	
	/// <summary>
	/// 解放済みのバイクリストを取得したとき
	/// </summary>
	public void onGetUnlockBikeList (List<UnlockBike> result)
	{
		Logger.info ("===onGetUnlockBikeListSucceed===");
		this.StartCoroutine(getUnlockBikeListSeq(result));
	}

	private IEnumerator getUnlockBikeListSeq(List<UnlockBike> result)
    {
		while (m_isActiveAddList) {
			yield return null;
		}
		
		m_isActiveAddList = true;

		yield return this.StartCoroutine (addBikeInfo (result));

		m_loadedCreateBikes = true;

		m_isActiveAddList = false;
	}
	
	/// <summary>
	/// 解放済みのバイクリストを取得できなかったとき
	/// </summary>
	public void onGetUnlockBikeListFailed ()
	{
		Logger.info ("===onGetUnlockBikeListFailed===");
		m_loadedCreateBikes = true;
	}

	#endregion
	
	#region GetMaterialEquipmentInfo
	
	/// <summary>
	/// 強化に利用できる武器・バイク情報のリストを取得した時
	/// </summary>
	/// <param name="response">Response.</param>
	public void onGetMaterialEquipmentInfo (GetMaterialEquipmentInfoResponse response)
	{
		Logger.info ("===onGetMaterialEquipmentInfoSucceed===");
		this.StartCoroutine(getMaterialEquipmentListSeq(response));
	}
	
	private IEnumerator getMaterialEquipmentListSeq(GetMaterialEquipmentInfoResponse response)
    {
		while (m_isActiveAddList) {
			yield return null;
		}
		
		// This response feeds both lists. Its UnlockBikes and UnlockWeapons go through the
		// material filter into the create list, and its BikeInfos and WeaponInfos go unfiltered
		// into the strength list.
		m_isActiveAddList = true;

		//解放済みバイク
		yield return this.StartCoroutine (addBikeInfo (response.UnlockBikes));
		//解放済み武器
		yield return this.StartCoroutine (addWeaponInfo (response.UnlockWeapons));
		//軍神で強化可能なバイク
		yield return this.StartCoroutine (addBikeInfo (response.BikeInfos));
		//軍神で強化可能な武器
		yield return this.StartCoroutine (addWeaponInfo (response.WeaponInfos));

		m_loadedEquipments = true;

		m_isActiveAddList = false;
	}
	
	/// <summary>
	/// 軍神武器リストを取得できなかったとき
	/// </summary>
	public void onGetMaterialEquipmentInfoFailed (int errorCode)
	{
		Logger.error ("===onGetMaterialEquipmentInfoFailed=== : " + errorCode);
		m_loadedEquipments = true;
	}
	#endregion

	#region GetItemCount
	
	/// <summary>
	/// アイテム所持数を取得した時
	/// </summary>
	public void onGetItem (Rebirth1.Model.Item item)
	{
		Logger.info ("===onGetItemSucceed===");

		// While m_rewardMaterialCount is still -1, the answer is taken as the reward's own count;
		// a null item there counts as 0.
		if(m_rewardMaterialCount == -1){
			m_rewardMaterialCount = (item == null) ? 0 : (int)item.Count;
			UI_MissionClearRewardItem rewardItem = m_rewardItemObj.GetComponent<UI_MissionClearRewardItem>();
			rewardItem.SetCount(m_rewardMaterialCount);
			m_isActiveGetItemCount = false;
			return;
		}

		// For other materials a null item is stored as -1, while a failed request stores 0 through
		// onGetItemFailed.
		m_selectItemCount = (item == null) ? -1 : (int)item.Count;
        m_isActiveGetItemCount = false;
	}
	
	/// <summary>
	/// アイテム所持数を取得できなかったとき
	/// </summary>
	public void onGetItemFailed ()
	{
		Logger.info ("===onGetItemFailed===");
		m_selectItemCount = 0;
		// Clearing the flag on failure as well releases the waiting count coroutine, which then
		// stores 0 into the slot.
		m_isActiveGetItemCount = false;
	}

	#endregion
}
