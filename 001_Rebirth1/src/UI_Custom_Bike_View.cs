/*
 * Shows one bike in the customize menu. On entry it fills the icon, badges, rarity and localized
 * name from the bike stored in gv, and switches the shared 3D model to that bike. LateUpdate keeps
 * searching that model for its front and tail light effects, hides the ones it finds, and Update
 * turns them back on two frames later. onEnter resets this light state, so the search and delay
 * run again on every entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

public class UI_Custom_Bike_View : MenuContents
{
	private Rebirth1.Model.Bike SelectedBikeData;
	private mbCommonModel2 CommonModel;
	private Vector3 touchPos;
	[SerializeField] UISprite			 iconBg;
	[SerializeField] private GameObject  icon;
	[SerializeField] private GameObject  isEquip;
	[SerializeField] private GameObject	 isProtect;
	[SerializeField] private GameObject	 isNew;
	[SerializeField] private GameObject	 isAntiEnemy;
	[SerializeField] private UISprite    rarity;
	[SerializeField] UILabel             name;
	[SerializeField] private GameObject	 modelRoot;
	[SerializeField] private AudioClip	 slideClip;
    private Vector3 rotateSpeed = Vector3.zero;
	private float Speed = 0.01f;
	private bool IsPlayed;

	//Light=====
	private int bikeLightDelayFrame;
	private GameObject[] m_bikeLightObjs = null;
	/// <summary>
	/// Collects the root and every active descendant whose name starts with eff_frontlight or
	/// eff_taillight, since IndexOf returning 0 is a prefix match. On null input the array stays
	/// null, so LateUpdate tries again next frame.
	/// </summary>
	private void findBikeLights(GameObject obj){
		if (obj == null) return;
		
		List<GameObject> list = new List<GameObject>();
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach (Transform transform in children) {
			if (transform.name.IndexOf("eff_frontlight") == 0 ||
			    transform.name.IndexOf("eff_taillight") == 0) {
				list.Add(transform.gameObject);
			}
		}
		m_bikeLightObjs = list.ToArray();
	}
	private void enableBikeLight(GameObject[] lights, bool f){
		if (lights == null) return;
		foreach (GameObject obj in lights) {
			enableBikeLight(obj, f);
		}
	}
	/// <summary>
	/// Switches the renderer and the particle emission of the object and each active descendant
	/// together, so a light's mesh and its particles stay in step.
	/// </summary>
	private void enableBikeLight(GameObject obj, bool f){
		if (obj == null) return;
		
		Transform[] children = obj.GetComponentsInChildren<Transform>();
		foreach (Transform transform in children) {
			if (transform.renderer != null) {
				transform.renderer.enabled = f;
			}
			if (transform.particleSystem != null) {
				transform.particleSystem.enableEmission = f;
			}
		}
	}
	void Update() {
		// Only a positive count is a pending re-enable; the -1 set in onEnter and the 0 left after
		// firing both stay idle. Set to 2 in LateUpdate of frame N, it becomes 1 in frame N+1 and
		// reaches 0, showing the lights, in frame N+2.
		if (bikeLightDelayFrame > 0) {
			bikeLightDelayFrame--;
			if (bikeLightDelayFrame == 0) {
				enableBikeLight(m_bikeLightObjs, true);
			}
		}
	}
	void LateUpdate() {
		// Once the array is set, even to an empty one, the search stops until onEnter clears it.
		if (m_bikeLightObjs != null) {
			return;
		}
		findBikeLights(CommonModel.getLocalObj());
		if (m_bikeLightObjs != null) {
			enableBikeLight(m_bikeLightObjs, false);
			bikeLightDelayFrame = 2;
		}
	}
	//Light=====
	
	public override void onEnter( CompleteEventHandler handler )
	{
		base.onEnter( handler );
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		setData(UniqueComponent<gv>.Instance.CustomSelectedBike);
		bikeLightDelayFrame = -1;
		m_bikeLightObjs = null;
		startFadeIn();
	}
	
	public override void onLeave( CompleteEventHandler handler )
	{
		CommonModel.setMode(eCommonModel2.NONE);
		modelRoot = null;
		base.onLeave( handler );
	}
	
	private void setData(Rebirth1.Model.Bike bike)
	{
		SelectedBikeData = bike;
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Bike, bike.Rarity);
		AssetBundleHelper.Instance.loadIcon(icon, bike);
		// The equip mark shows for the equipped bike or any preset bike; the preset style applies
		// only to a preset bike that is not the equipped one.
		isEquip.SetActive(bike.Id == UniqueComponent<gv>.Instance.My.EquipBikeId || UniqueComponent<gv>.Instance.My.isPresetBike(bike.Id));
		MenuHelper.setPresetEquip(isEquip, bike.Id != UniqueComponent<gv>.Instance.My.EquipBikeId && UniqueComponent<gv>.Instance.My.isPresetBike(bike.Id));
		isProtect.SetActive(bike.Protected);
		isNew.SetActive(bike.IsNew);
		isAntiEnemy.SetActive(bike.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
		rarity.spriteName = MenuHelper.getRaritySpriteName(bike.Rarity);
		name.text = Localization.Get(bike.Name);	
		//----------------------------------------------
		CommonModel = MenuHelper.getCommonModel2();
		CommonModel.setMode(eCommonModel2.BIKE);
		CommonModel.setBike(bike.BikeId, true);
		StartCoroutine(setModelRoot());
	}
	private IEnumerator setModelRoot()
	{
		yield return 0; 
		modelRoot = CommonModel.getLocalObj();
	}
	
	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		UniqueComponent< MenuController >.Instance.back();
	}
}
