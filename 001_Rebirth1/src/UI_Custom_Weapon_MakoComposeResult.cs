/*
 * Shows the result of a mako composition by comparing the weapon before composition
 * (gv.CustomSelectedWeapon) with the weapon after it (gv.MakoComposeWeaponResult). It finds a
 * composition parameter that is new in the result and rebuilds a weapon status panel on the mako
 * tab, passing that id in. It also loads a 3D model of the resulting weapon. Confirming, or
 * pressing the common back button, stores the result as the selected weapon and returns to the
 * compose screen.
 */
using System.Collections;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityEngine;
using UnityLibs;

public class UI_Custom_Weapon_MakoComposeResult : MenuContents
{
	[SerializeField]
	private GameObject weaponStatusParent;

	private UI_WeaponStatus weaponStatus;
	[SerializeField]
	private GameObject success;
	private mbCommonModel2 CommonModel;

	private Weapon SelectedWeaponData { get; set; }
	private Weapon ResultWeaponData { get; set; }
	private long AddMakoComposeParamId { get; set; }
	
	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		this.SelectedWeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
		this.ResultWeaponData = UniqueComponent<gv>.Instance.MakoComposeWeaponResult;
		this.AddMakoComposeParamId = 0L;
		
		// Picks the first parameter in the result that has a positive Id not present in the old
		// weapon. For example, old ids {4, 7} and new ids {4, 7, 9} give 9. If there is no such
		// parameter, the value stays 0.
		foreach (Weapon.WeaponMakoCompositionParam param in this.ResultWeaponData.MakoCompositionParams)
		{
			if (param.Id > 0) {
				Weapon.WeaponMakoCompositionParam param_other = this.SelectedWeaponData.MakoCompositionParams.Find(x => x.Id == param.Id);
				
				if (param_other == null) {
					this.AddMakoComposeParamId = param.Id;

					break;
				}
			}
		}

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Confirm);
		this.setWeaponData();
		this.startFadeIn();
	}


	/// <summary>
	/// Switches the shared common model back to NONE before leaving, so the weapon model does not
	/// stay displayed.
	/// </summary>
	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		this.CommonModel.setMode(eCommonModel2.NONE);

		base.onLeave(handler);
	}


	private void setWeaponData()
	{
		// Removes any earlier status panel so that re-entering does not stack copies.
		destroyAllChilds(this.weaponStatusParent);

		GameObject go = UI_WeaponStatus.create(base.gameObject,
		                                       this.weaponStatusParent,
		                                       this.ResultWeaponData,
		                                       Rebirth1.Network.PreCompositionResponse.PreWeaponValue.create(this.SelectedWeaponData, this.ResultWeaponData),
		                                       false,
		                                       false,
		                                       false,
		                                       UI_WeaponStatus.DefaultTab.MakoStatus,
		                                       this.AddMakoComposeParamId,
		                                       0);
		this.weaponStatus = go.GetComponent<UI_WeaponStatus>();
		go.transform.localPosition = Vector3.zero;

		this.success.gameObject.SetActive (UniqueComponent<gv>.Instance.IsGreatSuccess);

		this.CommonModel = MenuHelper.getCommonModel2();
		this.CommonModel.setMode(eCommonModel2.WEAPON);
		this.CommonModel.setWeapon(this.ResultWeaponData.WeaponId, true);
		StartCoroutine(setModel(CommonModel));
	}
	
	
	/// <summary>
	/// Keeps the model camera disabled while the model loads. The do-while loop waits at least one
	/// frame and then polls isLoading once per frame. After loading, it fetches the camera again,
	/// sets its normalized viewport rect, and turns the model 180 degrees about the Y axis.
	/// </summary>
	public static IEnumerator setModel(mbCommonModel2 CommonModel)
	{
		Camera cam = CommonModel.getLocalCamera();
		cam.enabled = false;
		
		do
		{
			yield return null;
		} while (CommonModel.isLoading());
		
		cam = CommonModel.getLocalCamera();
		cam.enabled = true;
		
		GameObject rot = CommonModel.getLocalRotObj();
		
		cam.rect = new Rect(0.64f, 0.27f, 0.53f, 0.6f);
		rot.transform.eulerAngles = new Vector3(0, 180f, 0);
	}


	/// <summary>
	/// Writing the result into CustomSelectedWeapon means the compose screen's onEnter reads the
	/// updated weapon. The menu stack is popped back to the compose menu before that menu is
	/// selected again.
	/// </summary>
	public void onClick_Confirm()
	{
		Logger.info ("Click => onClick_Confirm");
		
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = this.ResultWeaponData;
		
		UniqueComponent<MenuController>.Instance.popMenuStack ("Menu_Custom_Weapon_MakoCompose");
		UniqueComponent<MenuController>.Instance.select ("Menu_Custom_Weapon_MakoCompose", false);
	}
}
