using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Rebirth1.Model;
using UnityEngine;
using Xunit;

// The custom screens' jobs from the main menu, each on a new user whose extra rows are seeded in the server stand-in's state
// (the starting weapon and bike are made by create_character as for any new user), then the rules the jobs rest on.
public class CustomScreenTests
{
	// a weapon of kind 5 at its limit level (over-limit is next), with 3 mako frames of which one is filled
	const string Weapon = "{\"id\":901,\"weapon_id\":5,\"name\":\"5\",\"level\":10,\"limit_level\":10,\"strengthen_limit\":50,\"rarity\":3,\"mako_composition_limit_count\":5,\"mako_composition_limit_frame_count\":3,\"mako_composition_frame_count\":1,"
		+ "\"mako_composition_param\":[{\"id\":11,\"composition_name\":\"\",\"element\":1,\"effect_value\":5,\"composition_rank\":1},{\"id\":0,\"composition_name\":\"\",\"element\":0,\"effect_value\":0,\"composition_rank\":0},{\"id\":0,\"composition_name\":\"\",\"element\":0,\"effect_value\":0,\"composition_rank\":0}]}";

	// another of kind 5 at the same level, with no mako frame filled
	static readonly string Spare = Weapon.Replace("\"id\":901", "\"id\":902").Replace("\"mako_composition_frame_count\":1", "\"mako_composition_frame_count\":0");

	static string Materia(int id, int level, int element = 0, int isEvolve = 0, bool equipped = false)
	{
		return "{\"id\":" + id + ",\"materia_id\":7,\"name\":\"7\",\"level\":" + level + ",\"max_level\":5,\"rarity\":2,\"element\":" + element + ",\"sell_price\":100,\"strengthen_cost\":30,\"strengthen_add_exp\":10,\"strengthen_add_exp_same_element\":15,\"is_evolve\":" + isEvolve + ",\"is_equipped\":" + (equipped ? 1 : 0) + "}";
	}

	static string Item(int id, int useType, int materialType, int count, int price = 0, int catalyst = 0)
	{
		return "{\"id\":" + id + ",\"item_id\":\"" + id + "\",\"name\":\"" + id + "\",\"use_type\":" + useType + ",\"material_type\":" + materialType + ",\"count\":" + count + ",\"price\":" + price + ",\"rarity\":1,\"catalyst_id\":" + catalyst + ",\"need_count\":1,\"creatable_equipment_material_name\":0,\"creatable_equipment_name\":0}";
	}

	// A new user (the device id of a fresh data folder) whose state already holds the given rows; the server stand-in gives them every column.
	static GameServer SeededWithRows(out string data, string weapons = "", string bikes = "", string materia = "", string items = "", string unlockWeapons = "", string unlockBikes = "") { return SeededWithRows(out data, out _, weapons, bikes, materia, items, unlockWeapons, unlockBikes); }

	static GameServer SeededWithRows(out string data, out string state, string weapons = "", string bikes = "", string materia = "", string items = "", string unlockWeapons = "", string unlockBikes = "")
	{
		var tables = new JsonObject {
			["user_weapon"] = JsonNode.Parse("[" + weapons + "]"), ["user_bike"] = JsonNode.Parse("[" + bikes + "]"),
			["user_materia"] = JsonNode.Parse("[" + materia + "]"), ["user_item"] = JsonNode.Parse("[" + items + "]"), ["unlock_weapon"] = JsonNode.Parse("[" + unlockWeapons + "]"), ["unlock_bike"] = JsonNode.Parse("[" + unlockBikes + "]") };
		return Seeded.Server(new JsonObject { ["gil"] = 100000 }, tables, out data, out state);
	}

	// Boots the seeded user to the main menu and opens the custom menu's equipment screen.
	static void ToCustom(GameServer server, string data)
	{
		Game.Boot(server.Url, data);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Custom");
		Tap("TutorialMessageBox", "onClick_Window");
	}

	static void Tap(string obj, string handler, int frames = 150)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	static string Message(string box = "MessageBox")
	{
		return GameObject.Find(box).transform.Find("message").GetComponent<UILabel>().text;
	}

	static string Label(string menu, string child)
	{
		return GameObject.Find(menu).GetComponentsInChildren<UILabel>(true).First(l => l.name == child).text;
	}

	// the texts of a screen's labels shown (active) whose names start so
	static string[] Shown(string menu, string name)
	{
		return GameObject.Find(menu).GetComponentsInChildren<UILabel>().Where(l => l.name.StartsWith(name) && !l.name.Contains("AddValue")).Select(l => l.text).ToArray();
	}

	// a list row's rarity mark
	static string Rarity(string row)
	{
		return GameObject.Find(row).transform.Find("rarity").GetComponent<UISprite>().spriteName;
	}

	// the execute button's face shown: of its three (enough, short with a ticket, short), the one the screen leaves active
	static string Face(string menu)
	{
		return GameObject.Find(menu).GetComponentsInChildren<UISprite>().Single(s => s.name.StartsWith("buttonSpriteList")).name;
	}

	static UIButton Button(string menu, string child)
	{
		return GameObject.Find(menu).GetComponentsInChildren<UIButton>(true).First(b => b.name == child);
	}

	static bool Sent(GameServer server, string endpoint)
	{
		return server.Log.Any(l => l.Contains("/" + endpoint + " ") && l.EndsWith("-> 0"));
	}

	// A tap on the screen ends an effect before its time (the screens' Update), then the result screen opens.
	static void SkipEffect(string result)
	{
		EngineHost.Tap();
		Assert.True(Game.StepUntil(() => GameObject.Find(result) != null, 300), result + " did not open");
		Game.StepUntil(() => false, 30); // the screen shows its model a frame after it opens
	}

	// two materials an unlock row names (items 731 and 732, 2 and 1 of them), which the user holds 3 and 1 of
	const string Materials = ",\"item_id_1\":\"731\",\"create_material_count_1\":2,\"item_id_2\":\"732\",\"create_material_count_2\":1}";
	static readonly string Held = Item(731, 1, 1, 3) + "," + Item(732, 1, 1, 1);

	// The create screen's material icons, each one's need and have counts.
	static string Needed(string menu)
	{
		return string.Join(" ", GameObject.Find(menu).GetComponentsInChildren<UI_CreateMaterialItem>().Select(m => m.transform.Find("needCount").GetComponent<UILabel>().text + "/" + m.transform.Find("currentCount").GetComponent<UILabel>().text));
	}

	// A bike is created from the create list (its sort label set), its two materials shown, its result confirmed, and the new bike equipped.
	[Fact]
	public void ABikeIsCreatedThenEquipped()
	{
		using (GameServer server = SeededWithRows(out string data, unlockBikes: "{\"id\":651,\"bike_id\":4,\"name\":\"4\",\"rarity\":2,\"is_create\":1,\"create_cost\":100,\"hit_point\":900" + Materials, items: Held)) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_BikeBox");
			Tap("Menu_Custom_TopBike", "onClick_Sort");
			Assert.Equal(new[] { "Label_SortFilterWindow_FilterFavorite", "Label_SortFilterWindow_FilterOff", "Label_SortFilterWindow_FilterStrengthen", "Label_SortFilterWindow_FilterOff" },
				new[] { "filterTitleLabel1", "filterLabel1", "filterTitleLabel2", "filterLabel2" }.Select(l => Label("UI_SortFilterWindow", l)));
			Tap("UI_SortFilterWindow", "onClick_Filter1", 5);
			Assert.Equal("Label_SortFilterWindow_FilterOn", Label("UI_SortFilterWindow", "filterLabel1"));
			Tap("UI_SortFilterWindow", "onClick_Decide");
			Tap("Menu_Custom_TopBike", "onClick_CreateBike");
			Assert.Equal("Label_Sort_Rarity", Label("Menu_Custom_Bike_CreateList", "sortLabel"));
			Tap("UI_BikeItem_651", "onClick_BikeItem");
			Assert.Equal("2/3 1/1", Needed("Menu_Custom_Bike_Create"));
			Tap("Menu_Custom_Bike_Create", "onClick_Execute", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "create_bike"));
			SkipEffect("Menu_Custom_Bike_ResultCreate");
			Tap("Menu_Custom_Bike_ResultCreate", "onClick_Confirm");
			Tap("Menu_Custom_Bike_CreateList", "onClick_Back");
			string made = gv.Instance.CreateBikeResult.Id;
			Tap("UI_BikeItem_" + made, "onClick_BikeItem");
			Tap("Menu_Custom_Bike_Selected", "onClick_Equip", 10);
			Tap("UI_BikeStatusComparison", "onClick_Change");
			Assert.True(Sent(server, "change_equip_bike"));
			Assert.Equal(made, gv.Instance.My.EquipBikeId);
		}
	}

	// with one of the user's two strengthen tickets (use_type 6, GameEnum.MaterialType 7: StrengthenTicket), which the strengthen spends;
	// the bike's and the weapon's screens show the execute button's face for enough (the preview costs nothing and needs no material)
	[Fact]
	public void TheEquippedWeaponIsStrengthenedWithATicket()
	{
		using (GameServer server = SeededWithRows(out string data, out string state, items: Item(705, 6, 7, 2))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_EquipBikeStrengthen", 300);
			Assert.Equal("buttonSpriteList1", Face("Menu_Custom_Bike_Strengthen"));
			Tap("Menu_Custom_Bike_Strengthen", "onClick_Back");
			Tap("Menu_Custom_ChangeEquip", "onClick_EquipWeaponStrengthen", 300);
			Assert.Equal("buttonSpriteList1", Face("Menu_Custom_Weapon_Strengthen"));
			Tap("Menu_Custom_Weapon_Strengthen", "onClick_Execute", 30);
			Tap("Menu_Custom_Weapon_Strengthen", "onClick_SelectStrengthenTicket", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "strengthen_weapon"));
			Assert.Equal("1", Seeded.Record(state)["tables"]["user_item"][0]["count"].ToString());
			SkipEffect("Menu_Custom_Weapon_ResultStrengthen");
		}
	}

	// it shows the two materials its unlock names and costs the unlock's create_cost: the user's 100000 gil pay once, a second is refused
	[Fact]
	public void AWeaponIsCreatedFromItsUnlockForItsCost()
	{
		using (GameServer server = SeededWithRows(out string data, out string state, unlockWeapons: "{\"id\":601,\"weapon_id\":6,\"name\":\"6\",\"level\":1,\"limit_level\":10,\"rarity\":2,\"is_create\":1,\"create_cost\":60000" + Materials, items: Held)) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
			Tap("Menu_Custom_TopWeapon", "onClick_CreateWeapon");
			Tap("Menu_Custom_Weapon_CreateList", "onClick_Back"); // one Back leaves the list (its old sort window is shut)
			Assert.Equal("Menu_Custom_TopWeapon", MenuController.Instance.CurrentMenuName);
			Tap("Menu_Custom_TopWeapon", "onClick_CreateWeapon");
			Assert.Equal("ic_rare2", Rarity("UI_WeaponItem_601"));
			Tap("UI_WeaponItem_601", "onClick_WeaponItem");
			Assert.Equal("2/3 1/1", Needed("Menu_Custom_Weapon_Create"));
			Tap("Menu_Custom_Weapon_Create", "onClick_Execute", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "create_weapon"));
			SkipEffect("Menu_Custom_Weapon_ResultCreate");
			Assert.Equal("6", gv.Instance.CreateWeaponResult.WeaponId); // the unlock row's weapon kind
			Assert.Equal("40,000", GameObject.Find("UI_TopPlayerStatus").transform.Find("gilValue").GetComponent<UILabel>().text);

			Tap("Menu_Custom_Weapon_ResultCreate", "onClick_Confirm");
			Tap("UI_WeaponItem_601", "onClick_WeaponItem");
			Tap("Menu_Custom_Weapon_Create", "onClick_Execute", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.Equal("Error_Gil_Not_Enough", Message());
			Assert.Equal(40000, (long)Seeded.Record(state)["user"]["gil"]);
		}
	}

	[Fact]
	public void AWeaponIsDecomposed()
	{
		// the weapon's row lists what taking it apart gives: three of material 44
		string weapon = Weapon.Replace("{\"id\":901,", "{\"id\":901,\"decompose_material\":[{\"item_id\":\"44\",\"name\":44,\"count\":3,\"rarity\":1,\"icon_background\":0,\"asset_bundle_name\":\"\"}],");
		using (GameServer server = SeededWithRows(out string data, weapons: weapon)) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
			Tap("UI_WeaponItem_901", "onClick_WeaponItem");
			Tap("Menu_Custom_Weapon_Selected", "onClick_Decomposition");
			Tap("Menu_Custom_Weapon_Decomposition", "onClick_Execute", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "decompose_weapon"));
			Assert.Contains(GameObject.Find("Menu_Custom_Weapon_ResultDecomposition").GetComponentsInChildren<UILabel>(true), l => l.name == "name" && l.text == "44");
			// the user had none of it: the material box lists the new row by its name
			Tap("Menu_Custom_Weapon_ResultDecomposition", "onClick_Confirm");
			Tap("GlobalMenuController", "onClick_GlobalMenu_Custom");
			Tap("Menu_Custom_ChangeEquip", "onClick_ItemBox");
			Assert.Equal("44", Label("Menu_Custom_TopMaterial", "name"));
		}
	}

	// The equipped and the protected bike's decompose buttons are off, their reasons shown; a spare bike's materials are listed and it is taken apart.
	[Fact]
	public void OnlyASpareBikeIsDecomposed()
	{
		string bike = "{\"id\":951,\"bike_id\":3,\"name\":\"3\",\"decompose_material\":[{\"item_id\":\"44\",\"name\":44,\"count\":3,\"rarity\":1,\"icon_background\":0,\"asset_bundle_name\":\"\"}]}";
		using (GameServer server = SeededWithRows(out string data, bikes: bike + "," + bike.Replace("951,", "952,\"protected\":1,"))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_BikeBox");
			foreach (string id in new[] { gv.Instance.My.EquipBikeId, "952", "951" }) {
				Tap("UI_BikeItem_" + id, "onClick_BikeItem");
				Tap("Menu_Custom_Bike_Selected", "onClick_Decomposition");
				Assert.Equal(id == "951", Button("Menu_Custom_Bike_Decomposition", "buttonDecomposition").isEnabled);
				if (id != "951") {
					Assert.Equal(id == "952" ? "Label_Menu_Custom_State_Protected" : "Label_Menu_Custom_State_Equipment", Label("Menu_Custom_Bike_Decomposition", "buttonStateLabel"));
					Tap("Menu_Custom_Bike_Decomposition", "onClick_Back");
					Tap("Menu_Custom_Bike_Selected", "onClick_Back");
				}
			}
			Assert.Single(GameObject.Find("Menu_Custom_Bike_Decomposition").GetComponentsInChildren<UI_DecomposeMaterialItem>());
			Tap("Menu_Custom_Bike_Decomposition", "onClick_Execute", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "decompose_bike"));
			Assert.NotNull(GameObject.Find("Menu_Custom_Bike_ResultDecomposition"));
		}
	}

	[Fact]
	public void AWeaponAtItsLimitGoesOverItWithASpareOfTheSameKind()
	{
		using (GameServer server = SeededWithRows(out string data, out string state, weapons: Weapon + "," + Spare)) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
			Tap("UI_WeaponItem_901", "onClick_WeaponItem");
			Tap("Menu_Custom_Weapon_Selected", "onClick_Strengthen", 200);
			Tap("Menu_Custom_Weapon_OverLimit", "onClick_SelectedMaterialWeapon");
			Assert.Equal("ic_rare3", Rarity("UI_WeaponItem_902"));
			Tap("UI_WeaponItem_902", "onClick_WeaponItem", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "over_limit_weapon"));
			SkipEffect("Menu_Custom_Weapon_ResultOverLimit");
			Assert.DoesNotContain(Seeded.Record(state)["tables"]["user_weapon"].AsArray(), w => w["id"].ToString() == "902"); // the spare is spent
		}
	}

	// Its status first: a tab shows its page and hides the others' (the special tab the weapon's skills), the mako composition count on every tab.
	[Fact]
	public void AFilledMakoFrameIsReleasedWithTheTool()
	{
		using (GameServer server = SeededWithRows(out string data, weapons: Weapon.Replace("{\"id\":901,", "{\"id\":901,\"weapon_skill_description_1\":5001,"), items: Item(703, 6, 16, 2))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
			string log = Game.Logged(() => {
				Tap("UI_WeaponItem_901", "onClick_WeaponItem");
				Tap("UI_WeaponStatus", "onClick_SpecialStatus", 5);
				Assert.Equal(new[] { "5001", "0", "0" }, Shown("UI_WeaponStatus", "weaponSkill"));
				Assert.Empty(Shown("UI_WeaponStatus", "attackPower"));
				Tap("UI_WeaponStatus", "onClick_MakoStatus", 5);
			});
			Assert.Equal(new[] { "Label_Menu_Custom_Weapon_MakoCompose_MakoCompose 1" }, Shown("UI_WeaponStatus", "makoComposition"));
			Assert.Empty(Shown("UI_WeaponStatus", "weaponSkill"));
			Assert.DoesNotContain("Exception:", log);
			Tap("Menu_Custom_Weapon_Selected", "onClick_MakoCompose");
			Tap("Menu_Custom_Weapon_MakoCompose", "onClick_Decompose");
			Tap("000_", "onClick_Decompose", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "mako_decompose_weapon"));
			Assert.Equal("Message_Menu_Custom_MakoDecompose_Result  Label_UI_MakoStatusItem_EffectAttackValue_1 5 1 3 1 3", Message());
		}
	}

	// The weapon box sorted by now, then by max materia slots shows the weapon's four slots: the first released (its materia's icon), the second released and empty (no icon), the others locked, the first joint;
	// the sort kept, the box opens again so. The weapon's materia screen: its first slot open, the user's materia listed; one goes in slot 1 and Back sends the change,
	// the slot's icon now the materia's; taken off, the box shows the slot empty.
	[Fact]
	public void AMateriaIsPutInAWeaponsFirstSlot()
	{
		using (GameServer server = SeededWithRows(out string data, out string state, weapons: Weapon.Replace("{\"id\":901,", "{\"id\":901,\"materia_release_1\":1,\"materia_release_2\":1,\"relesable_materia_num\":4,\"is_join_1\":1,\"materia_asset_bundle_name_1\":\"7\","), materia: Materia(801, 2).Replace("{\"id\":801,", "{\"id\":801,\"asset_bundle_name\":\"iMateria0007\","))) {
			ToCustom(server, data);
			string Slots() => string.Join(" ", new[] { "materiaIcon", "materiaSlotBack", "materiaSlotLock", "materiaSlotJoint" }.Select(n => string.Concat(GameObject.Find("UI_WeaponItem_901").GetComponentsInChildren<Transform>(true).Where(t => t.name.StartsWith(n)).Select(t => t.gameObject.activeInHierarchy ? 1 : 0))));
			string log = Game.Logged(() => {
				foreach (string sort in new[] { "Label_Sort_NowMateriaSlot", "Label_Sort_MaxMateriaSlot" }) {
					Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
					Tap("Menu_Custom_TopWeapon", "onClick_Sort");
					Tap("UI_SortFilterWindow", "onClick_Sort1", 5);
					GameObject.Find("UI_SortFilterWindow").GetComponentsInChildren<UI_FilterItem>().First(f => f.GetComponentInChildren<UILabel>().text == sort).SendMessage("onClick_Filter");
					Tap("UI_SortFilterWindow", "onClick_Decide");
					Assert.Equal("1000 1111 0011 100", Slots());
					Tap("Menu_Custom_TopWeapon", "onClick_Back");
				}
				Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
			});
			Assert.Equal("1000 1111 0011 100", Slots());
			Assert.DoesNotContain("Exception:", log);
			Tap("UI_WeaponItem_901", "onClick_WeaponItem");
			Tap("Menu_Custom_Weapon_Selected", "onClick_EquipMateria");
			Assert.Equal("5", Label("Menu_Custom_Weapon_ChangeMateria", "name"));
			Assert.Equal("Label_Menu_Custom_ChangeMateria_Level 10 10", Label("Menu_Custom_Weapon_ChangeMateria", "level"));
			Tap("Menu_Custom_Weapon_ChangeMateria", "onClick_MateriaSlot1", 10);
			Tap("000_801", "onClick_ChangeMateriaItem", 10);
			Assert.Equal("Label_CommonMenu_Level2", Label("Menu_Custom_Weapon_ChangeMateria", "materiaLevel1"));
			Tap("Menu_Custom_Weapon_ChangeMateria", "onClick_Back");
			Assert.True(Sent(server, "change_equip_materia"));
			Assert.Equal("Menu_Custom_Weapon_Selected", MenuController.Instance.CurrentMenuName);
			Assert.Equal("801", Seeded.Record(state)["tables"]["user_weapon"][0]["equipped_materia_id_1"].ToString());
			Assert.Equal("iMateria0007", Seeded.Record(state)["tables"]["user_weapon"][0]["materia_asset_bundle_name_1"].ToString());	// the slot's icon, the materia's
			// taken off again (the slot, its remove button, Back): the slot has no icon in the box
			Tap("Menu_Custom_Weapon_Selected", "onClick_EquipMateria");
			Tap("Menu_Custom_Weapon_ChangeMateria", "onClick_MateriaSlot1", 10);
			Tap("Menu_Custom_Weapon_ChangeMateria", "onClick_ChangeMateria_Off", 10);
			Tap("Menu_Custom_Weapon_ChangeMateria", "onClick_Back");
			Assert.Equal("0", Seeded.Record(state)["tables"]["user_weapon"][0]["equipped_materia_id_1"].ToString());
			Tap("Menu_Custom_Weapon_Selected", "onClick_Back");
			Assert.Equal("0000 1111 0011 100", Slots());
		}
	}

	// A mako stone (use_type 7) composed into the weapon with the first booster of the login's settings (material_type 15, item_id 801):
	// the support-item screen shows the preview (pre_composition), the composition spends the stone and the booster, the effect ends at a tap.
	[Fact]
	public void AMakoStoneIsComposedIntoAWeaponWithABooster()
	{
		using (GameServer server = SeededWithRows(out string data, weapons: Weapon, items: Item(811, 7, 0, 2, catalyst: 1) + "," + Item(801, 1, 15, 1))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
			Tap("UI_WeaponItem_901", "onClick_WeaponItem");
			Tap("Menu_Custom_Weapon_Selected", "onClick_MakoCompose");
			Tap("Menu_Custom_Weapon_MakoCompose", "onClick_StoneCompose");
			Tap("000_811", "onClick_SelectMaterialItem");
			Assert.True(Sent(server, "pre_composition"));
			Tap("Menu_Custom_Weapon_MakoComposeSupportItem", "onClick_SupportItem01", 30);
			Tap("Menu_Custom_Weapon_MakoComposeSupportItem", "onClick_Compose", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "mako_compose_weapon"));
			// a tap skips the effect, a later one ends it
			Assert.True(Game.StepUntil(() => { EngineHost.Tap(); return GameObject.Find("Menu_Custom_Weapon_MakoComposeResult") != null; }, 600));
		}
	}

	// The bike's status: its anti-enemy tab hides the base tab's values (a bike with none shows its description and period empty), the mako composition count on every tab.
	// A materia (catalyst_id 3) composed into a bike with no booster: the preview takes the materia's element, the composition spends the materia.
	[Fact]
	public void AMateriaIsComposedIntoABike()
	{
		string bike = "{\"id\":951,\"bike_id\":3,\"name\":\"3\",\"hit_point\":1000," + Weapon.Substring(Weapon.IndexOf("\"mako_composition_limit_count"));
		using (GameServer server = SeededWithRows(out string data, bikes: bike, materia: Materia(961, 1, element: 1).Replace("}", ",\"catalyst_id\":3}"))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_BikeBox");
			string log = Game.Logged(() => {
				Tap("UI_BikeItem_951", "onClick_BikeItem");
				Assert.Equal(new[] { "1000" }, Shown("UI_BikeStatus", "hitPoint"));
				Tap("UI_BikeStatus", "onClick_AntiEnemyStatus", 5);
			});
			Assert.DoesNotContain("Exception:", log);
			Assert.Empty(Shown("UI_BikeStatus", "hitPoint"));
			Assert.Equal(4, Shown("UI_BikeStatus", "antiEnemy").Length);
			Assert.Equal("Label_Custom_AntiEnemyDate_Empty", Shown("UI_BikeStatus", "antiEnemyDescription")[0]); // a blank description
			Assert.Equal(new[] { "Label_Custom_AntiEnemyDate_Empty", "Label_Custom_AntiEnemyDate_Empty" }, Shown("UI_BikeStatus", "antiEnemyStartDate").Concat(Shown("UI_BikeStatus", "antiEnemyEndDate"))); // no period
			Assert.Equal(new[] { "Label_Menu_Custom_Weapon_MakoCompose_MakoCompose 1" }, Shown("UI_BikeStatus", "makoComposition"));
			Tap("Menu_Custom_Bike_Selected", "onClick_MakoCompose");
			Tap("Menu_Custom_Bike_MakoCompose", "onClick_MateriaCompose");
			Tap("000_961", "onClick_SelectMateriaItem");
			Assert.True(Sent(server, "pre_composition"));
			Assert.Equal(new[] { "icon_mt1", "ic_ele0001" }, new[] { "elementIcon1", "elementTextIcon1" }.Select(i => GameObject.Find(i).GetComponent<UISprite>().spriteName)); // the materia's element
			Tap("Menu_Custom_Bike_MakoComposeSupportItem", "onClick_Compose", 30);
			Tap("IconMessageBox", "onClick_Yes");
			Assert.True(Sent(server, "mako_compose_bike"));
			Assert.True(Game.StepUntil(() => { EngineHost.Tap(); return GameObject.Find("Menu_Custom_Bike_MakoComposeResult") != null; }, 600));
		}
	}

	// the materia fed in is spent; the materia box counts the user's materia
	[Fact]
	public void AMateriaIsStrengthenedWithAnother()
	{
		using (GameServer server = SeededWithRows(out string data, out string state, materia: Materia(801, 1) + "," + Materia(802, 1))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_MateriaBox");
			Assert.Equal("Label_UI_CustomBox_Value 2 0", Label("Menu_Custom_TopMateria", "boxValue"));
			Tap("000_801", "onClick_SelectMateriaItem");
			Tap("Menu_Custom_Materia_Selected", "onClick_Strengthen");
			Tap("001_802", "onClick_StrengthenMateriaItem", 10);
			Tap("Menu_Custom_Materia_Strengthen", "onClick_Decide");
			Tap("Menu_Custom_Materia_StrengthenMaterial", "strengthenMateria", 30);
			Assert.True(Sent(server, "strengthen_materia"));
			SkipEffect("Menu_Custom_Materia_ResultStrengthen");
			Assert.Equal(new[] { "801" }, Seeded.Record(state)["tables"]["user_materia"].AsArray().Select(m => m["id"].ToString()));
			Tap("Menu_Custom_Materia_ResultStrengthen", "onClick_Confirm");
			Tap("Menu_Custom_Materia_Selected", "onClick_Back");
			Assert.Equal("Label_UI_CustomBox_Value 1 0", Label("Menu_Custom_TopMateria", "boxValue"));
		}
	}

	[Fact]
	public void AMateriaAtItsMaxLevelEvolvesWithAnother()
	{
		using (GameServer server = SeededWithRows(out string data, out string state, materia: Materia(803, 5, isEvolve: 1) + "," + Materia(804, 5))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_MateriaBox");
			Tap("000_803", "onClick_SelectMateriaItem");
			Tap("Menu_Custom_Materia_Selected", "onClick_Evolve");
			Tap("Menu_Custom_Materia_Evolve", "onClick_SelectMateria");
			Tap("UI_MateriaEvolveMaterialItem", "onClick_MateriaEvolveMaterialItem", 30);
			Tap("IconMessageBox", "onClick_Ok");
			Assert.True(Sent(server, "evolve_materia"));
			Assert.Equal(new[] { "803" }, Seeded.Record(state)["tables"]["user_materia"].AsArray().Select(m => m["id"].ToString())); // the copy fed in is spent
			SkipEffect("Menu_Custom_Materia_ResultEvolve");
		}
	}

	[Fact]
	public void AMateriaIsProtectedThenSold()
	{
		using (GameServer server = SeededWithRows(out string data, out string state, materia: Materia(801, 1) + "," + Materia(802, 1))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_MateriaBox");
			Tap("000_801", "onClick_SelectMateriaItem");
			Tap("Menu_Custom_Materia_Selected", "onClick_Favorite", 10);
			Tap("MessageBox", "onClick_Yes");
			Assert.True(Sent(server, "change_protected_materia"));
			Assert.Equal("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Result", Message());
			Assert.True(gv.Instance.CustomSelectedMateria.Protected);

			Tap("MessageBox", "onClick_Ok", 10);
			Tap("Menu_Custom_Materia_Selected", "onClick_Back");
			Tap("Menu_Custom_TopMateria", "onClick_SellMateria");
			Tap("001_802", "onClick_SelectMateriaItem", 10);
			Assert.Equal("100", Label("Menu_Custom_Materia_SellList", "sellMoney"));
			Tap("Menu_Custom_Materia_SellList", "onClick_Execute");
			Tap("Menu_Custom_Materia_SellCheck", "onClick_Yes");
			Assert.True(Sent(server, "sell_materia"));
			string[] left = GameObject.Find("Menu_Custom_Materia_SellList").GetComponentsInChildren<UI_SellMateriaItem>().Select(i => i.name).ToArray();
			Assert.Equal(new[] { "000_801" }, left);
			Assert.Equal(100100, (long)Seeded.Record(state)["user"]["gil"]); // its sell_price
		}
	}

	// An equipped materia picked for sale first shows the weapon holding it; picked from there, it is sold.
	[Fact]
	public void AnEquippedMateriaIsSoldAfterItsWarning()
	{
		using (GameServer server = SeededWithRows(out string data, weapons: Weapon.Replace("{\"id\":901,", "{\"id\":901,\"equipped_materia_id_1\":801,"), materia: Materia(801, 1, equipped: true) + "," + Materia(802, 1))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_MateriaBox");
			Tap("Menu_Custom_TopMateria", "onClick_SellMateria");
			Tap("000_801", "onClick_SelectMateriaItem", 30);
			Assert.Equal(new[] { "UI_WeaponItem_901" }, GameObject.Find("UI_MateriaEquipWeaponWindow").GetComponentsInChildren<UI_WeaponItem>().Select(i => i.name));
			Tap("UI_MateriaEquipWeaponWindow", "onClick_Execute", 10);
			Tap("Menu_Custom_Materia_SellList", "onClick_Execute");
			Tap("Menu_Custom_Materia_SellCheck", "onClick_Yes");
			Assert.True(Sent(server, "sell_materia"));
			Assert.Equal(new[] { "000_802" }, GameObject.Find("Menu_Custom_Materia_SellList").GetComponentsInChildren<UI_SellMateriaItem>().Select(i => i.name));
		}
	}

	// The material's detail tells the weapon it creates (kind 5, rarity 3, 2 owned), then some of it is sold.
	[Fact]
	public void SomeOfAMaterialIsSold()
	{
		string material = Item(702, 1, 1, 5, 10).Replace("\"creatable_equipment_material_name\":0,\"creatable_equipment_name\":0", "\"creatable_equipment_material_name\":702,\"creatable_equipment_name\":5,\"creatable_equipment_rarity\":3,\"creatable_equipment_asset_bundle_name\":\"w005\",\"creatable_equipment_item_type\":6,\"creatable_equipment_possession_count\":2");
		using (GameServer server = SeededWithRows(out string data, out string state, items: material)) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_ItemBox");
			var log = Game.Logged(() => Tap("000_702", "onClick_SelectMaterialItem"));
			Assert.False(log.Contains("Exception:"), log);
			Assert.True(GameObject.Find("Menu_Custom_Material_Selected").transform.Find("creatableParent").gameObject.activeSelf);
			Assert.Equal("Menu_Mission_CreatableMaterial 702", Label("Menu_Custom_Material_Selected", "creatableMaterialName"));
			Assert.Equal("5", Label("Menu_Custom_Material_Selected", "creatableEquipmentName"));
			Assert.Equal("2", Label("Menu_Custom_Material_Selected", "creatableEquipmentCount"));
			Assert.Equal(MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, GameEnum.Rarity.R), GameObject.Find("creatableEquipementIconBackground").GetComponent<UISprite>().spriteName);
			Tap("Menu_Custom_Material_Selected", "onClick_Sell");
			Tap("Menu_Custom_Material_Sell", "onClick_OnePlus", 5);
			Tap("Menu_Custom_Material_Sell", "onClick_Execute", 10);
			Tap("MessageBox", "onClick_Yes");
			Assert.True(Sent(server, "sell_material"));
			Assert.Equal("3", Label("Menu_Custom_TopMaterial", "count"));
			Assert.Equal(100020, (long)Seeded.Record(state)["user"]["gil"]); // two at its price of 10
		}
	}

	[Fact]
	public void SeveralMaterialsAreSoldAtOnce()
	{
		using (GameServer server = SeededWithRows(out string data, items: Item(702, 1, 1, 5, 10) + "," + Item(703, 1, 1, 3, 7))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_ItemBox");
			Tap("Menu_Custom_TopMaterial", "onClick_MultiSell");
			Tap("000_702", "onClick_TenPlus", 5);
			Tap("001_703", "onClick_OnePlus", 5);
			Assert.Equal(MenuHelper.getGilString(57), Label("Menu_Custom_Material_SellList", "totalSellPrice"));
			Tap("Menu_Custom_Material_SellList", "onClick_Execute", 10);
			Tap("MessageBox", "onClick_Yes");
			Assert.True(Sent(server, "sell_material"));
			Assert.Equal(new[] { "2" }, GameObject.Find("Menu_Custom_TopMaterial").GetComponentsInChildren<UI_SelectMaterialItem>().Select(i => i.transform.Find("count").GetComponent<UILabel>().text));
		}
	}

	// Refusals the screens make themselves, before any request: no spare weapon at the level, no release tool.
	[Fact]
	public void WeaponJobsWithoutTheirMaterialAreRefusedOnTheScreen()
	{
		using (GameServer server = SeededWithRows(out string data, weapons: Weapon + "," + Spare.Replace("\"level\":10,", "\"level\":1,"))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
			Tap("UI_WeaponItem_901", "onClick_WeaponItem");
			Tap("Menu_Custom_Weapon_Selected", "onClick_Strengthen", 200);
			Tap("Menu_Custom_Weapon_OverLimit", "onClick_SelectedMaterialWeapon", 10);
			Assert.Equal("Error_Weapon_Material_Not_Exists", Message());
			Tap("MessageBox", "onClick_Ok");
			// Ok opens the spare list (empty); the weapon's mako screen, as its Selected screen opens it
			UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_MakoCompose", true);
			Game.StepUntil(() => false, 150);
			Tap("Menu_Custom_Weapon_MakoCompose", "onClick_Decompose");
			Tap("000_", "onClick_Decompose", 10);
			Assert.Equal("Error_Mako_Release_Item_Not_Exists ", Message());
			Assert.DoesNotContain(server.Log, l => l.Contains("/over_limit_weapon") || l.Contains("/mako_decompose_weapon"));
		}
	}

	// Nothing picked: strengthen and sell keep their execute buttons off; an evolution with no copy at its max level is refused.
	[Fact]
	public void MateriaJobsWithNothingPickedAreRefusedOnTheScreen()
	{
		using (GameServer server = SeededWithRows(out string data, materia: Materia(803, 5, isEvolve: 1) + "," + Materia(804, 4))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_MateriaBox");
			Tap("000_803", "onClick_SelectMateriaItem");
			Tap("Menu_Custom_Materia_Selected", "onClick_Evolve");
			Tap("Menu_Custom_Materia_Evolve", "onClick_SelectMateria", 10);
			Assert.Equal("Error_Materia_Evolve_Material_Not_Enough", Message());
			Tap("MessageBox", "onClick_Ok");
			Tap("Menu_Custom_Materia_EvolveMaterial", "onClick_Back");
			Tap("Menu_Custom_Materia_Evolve", "onClick_Back");
			Tap("Menu_Custom_Materia_Selected", "onClick_Strengthen");
			Assert.False(Button("Menu_Custom_Materia_Strengthen", "executeButton").isEnabled);
			Tap("001_804", "onClick_StrengthenMateriaItem", 10);
			Assert.True(Button("Menu_Custom_Materia_Strengthen", "executeButton").isEnabled);
			Tap("Menu_Custom_Materia_Strengthen", "onClick_Unselect", 10);
			Assert.False(Button("Menu_Custom_Materia_Strengthen", "executeButton").isEnabled);
			Tap("Menu_Custom_Materia_Strengthen", "onClick_Back");
			Tap("Menu_Custom_Materia_Selected", "onClick_Back");
			Tap("Menu_Custom_TopMateria", "onClick_SellMateria");
			Assert.False(Button("Menu_Custom_Materia_SellList", "executeButton").isEnabled);
			Assert.DoesNotContain(server.Log, l => l.Contains("/evolve_materia") || l.Contains("/strengthen_materia") || l.Contains("/sell_materia"));
		}
	}

	// Cost and preview: the picks' cost is the base's strengthen cost per pick, the experience takes the same-element bonus;
	// a material sale counts from 1 to the stock and costs price x count.
	[Fact]
	public void StrengthenAndSaleValuesFollowThePicks()
	{
		using (GameServer server = SeededWithRows(out string data, materia: Materia(801, 1, element: 2) + "," + Materia(802, 1, element: 2) + "," + Materia(805, 1, element: 3), items: Item(702, 1, 1, 5, 10))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_MateriaBox");
			Tap("000_801", "onClick_SelectMateriaItem");
			Tap("Menu_Custom_Materia_Selected", "onClick_Strengthen");
			Tap("001_802", "onClick_StrengthenMateriaItem", 10);
			Tap("002_805", "onClick_StrengthenMateriaItem", 10);
			Assert.Equal("2/5", Label("Menu_Custom_Materia_Strengthen", "materialCount"));
			Assert.Equal("20", Label("Menu_Custom_Materia_Strengthen", "getExperience"));
			Tap("Menu_Custom_Materia_Strengthen", "onClick_Decide");
			Assert.Equal("25", Label("Menu_Custom_Materia_StrengthenMaterial", "getExperience"));
			Assert.Equal(MenuHelper.getGilString(60), Label("Menu_Custom_Materia_StrengthenMaterial", "costValue"));

			Tap("Menu_Custom_Materia_StrengthenMaterial", "onClick_Back");
			UniqueComponent<MenuController>.Instance.select("Menu_Custom_TopMaterial", true);
			Game.StepUntil(() => false, 150);
			Tap("000_702", "onClick_SelectMaterialItem");
			Tap("Menu_Custom_Material_Selected", "onClick_Sell");
			Assert.Equal("1", Label("Menu_Custom_Material_Sell", "sellCount"));
			Tap("Menu_Custom_Material_Sell", "onClick_TenPlus", 5);
			Assert.Equal("5", Label("Menu_Custom_Material_Sell", "sellCount"));
			Assert.Equal(MenuHelper.getGilString(50), Label("Menu_Custom_Material_Sell", "totalSellPrice"));
			Tap("Menu_Custom_Material_Sell", "onClick_TenMinus", 5);
			Assert.Equal("1", Label("Menu_Custom_Material_Sell", "sellCount"));
		}
	}

	// The materia grid's order: protected first with favourite priority, evolvable first under the evolve filter, then the sort key.
	[Fact]
	public void TheMateriaGridSortsByPriorityThenKey()
	{
		Game.Reset(null);
		MateriaGrid grid = new GameObject("grid").AddComponent<MateriaGrid>();
		Materia a = new Materia { Id = "1" }, b = new Materia { Id = "2", Protected = true }, c = new Materia { Id = "3", IsEvolve = true };
		var list = new List<Materia> { c, b, a };
		grid.SortInfoData = new GridBase.SortInfo { Type1 = GridBase.SortType.GetTiming, OrderType1 = GridBase.OrderType.Ascending };
		list.Sort(grid.customSort);
		Assert.Equal(new[] { "1", "2", "3" }, list.Select(m => m.Id));
		grid.SortInfoData.OrderType1 = GridBase.OrderType.Descending;
		list.Sort(grid.customSort);
		Assert.Equal(new[] { "3", "2", "1" }, list.Select(m => m.Id));
		grid.FavoritePrior = true;
		list.Sort(grid.customSort);
		Assert.Equal(new[] { "2", "3", "1" }, list.Select(m => m.Id));
		grid.FavoritePrior = false;
		grid.MateriaFilter = GridBase.MateriaFilterType.IsEvolve;
		grid.SortInfoData.OrderType1 = GridBase.OrderType.Ascending;
		list.Sort(grid.customSort);
		Assert.Equal(new[] { "3", "1", "2" }, list.Select(m => m.Id));
	}

	// The material grid's category filter hides the other kinds (GridBase.Reposition turns them off) and All shows them again.
	[Fact]
	public void TheMaterialGridFiltersByCategory()
	{
		using (GameServer server = SeededWithRows(out string data, items: Item(701, 7, 0, 3, 0, 1) + "," + Item(702, 1, 1, 5, 10))) {
			ToCustom(server, data);
			Tap("Menu_Custom_ChangeEquip", "onClick_ItemBox");
			var top = GameObject.Find("Menu_Custom_TopMaterial").GetComponent<UI_Custom_TopMaterial>();
			top.onChangeActiveFilter(GridBase.MaterialFilterType.General);
			Assert.False(GameObject.Find("Menu_Custom_TopMaterial").GetComponentsInChildren<UI_SelectMaterialItem>(true).First(i => i.name == "000_701").gameObject.activeSelf);
			Assert.True(GameObject.Find("Menu_Custom_TopMaterial").GetComponentsInChildren<UI_SelectMaterialItem>(true).First(i => i.name == "001_702").gameObject.activeSelf);
			top.onChangeActiveFilter(GridBase.MaterialFilterType.All);
			Assert.True(GameObject.Find("Menu_Custom_TopMaterial").GetComponentsInChildren<UI_SelectMaterialItem>(true).First(i => i.name == "000_701").gameObject.activeSelf);
		}
	}
}
