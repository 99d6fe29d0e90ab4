/*
 * Runs the evolve-material step for the materia held in gv.CustomSelectedMateria. On entry it asks
 * the server for matching materia and lists them as clickable rows. Picking one opens a
 * confirmation that shows the base materia; if the picked row is equipped, an extra warning window
 * comes first. Confirming sends the evolve request with the base, the chosen material and Ticket.
 * Success stores the result in gv.ComposedMateriaResult and plays a direction animation, which
 * ends on timeout, a click or Back and then opens the evolve result menu.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Rebirth1.Network;
using Rebirth1.Model;
using UnityEngine;
using UnityLibs;

/// <summary>
/// メニュー: 魔晶石強化(進化)素材.
/// </summary>
public partial class UI_Custom_Materia_EvolveMaterial : MenuContents, IGetMateriaListListener, EvolveMateriaListener.IEventListener
{
	[SerializeField]
	private GameObject scrollView;
	
	[SerializeField]
	private GameObject evolveMaterialParent;
	
	[SerializeField]
	private GameObject feverParent;
	
	[SerializeField]
	private Vector3 feverPosition;
	
	[SerializeField]
	private GameObject direction;
	
	/// <summary>
	/// Length of the direction in seconds. Update compares it with the stopwatch in milliseconds,
	/// so the default 10 ends the animation at 10000 ms.
	/// </summary>
	[SerializeField]
	private float directionSecond = 10;

	private Materia BaseMateria { get; set; }

	private Materia AddMateria { get; set; }

	/// <summary>
	/// Cleared on entry and passed unchanged to both the evolve request and the direction object.
	/// </summary>
	private Item Ticket { get; set; }

	/// <summary>
	/// True from startDirection until endDirection. Update and onClick_Back check it so that input
	/// ends the animation instead of acting on the menu.
	/// </summary>
	private bool IsRunDirection { get; set; }

	private GameObject DirectionObject { get; set; }

	private Stopwatch DirectionStopwatch { get; set; }

	/// <summary>
	/// Created on the first equipped-material click and then reused, with only its message and data
	/// replaced.
	/// </summary>
	private GameObject MateriaEquipWeaponWindow { get; set; }

	/// <summary>
	/// product activate.
	/// </summary>
	/// <param name="handler">product activate End event handler</param>
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		// Back presses now go to onClick_Back, which first ends a running direction or hides the
		// warning window before leaving the menu.
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		BaseMateria = UniqueComponent<gv>.Instance.CustomSelectedMateria;
		// Clearing the previous choice keeps a material from an earlier visit from being sent
		// before a new row is clicked.
		AddMateria = null;
		Ticket = null;
		
		this.createCommonObject();
		// The result arrives in onGetMateriaList, and the screen fades in only there.
		RequestHelper.getSameMateriaList(this, UniqueComponent<gv>.Instance.CustomSelectedMateria);
	}
	
	/// <summary>
	/// product leave.
	/// </summary>
	/// <param name="handler">product leave End event handler</param>
	public override void onLeave(CompleteEventHandler handler)
	{
		// Item rows and the fever object are children created at runtime, so they are destroyed on
		// leave and rebuilt on the next entry.
		base.destroyAllChilds(this.evolveMaterialParent);
		base.destroyAllChilds(this.feverParent);
		base.onLeave(handler);
	}

	/// <summary>
	/// Process of each frame.
	/// </summary>
	private void Update()
	{
		if (IsRunDirection)
		{
			// If the direction time has passed or screen click.
			if ((DirectionStopwatch != null && DirectionStopwatch.ElapsedMilliseconds >= directionSecond * 1000) ||
				Input.GetMouseButtonDown(0))
			{
				endDirection();
			}
		}
	}
	/// <summary>
	/// Create object of screen.
	/// </summary>
	private void createCommonObject()
	{
		base.destroyAllChilds(this.feverParent);
		// FEVER
		UI_Fever.create(this.feverParent, this.feverPosition, null);
	}

	/// <summary>
	/// SetData SameMateriaList.
	/// </summary>
	/// <param name="list">list SameMateriaList</param>
	public void onGetMateriaList(List<Materia> list)
	{
		Logger.info("===call onGetMateriaList===");
		// A response that arrives after the menu has been deactivated is dropped, so no rows are
		// built on a hidden screen.
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		
		// Rows are cleared first so a repeated response replaces the list instead of adding to it.
		// An empty list leaves no rows but still fades in.
		this.destroyAllChilds(this.evolveMaterialParent);
		foreach (Materia materia in list)
		{
			UI_MateriaEvolveMaterialItem.create(this.evolveMaterialParent, this.gameObject, materia);
		}
		
		NGUIUtils.resetScroll(this.scrollView, this.evolveMaterialParent);
		startFadeIn();
	}
	
	/// <summary>
	/// Exec click on back button.
	/// </summary>
	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		
		// Back is checked in three layers, in order. A running animation is skipped, which still
		// moves on to the result menu. Otherwise an open warning window is closed. Otherwise the
		// menu is left.
		if (IsRunDirection)
		{
			endDirection();
		}
		else if (this.MateriaEquipWeaponWindow != null && this.MateriaEquipWeaponWindow.activeSelf)
		{
			this.MateriaEquipWeaponWindow.SetActive(false);
		}
		else
		{	
			UniqueComponent<MenuController>.Instance.back();
		}
	}
	
	/// <summary>
	/// Exec click on MateriaEvolveMaterialItem.
	/// </summary>
	/// <param name="materia">Materia data</param>
	public void onClick_MateriaEvolveMaterialItem(Materia materia)
	{	
		Logger.info("onClick_MateriaEvolveMaterialItem() materia.Id=" + materia.Id);
		AddMateria = materia;
		
		// An equipped material needs an extra step. The window's execute button calls
		// onClick_MateriaEquipWeaponWindowExecute, which leads to the same confirm dialog as an
		// unequipped pick.
		if (AddMateria.IsEquipped)
		{
			string text = string.Format(Localization.Get("Message_Menu_Custom_Materia_Common_WeaponEquipedWarning"),
				Localization.Get(this.AddMateria.Name),
				this.AddMateria.Level);
			string buttonLabel = Localization.Get("Label_Menu_Custom_Materia_Common_WindowButtonSelect");
			
			if (this.MateriaEquipWeaponWindow == null)
			{	
				this.MateriaEquipWeaponWindow = UI_MateriaEquipWeaponWindow.create(this.gameObject, gameObject, AddMateria, text, buttonLabel);
			}
			else
			{
				UI_MateriaEquipWeaponWindow component = this.MateriaEquipWeaponWindow.GetComponent<UI_MateriaEquipWeaponWindow>();
				component.setMessage(text, buttonLabel);
				component.setData(AddMateria);
			}
		}
		else
		{
			this.evolveMateriaConfirm();
		}
	}

	/// <summary>
	/// Exec click on MateriaEquipWeaponWindowExecute.
	/// </summary>
	public void onClick_MateriaEquipWeaponWindowExecute()
	{
		evolveMateriaConfirm();
	}
	
	/// <summary>
	/// Confirms the evolve with the chosen material; Ok sends it through onSelectedEvolveConfirm.
	/// </summary>
	private void evolveMateriaConfirm()
	{
		// The dialog shows the base materia's name, level, rarity and flags, not those of the
		// chosen material.
		Materia baseMateria = UniqueComponent<gv>.Instance.CustomSelectedMateria;
		UniqueComponent<IconMessageBox>.Instance.open(string.Empty,
			string.Format(Localization.Get("Message_Menu_Custom_Materia_EvolveMaterial_Check"), Localization.Get(baseMateria.Name), baseMateria.Level),
			IconMessageBox.Kind.Ok, onSelectedEvolveConfirm);
		UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Materia, baseMateria, baseMateria.Rarity);
		UniqueComponent<IconMessageBox>.Instance.setIconInfo(baseMateria.IsEquipped, baseMateria.Protected, baseMateria.IsNew, false);
	}
	
	/// <summary>
	/// servler request MateriaEvolve.
	/// </summary>
	private void evolveMateria()
	{
		// The base is read again from gv right before sending, so the request and the later
		// direction use the current selection.
		BaseMateria = UniqueComponent<gv>.Instance.CustomSelectedMateria;
		
		RequestHelper.evolveMateria(this, BaseMateria, AddMateria, Ticket);
	}
	
	/// <summary>
	/// SetData and Start Evolve MateriaDirection.
	/// </summary>
	/// <param name="response">response Evolve Materia</param>
	public void onEvolveMateria(EvolveMateriaResponse response)
	{
		Logger.info("===call onEvolveMateria===");
		
		// Stored in gv so the result menu opened by endDirection can read it; that menu then makes
		// it the new selected materia.
		UniqueComponent<gv>.Instance.ComposedMateriaResult = response.EvolveMateria;
		this.startDirection(response);
	}
	
	/// <summary>
	/// Start EvolveMateriaDirection.
	/// </summary>
	/// <param name="response">response Evolve Materia</param>
	private void startDirection(EvolveMateriaResponse response)
	{
		IsRunDirection = true;
		// The menu camera is turned off and the global filter shown while the direction plays.
		// endDirection undoes both in the opposite order.
		MenuHelper.setCameraEnable(false);
		UniqueComponent<GlobalFilter>.Instance.show(true);

		this.DirectionObject = DirectionEvolutionBike.create(this.direction, BaseMateria, AddMateria, response, Ticket);
		// A new stopwatch for each run starts the timeout from zero for every evolve.
		DirectionStopwatch = new Stopwatch();
		DirectionStopwatch.Start();
	}
	
	/// <summary>
	/// End EvolveMateriaDirection.
	/// </summary>
	private void endDirection()
	{
		DirectionStopwatch.Stop();
		
		Destroy(DirectionObject);
		UniqueComponent<GlobalFilter>.Instance.hide();
		MenuHelper.setCameraEnable(true);
		IsRunDirection = false;
		
		// Every way of ending the animation (timeout, click or Back) comes through here to the
		// result menu.
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_ResultEvolve", true);
	}

	/// <summary>
	/// Failed EvolveMateria.
	/// </summary>
	/// <param name="errorCode">errorCode</param>
	public void onEvolveMateriaFailed(int errorCode)
	{
		Logger.error("===call onEvolveMateriaFailed===");
		switch (errorCode)
		{
			case 40: // ギルが不足しています
				// This code only gets an OK message; unlike the default branch, there is no retry.
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Gil_Not_Enough"),
					MessageBox.Kind.Ok);
				break;
			default:
				// Other codes go to the shared handler. Title returns to the title scene, and
				// Retry sends the same evolve request again with the current base and material.
				MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
					if (type == CommonErrorHelper.Type.Title)
					{
						MenuHelper.changeSceneTitle();
					}
					else if (type == CommonErrorHelper.Type.Retry)
					{
						this.evolveMateria();
					}
				});
				break;
		}
	}

	/// <summary>
	/// Exec Selected MessageBox.
	/// </summary>
	/// <param name="selected">selected</param>
	private void onSelectedEvolveConfirm(IconMessageBox.Selected selected)
	{
		// Any other result only closes the dialog and keeps the current material choice.
		if (selected == IconMessageBox.Selected.Ok)
		{
			this.evolveMateria();
		}
	}
}
