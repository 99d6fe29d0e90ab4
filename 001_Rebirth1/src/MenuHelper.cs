using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Model;

/// <summary>
/// Helpers shared by the menu screens: sprite names by rarity, element and rank, label texts,
/// the menu history, the common error dialog, and the flags kept in PlayerPrefs.
/// </summary>
public static class MenuHelper
{
	private const string Key_LoginBonusShowedDate	= "LoginBonusShowedDate";
	private const string Key_APAllReceipt			= "APAllReceipt";

	/// <summary>Text colour of a cost the player cannot pay.</summary>
	public static readonly Color BackGround_Color_Red = new Color(1.0f, 0.23f, 0.23f, 1.0f);

	/// <summary>One support skill slot of a supporter card.</summary>
	[Serializable]
	public class SupportSkillChunk
	{
		public GameObject	root;
		public GameObject	icon;
		public UILabel		name;
		public UILabel		description;
	}

	private static bool s_isAPAllReceipt = PlayerPrefs.GetInt(Key_APAllReceipt, 1) != 0;

	/// <summary>True when every cleared achievement reward has been received; UpdateAPWork stores it.</summary>
	public static bool IsAPAllReceipt
	{
		get { return s_isAPAllReceipt; }
		set { s_isAPAllReceipt = value; }
	}

	public static void UpdateAPWork()
	{
		PlayerPrefs.SetInt(Key_APAllReceipt, s_isAPAllReceipt ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>True while the achievement flag has never been stored, so it must be made from the list.</summary>
	public static bool IsCreateAPPlayerPrefs()
	{
		return !PlayerPrefs.HasKey(Key_APAllReceipt);
	}

	public static string LoginBonusShowedDate
	{
		get { return PlayerPrefs.GetString(Key_LoginBonusShowedDate, string.Empty); }
		set { PlayerPrefs.SetString(Key_LoginBonusShowedDate, value); PlayerPrefs.Save(); }
	}

	/// <summary>True when the login bonus was already shown on today's server date.</summary>
	public static bool IsShowedLoginBonus()
	{
		gv g = UniqueComponent<gv>.Instance;
		DateTime now = (g != null && g.Now != null) ? g.Now.DateTimeNow : DateTime.Now;
		return LoginBonusShowedDate == now.Date.ToString();
	}

	/// <summary>
	/// An event detail screen's banner (the campaign asset, or none) and detail text, with the
	/// collider sized to the text (880 wide) so the scroll view can drag it.
	/// </summary>
	public static void setEventDetail(UISprite banner, UILabel detail, BoxCollider detailCollider, EventInfo eventInfo)
	{
		if (!string.IsNullOrEmpty(eventInfo.CampaignAssetName)) {
			AssetBundleHelper.Instance.loadSprite(banner.gameObject, eventInfo.CampaignAssetName);
		} else {
			banner.spriteName = string.Empty;
		}
		detail.text = Localization.Get(eventInfo.Description.ToString());
		detail.MakePixelPerfect();
		var detailSize = detail.localSize;
		var size = detailCollider.size;
		var center = detailCollider.center;
		size.x = 880;
		size.y = detailSize.y;
		center.y = detailSize.y * 0.5f;
		detailCollider.size = size;
		detailCollider.center = center;
	}

	public static void changeSceneTitle()
	{
		NowLoading.Instance.hide();
		Rebirth1.Sys.cSceneManager.ChangeScene("CCS_Title", false, false);
	}

	public static GameObject processCommonError(int code, CommonErrorHelper.CompleteHandler handler)
	{
		NowLoading.Instance.hide();
		return CommonErrorHelper.process(code, handler);
	}

	//----- sprite names

	public static string getIconBgSpriteName(GameEnum.IconBackground background)
	{
		return "icon_bg" + (int)background;
	}

	/// <summary>Rarity N..Ssrp (1..8) falls into the five normal backgrounds, two grades each and Ssrp alone.</summary>
	public static string getIconBgSpriteName(GameEnum.Rarity rarity)
	{
		return getIconBgSpriteName(rarityToBackground(rarity));
	}

	public static string getIconBgSpriteName(GameEnum.Item itemType, GameEnum.Rarity rarity)
	{
		return getIconBgSpriteName(itemType, rarity, rarityToBackground(rarity));
	}

	/// <summary>Gil and gems use their own background; another item the one given, or its rarity's normal one when given zero.</summary>
	public static string getIconBgSpriteName(GameEnum.Item itemType, GameEnum.Rarity rarity, GameEnum.IconBackground background)
	{
		if (itemType == GameEnum.Item.Gil || itemType == GameEnum.Item.Crystal) {
			return getIconBgSpriteName(GameEnum.IconBackground.GilAndGem);
		}
		if (background == GameEnum.IconBackground.GilAndGem) {
			background = rarityToBackground(rarity);
		}
		return getIconBgSpriteName(background);
	}

	public static string getIconBgEffectSpriteName(GameEnum.IconBackground background)
	{
		return "icon_bg_eff" + (int)background;
	}

	private static GameEnum.IconBackground rarityToBackground(GameEnum.Rarity rarity)
	{
		int r = Mathf.Clamp((int)rarity, 1, 8);
		return GameEnum.IconBackground.NormalRarity1 + Mathf.Min((r - 1) / 2 + (r == 8 ? 1 : 0), 4);
	}

	public static string getRaritySpriteName(GameEnum.Rarity rarity)
	{
		return "ic_rare" + (int)rarity;
	}

	/// <summary>Shows as many rarity marks as the rarity's grade.</summary>
	public static void setRarity(GameObject[] marks, GameEnum.Rarity rarity)
	{
		for (int i = 0; i < marks.Length; i++) {
			marks[i].SetActive(i < (int)rarity);
		}
	}

	public static string getElementTypeSpriteName(GameEnum.Element element)
	{
		return "icon_mt" + (int)element;
	}

	public static string getElementTypeTextSpriteName(GameEnum.Element element)
	{
		return string.Format("ic_ele{0:0000}", (int)element);
	}

	public static string getRankSpriteName(long rank)
	{
		return "icon_rank_0" + rank;
	}

	public static string getMakoCompositionResultSpriteName(GameEnum.MakoCompositionRank rank)
	{
		return "icon_rank_0" + (int)rank;
	}

	public static string getMakoCompositionResultString(GameEnum.MakoCompositionRank rank)
	{
		return rank == GameEnum.MakoCompositionRank.None ? "-" : rank.ToString().Substring("Rank".Length);
	}

	public static string getMakoCompatibilitySpriteName(long compatibility)
	{
		return "ic_mako_compatibility" + compatibility;
	}

	public static string getMakoCompatibilityString(long compatibility)
	{
		return Localization.Get("Label_Common_MakoCompatibility" + compatibility);
	}

	/// <summary>Selection-order marks 1, 2, 3...</summary>
	public static string getItemSelectSpriteName(int number)
	{
		return "ic_select" + number;
	}

	/// <summary>Marks an equip icon as the preset-equip variant (in a preset but not equipped now).</summary>
	public static void setPresetEquip(GameObject equipMark, bool isPreset)
	{
		UISprite sprite = equipMark.GetComponent<UISprite>();
		if (sprite != null) {
			sprite.spriteName = isPreset ? "ic_equip_preset" : "ic_equip";
		}
	}

	public static void setEnableCanPressButton(UIButton button, bool isEnable)
	{
		button.isEnabled = isEnable;
	}

	//----- texts

	public static string getGilString(long gil)
	{
		return gil.ToString("#,0");
	}

	/// <summary>Red when the player holds less gil than the cost.</summary>
	public static Color getNecessaryCostTextColor(long cost)
	{
		return UniqueComponent<gv>.Instance.My.Gil < cost ? BackGround_Color_Red : Color.white;
	}

	/// <summary>Localized name of an enum member: key Label_Enum_TYPE_MEMBER.</summary>
	public static string getEnumString(Enum value)
	{
		return Localization.Get("Label_Enum_" + value.GetType().Name + "_" + value.ToString());
	}

	public static string getFavoriteString(bool favoritePrior)
	{
		return Localization.Get(favoritePrior ? "Label_Menu_Custom_TopMateria_FilterFavoriteOn" : "Label_Menu_Custom_TopMateria_FilterFavoriteOff");
	}

	public static string getMissionCategoryString(GameEnum.MissionCategory category)
	{
		return getEnumString(category);
	}

	public static string getLabelEventMissionPurpose(GameEnum.EventMenuType eventMenuType)
	{
		return Localization.Get("Label_EventMission_NowCount_" + eventMenuType.ToString());
	}

	/// <summary>Recovery time in seconds as seconds text with one decimal for tenths.</summary>
	public static string getRecoveryTime(long recoveryTime)
	{
		return (recoveryTime / 1000f).ToString("0.#");
	}

	/// <summary>How long ago a moment was, in the largest whole unit (days, hours, minutes).</summary>
	public static string getAgoText(DateTime date)
	{
		TimeSpan span = UniqueComponent<gv>.Instance.Now.DateTimeNow - date;
		if (span.TotalDays >= 1) {
			return string.Format(Localization.Get("Label_Common_DaysAgo"), (int)span.TotalDays);
		}
		if (span.TotalHours >= 1) {
			return string.Format(Localization.Get("Label_Common_HoursAgo"), (int)span.TotalHours);
		}
		return string.Format(Localization.Get("Label_Common_MinutesAgo"), Math.Max(0, (int)span.TotalMinutes));
	}

	/// <summary>Time left until the limit, in the largest whole unit; emptyText once it has passed.</summary>
	public static string getTimeLimitString(DateTime limit, DateTime now, string emptyText = "")
	{
		TimeSpan span = limit - now;
		if (span.Ticks <= 0) {
			return emptyText;
		}
		if (span.TotalDays >= 1) {
			return string.Format(Localization.Get("Label_Common_LimitDays"), (int)span.TotalDays);
		}
		if (span.TotalHours >= 1) {
			return string.Format(Localization.Get("Label_Common_LimitHours"), (int)span.TotalHours);
		}
		return string.Format(Localization.Get("Label_Common_LimitMinutes"), Math.Max(1, (int)span.TotalMinutes));
	}

	public static string trimStringSpace(string text)
	{
		return text.Replace(" ", string.Empty).Replace("\u3000", string.Empty).Trim();
	}

	public static string trimStringLineBreak(string text)
	{
		return text.Replace("\r", string.Empty).Replace("\n", string.Empty);
	}

	public static bool isSingleByteCharactersOnly(string text)
	{
		foreach (char c in text) {
			if (c > 0x7f) { return false; }
		}
		return true;
	}

	public static string getStringWeaponSkillDescription(IWeaponSkill skill, bool isShowValue = true)
	{
		string description = Localization.Get(skill.Description.ToString());
		return isShowValue ? string.Format(description, skill.SkillValue) : description;
	}

	public static string getStringBikeSkillDescription(IBikeSkill skill, bool isLocalize)
	{
		return isLocalize ? Localization.Get(skill.SkillDescription) : skill.SkillDescription;
	}

	public static string getStringMateriaSkillDescription(IMateriaSkill skill)
	{
		return Localization.Get(skill.EffectDescription.ToString());
	}

	public static string getAntiEnemyDescription(string description, bool isBike = false)
	{
		return string.IsNullOrEmpty(description) ? Localization.Get("Label_Custom_AntiEnemyDate_Empty") : Localization.Get(description);
	}

	public static string getAntiEnemyTarget(string target, bool isBike = false)
	{
		return string.IsNullOrEmpty(target) ? Localization.Get("Label_Custom_AntiEnemyDate_Empty") : Localization.Get(target);
	}

	//----- items

	public static List<Item> getGasolineRecoveryItemList(List<Item> items)
	{
		return items.FindAll((Item item) => item.TicketType == GameEnum.MaterialType.GasolineRecoveryItem);
	}

	public static List<Item> getSupporterRecoveryItemList(List<Item> items)
	{
		return items.FindAll((Item item) => item.TicketType == GameEnum.MaterialType.SupporterRecoveryItem);
	}

	public static long getGasolineRecoveryItemEffectValue(Item item)
	{
		return item.EffectValue;
	}

	/// <summary>A model of the item's kind that carries only the asset name, for loading its icon.</summary>
	public static IAssetBundleIcon getAssetBundleModel(GameEnum.Item itemType, string assetName)
	{
		IAssetBundleIcon model;
		switch (itemType) {
		case GameEnum.Item.Weapon:		model = new Weapon();		break;
		case GameEnum.Item.Bike:		model = new Bike();			break;
		case GameEnum.Item.Materia:		model = new Materia();		break;
		case GameEnum.Item.Supporter:	model = new Supporter();	break;
		default:						model = new Item();			break;
		}
		model.AssetName = assetName;
		return model;
	}

	public static GameEnum.Element convertSortTypeToElement(GridBase.SortType sortType)
	{
		int index = sortType <= GridBase.SortType.AttackElementNone ? sortType - GridBase.SortType.AttackElementPhysical : sortType - GridBase.SortType.DefenceElementPhysical;
		return (index >= (int)GameEnum.Element.Fire && index <= (int)GameEnum.Element.Holy) ? (GameEnum.Element)index : GameEnum.Element.None;
	}

	//----- support skills

	public static void setSupportSkill(SupportSkillChunk chunk, SupporterSkill skill)
	{
		chunk.root.SetActive(true);
		chunk.name.text = Localization.Get(skill.Name);
		chunk.description.text = Localization.Get(skill.Description);
		AssetBundleHelper.Instance.loadIcon(chunk.icon, skill);
	}

	public static void releaseSupportSkill(SupportSkillChunk chunk)
	{
		chunk.name.text = string.Empty;
		chunk.description.text = string.Empty;
		chunk.root.SetActive(false);
	}

	//----- menus, models and camera

	/// <summary>The history under a menu: Home, then the top menu of its group.</summary>
	public static List<string> getMenuStack(string menuName)
	{
		List<string> stack = new List<string>();
		if (menuName == MenuController.Menu_Home) {
			return stack;
		}
		stack.Add(MenuController.Menu_Home);
		string[] groups = {
			MenuController.Menu_Mission, MenuController.Menu_Friend, MenuController.Menu_Others,
			MenuController.Menu_Shop, MenuController.Menu_Address, MenuController.Menu_Roulette };
		foreach (string group in groups) {
			if (menuName != group && menuName.StartsWith(group)) {
				stack.Add(group);
				return stack;
			}
		}
		if (menuName != MenuController.Menu_Custom && menuName.StartsWith("Menu_Custom")) {
			stack.Add(MenuController.Menu_Custom);
		}
		return stack;
	}

	/// <summary>The history under the event mission select: Home, then the event's detail menu.</summary>
	public static List<string> getMenuStackBackToEventMission(GameEnum.EventMenuType eventMenuType)
	{
		List<string> stack = new List<string>();
		stack.Add(MenuController.Menu_Home);
		stack.Add(getEventDetailMenuName(eventMenuType));
		return stack;
	}

	public static string getEventDetailMenuName(GameEnum.EventMenuType eventMenuType)
	{
		switch (eventMenuType) {
		case GameEnum.EventMenuType.EventMission_BossDefeat:		return MenuController.Menu_Home_BossEventDetail;
		case GameEnum.EventMenuType.EventMission_Ranking:			return MenuController.Menu_Home_RankingEventDetail;
		case GameEnum.EventMenuType.EventMission_RankingResult:		return MenuController.Menu_Home_RankingEventFinalDetail;
		case GameEnum.EventMenuType.Campaign_CollaborationTicket:	return MenuController.Menu_Home_CollaborationTicket;
		default:													return MenuController.Menu_EventDetail;
		}
	}

	public static mbCommonModel2 getCommonModel2()
	{
		return UnityEngine.Object.FindObjectOfType<mbCommonModel2>();
	}

	/// <summary>Shows or hides the character model behind the menus.</summary>
	public static void visibleCharacter(bool isVisible)
	{
		mbCommonModel2 model = getCommonModel2();
		if (model != null) {
			model.setMode(isVisible ? eCommonModel2.CHARA : eCommonModel2.NONE);
		}
	}

	/// <summary>Turns the model camera off while a full-screen effect plays, and back on.</summary>
	public static void setCameraEnable(bool isEnable)
	{
		mbCommonModel2 model = getCommonModel2();
		if (model != null) {
			model.getLocalCamera().enabled = isEnable;
		}
	}
}
