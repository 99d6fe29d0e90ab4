using System.Linq;
using Rebirth1.Duel;
using Rebirth1.GM;
using Rebirth1.Sys;
using UnityEngine;
using Xunit;

// The limit-break duel and the mission's end, from the state a chase leaves (the prologue mission started through the title).
public class DuelTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public DuelTests(GameServer server) { this.server = server; }

	// A new user keeping the tutorial: the prologue chase, running (on the given server and data folder, else the class's).
	cMakeMap Chase(GameServer on = null, string data = null)
	{
		Game.Boot((on ?? server).Url, data);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text == "Message_Title_ConfirmTutorialSkip"));
		UniqueComponent<MessageBox>.Instance.onClick_Yes();
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 3000));
		Assert.True(Game.StepUntil(() => Object.FindObjectOfType<cMakeMap>().PlayerOperationOk(), 600));
		return Object.FindObjectOfType<cMakeMap>();
	}

	// The prologue's chase fills both gauges by play: a saucer the sword kills sends its energy to the player's gauge, and the boss's
	// gauge fills with time (the stage's BOSS_LB_TIME). Full, it starts the boss's limit break: the duel shows its damage number (whole) and the guard's ring, and a tap
	// as it closes on its mark (half a second to show, then 0.7 to 1.2 s of its slowed time, a frame a thirtieth) takes 15% off the
	// damage the player then loses in the chase, which goes on.
	[Fact]
	public void TheBossesGaugeFillsToItsLimitBreakAndATimelyTapGuardsInTheDuel()
	{
		Chase();
		cBattlePlayerParam player = cBattleParam.instance.player;
		for (int i = 0; i < 300 && player.energy < 2; i++) {
			EngineHost.Key(i % 2 == 0 ? KeyCode.Z : KeyCode.X);
			Game.StepUntil(() => false, 10);
		}
		Assert.Equal(2, player.energy);	// a saucer the sword kills: its hit's limit point (the weapon's, 1) and its kill's energy (an enemy the mission doesn't list gives 1)
		Mesh gauge = Object.FindObjectOfType<mbPlayerLimitPanel>().m_gauge.GetComponent<MeshFilter>().mesh;	// the player's limit gauge, a fan of its image: upright, V rising with Y as in the other meshes
		Assert.All(Enumerable.Range(1, gauge.vertices.Length - 1), i => Assert.Equal(gauge.vertices[i].y > gauge.vertices[0].y, gauge.uv[i].y > gauge.uv[0].y));
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Duel", 3000), cBattleParam.instance.enemy.limitBreak.ToString());
		long hp = player.hp;
		Assert.True(Game.StepUntil(() => Object.FindObjectOfType<mbQteGuard>() != null, 300));
		Game.StepUntil(() => false, 43);
		EngineHost.Tap();
		Game.StepUntil(() => false, 5);
		long damage = Rebirth1.Duel.Common.CalcData.Damage;
		Assert.Contains(Object.FindObjectsOfType<MeshFilter>(), m => m.name == "CommonString" && Program.Drawn(m.sharedMesh) == damage.ToString()); // its damage number, the whole at once
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 600));
		Assert.Equal(Rebirth1.Chase.eChaseEntry.EnemyAttack, cMakeMap.EntryReservation);
		Assert.True(Game.StepUntil(() => player.hp < hp, 600));
		Assert.Equal((long)(damage * 0.85f), hp - player.hp);
	}

	// A won prologue by the player's input alone: the sword's hits and kills fill the player's limit gauge to its first level (10), and a
	// tap on the boss's gauge where the GUI camera shows it starts the player's limit break, whose tap mark takes a tap (a good one adds
	// to its damage, its number shown whole) and which finishes the boss; the result panels (the exp gained, the materia exp, the row of the
	// materia equipped in the weapon, the total score) go on at a tap, the reward
	// window's tutorial filter and Next are its buttons; the roulette's tutorial pages go on at a tap, its finger shows on the stop button,
	// the wheel stops at a tap, and in the prologue the player takes the other nine saucers, each a tap where a finger shows (the wheel stops
	// on the first), then decides where the finger moves (its tutorial decides only once all nine are taken, else its page tells so);
	// the chosen rewards go to the server (add_reward), the treasure panel showing the mission's gil, and a tap takes the run to the menu, where the forced tutorial's finger leads to the
	// first chapter's mission (2, its skit, then its chase), whose roulette is a plain one: with no gems, the two saucers after the hit one
	// (the first: the reply names no stop) reserved, decide shows the gem-lack window (its text, two buttons): "go to shop" (right) opens the
	// gem shop over the wheel, whose back returns; "select again" (left) drops the reservations, so decide confirms the hit saucer alone
	// (decide, right) to add_reward; after its rewards the menu tells the tutorial's end.
	// The same, with no exception in the game's log, for a new character whose weapon and bike are of other kinds (the server's start_weapon,
	// start_bike): w001007 on b001003, and on b002005 (a 002 bike).
	[Theory]
	[InlineData(0, 0)]
	[InlineData(7, 3)]
	[InlineData(7, 9)]
	public void AWonMissionGoesThroughTheResultAndTheRouletteToTheMenuByTaps(int weapon, int bike)
	{
		var log = new System.IO.StringWriter(); var console = System.Console.Out; System.Console.SetOut(log); // the game's log
		// the server's own row of the prologue (its state file) gives its gil, its experience and clear rewards: two of material 3, 20 gil and 5 gems (too few for the roulette's saucers)
		string Reward(string id, int type, int count) => "{\"item_id\":\"" + id + "\",\"type\":" + type + ",\"name\":\"" + id + "\",\"count\":" + count + ",\"rank\":\"0\",\"rarity\":1,\"asset_bundle_name\":\"\",\"is_first\":false,\"is_bonus\":false,\"pocket_index\":0,\"pocket_count\":1,\"is_achieved\":false,\"is_rare_drop\":false}";
		string reward = Reward("3", 9, 2) + "," + Reward("", 1, 20) + "," + Reward("", 2, 5); // GameEnum.Item 9: Material, 1: Gil, 2: Crystal
		// the new character's weapon has one pit, holding the user's materia 801
		var materia = new System.Text.Json.Nodes.JsonObject { ["id"] = 801, ["materia_id"] = 1, ["name"] = "m801", ["level"] = 1, ["max_level"] = 5, ["rarity"] = 1, ["is_equipped"] = 1 };
		using var server = Seeded.Server(new System.Text.Json.Nodes.JsonObject(), new System.Text.Json.Nodes.JsonObject { ["user_materia"] = new System.Text.Json.Nodes.JsonArray(materia) }, out string data, out string state, (System.Text.Json.Nodes.JsonObject)System.Text.Json.Nodes.JsonNode.Parse(
			"{\"start_weapon\":{\"weapon_id\":" + weapon + ",\"materia_release_1\":1,\"relesable_materia_num\":\"1\",\"materia_performance_1\":\"100\",\"equipped_materia_id_1\":\"801\"},\"start_bike\":{\"bike_id\":" + bike + "},\"mission\":[{\"id\":1,\"gil\":30,\"experience\":40,\"reward_items\":{\"first_rank_reward\":[],\"item_bonus\":[],\"clear_reward\":[[" + reward + "]]}}],"
			+ "\"material_equipment\":[{\"item_id\":1,\"weapon_info\":[{\"weapon\":{\"id\":971,\"name\":\"5\",\"level\":3,\"limit_level\":10},\"strengthen_materials\":[{\"item_id\":\"1\",\"name\":1,\"count\":4,\"rarity\":1,\"icon_background\":0,\"asset_bundle_name\":\"m3\"}]}]}]}")); // the server's row of material 1: a weapon it strengthens
		Chase(server, data);
		// the numbers the result's panels draw (cCommonString), read while each shows
		string Drawn(GameObject o) => Program.Drawn(o.GetComponent<MeshFilter>().sharedMesh);
		var seen = new System.Collections.Generic.Dictionary<string, string>();
		void See()
		{
			if (Object.FindObjectOfType<mbResultGrowth>() is mbResultGrowth g) (seen["exp"], seen["materia exp"], seen["materia"], seen["slots"]) = (Drawn(g.m_PlayerExp.m_value), Drawn(g.m_MateriaExp.m_value), g.m_Materias[0].m_MtName.GetComponent<MeshFilter>().sharedMesh.name, string.Join(",", g.m_Materias.Select(m => m.gameObject.activeSelf)));
			if (Object.FindObjectOfType<mbResultPanel1>() is mbResultPanel1 p) seen["total"] = Drawn(p.m_ss[4].m_score2) + " " + Drawn(p.m_ss[4].m_score3);
		}
		void Win(int missions)
		{
			for (int i = 0; i < 400 && cBattleParam.instance.player.energy < 10; i++) {
				EngineHost.Key(i % 2 == 0 ? KeyCode.Z : KeyCode.X);
				Game.StepUntil(() => false, 10);
			}
			Renderer gauge = GameObject.Find("BossGaugePanel(Clone)").transform.Find("m_touch").GetComponent<Renderer>();
			Vector3 on = Camera.allCameras.Where(c => (c.cullingMask & 1 << gauge.gameObject.layer) != 0).OrderByDescending(c => c.depth).First().WorldToScreenPoint(gauge.bounds.center);
			Assert.True(Game.StepUntil(() => { if (Time.frameCount % 10 == 0) EngineHost.Tap(on.x, on.y); return Application.loadedLevelName == "Duel"; }, 600)); // again while the bike can't be steered (a crash, a slide)
			Assert.Equal(eDuelScene.PlayerAttack, mbDuelMode.SceneReservation);
			Assert.True(Game.StepUntil(() => GameObject.Find("qte2dTap.prefab(Clone)") != null, 300));
			EngineHost.Tap();
			Assert.True(Game.StepUntil(() => Rebirth1.Duel.Common.QuickTimeEvent.getDamageRatio() > 1f, 5));
			Assert.Contains(Object.FindObjectsOfType<MeshFilter>(), m => m.name == "CommonString" && Program.Drawn(m.sharedMesh) == Rebirth1.Duel.Common.CalcData.Damage.ToString()); // its damage number, the whole at once
			Assert.True(Game.StepUntil(() => server.Log.Count(l => l.Contains("/end_mission") && l.EndsWith("-> 0")) == missions, 1500));
			Assert.True(Game.StepUntil(() => { See(); if (Time.frameCount % 10 == 0) EngineHost.Tap(); return Object.FindObjectsOfType<mbMissionResultWindow>().Any(w => w.gameObject.activeInHierarchy); }, 1500));
			Game.StepUntil(() => false, 30);
		}
		Win(1);
		var rewards = GameObject.Find("ResultReward").GetComponent<mbMissionResult>();
		Assert.Equal("30", ((UILabel)Field(rewards, "m_GilValue")).text); // the mission's gil
		Assert.True(Game.StepUntil(() => rewards.GetComponentInChildren<mbMissionResultWindow>().IsOpened, 300)); // its rows open, then (a frame on) its buttons show
		Game.StepUntil(() => false, 2);
		foreach (string row in new[] { "3×2", "Label_Filter_Item_Gil×20", "Label_Filter_Item_Gem×5" }) Assert.Contains(rewards.GetComponentsInChildren<UILabel>(), l => l.name == "m_ItemName" && l.text == row); // its clear rewards, shown
		Assert.Equal((50L, 5L), (UniqueComponent<gv>.Instance.My.Gil, UniqueComponent<gv>.Instance.My.Crystal)); // the user's gil (the mission's and its reward's) and gems
		Assert.Equal(0, cBattleParam.getPreExp()); // a new user's experience before, and after
		Assert.Equal(40, cBattleParam.getExp());
		// the result's growth panel: the exp gained, the materia exp (the server's: none, no rules), the materia's row (its name) in the weapon's one pit; the total score (the server scores nothing)
		Assert.Equal(("40", "0", "m801", "True,False,False,False", "0 /0Pt"), (seen["exp"], seen["materia exp"], seen["materia"], seen["slots"], seen["total"]));
		GameObject.Find("ResultReward").SendMessage("onClick_TutorialFilter");
		Game.StepUntil(() => false, 30);
		GameObject.Find("ResultReward").SendMessage("onClickNext");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Roulette", 1500));
		// the tutorial's pages (the text mesh shows its page), each gone at a tap
		void Page(string page)
		{
			Assert.True(Game.StepUntil(() => Object.FindObjectsOfType<MeshFilter>().Any(m => m.mesh.name == page), 1500), page);
			EngineHost.Tap();
			Assert.True(Game.StepUntil(() => !Object.FindObjectsOfType<MeshFilter>().Any(m => m.mesh.name == page), 60), page);
		}
		Page("(roulette tutorial start page 1)");
		Assert.True(Game.StepUntil(() => GameObject.Find("Finger_Upper") != null, 600)); // the finger on the stop button
		EngineHost.Tap();
		Page("(roulette tutorial stop page 1)");
		int Fingers() => GameObject.Find("TutorialRouletteFingers").GetComponentsInChildren<UISprite>().Count(f => f.name != "Finger_Decide");
		Assert.Equal(9, Fingers()); // one on each saucer to take, none on the one the wheel stopped on
		// the decide and detail buttons show once the wheel has stopped and the saucers can be taken
		System.Func<mbDuelButton[]> shown = () => Object.FindObjectsOfType<mbDuelButton>().Where(b => b.gameObject.activeInHierarchy).OrderBy(b => b.transform.position.y).ThenBy(b => b.transform.position.x).ToArray(); // decide sits at the top (the layout counts y down), detail below; a window's left, right
		Assert.True(Game.StepUntil(() => shown().Length == 2, 600));
		Game.StepUntil(() => false, 10);
		// decide before the nine are taken: the tutorial's page tells so, and the choice goes on
		MissionTests.TapOn(shown()[0].gameObject);
		Page("(roulette tutorial selection error page 1)");
		Assert.True(Game.StepUntil(() => shown().Length == 2, 300));
		// the detail button opens the rewards' detail, its back button returns to the wheel
		MissionTests.TapOn(shown()[1].gameObject);
		GameObject detail = GameObject.Find("Menu_Mission_ClearRewardDetail");
		Assert.True(detail != null && detail.GetComponentsInChildren<UI_MissionClearRewardSaucerName>().Length == 20);
		// a reward's detail button: the material's detail in its place, listing the weapon its server row names among those it strengthens (the count of it that
		// the weapon needs and the count lacking, its name and level), none it makes; back returns to the rewards
		detail.GetComponentsInChildren<UI_MissionClearRewardItem>().First().SendMessage("onClick_RewardItem");
		System.Func<string, string> shows = path => GameObject.Find("rewardMaterialInfo")?.transform.Find(path) is Transform t && t.gameObject.activeInHierarchy ? t.GetComponent<UILabel>().text : null;
		Assert.True(Game.StepUntil(() => !detail.activeSelf && shows("m_createListEmptyText") == "Label_Roulette_Reward_Info_EmptyCreatable", 300));
		Assert.Null(shows("m_strengthListEmptyText"));
		Assert.Equal(new[] { "Message_Menu_Custom_Weapon_DecompositionWeapon_ItemCount 4", "Label_UI_ChangeEquipWeaponItem_LimitedEffectTime 4", "5", "Label_Menu_Custom_Weapon_Strengthen_LevelValue 3 10" },
			GameObject.Find("m_strengthListParent").GetComponentsInChildren<UILabel>().Take(4).Select(l => l.text));
		MissionTests.TapOn(Object.FindObjectsOfType<mbDuelBackButton>().First(b => b.gameObject.activeInHierarchy).gameObject);
		Assert.True(detail.activeSelf && GameObject.Find("rewardMaterialInfo") == null);
		MissionTests.TapOn(Object.FindObjectsOfType<mbDuelBackButton>().First(b => b.gameObject.activeInHierarchy).gameObject);
		Assert.True(Game.StepUntil(() => !detail.activeSelf && shown().Length == 2, 300));
		// the saucers after the one the wheel stopped on, taken: each a tap where the roulette's camera shows it
		void Take(int count)
		{
			Camera camera = Object.FindObjectOfType<mbRouletteManager>().GetComponentInChildren<Camera>();
			foreach (BoxCollider saucer in Object.FindObjectsOfType<BoxCollider>().Where(b => b.name == "cRewardThumbnail").OrderBy(b => b.transform.parent.name).Skip(1).Take(count)) {
				Vector3 p = camera.WorldToScreenPoint(saucer.bounds.center);
				EngineHost.Tap(p.x, p.y);
				Game.StepUntil(() => false, 3);
			}
		}
		Take(9);
		Assert.Equal(0, Fingers()); // the nine taken: the finger is on decide
		Assert.NotNull(GameObject.Find("Finger_Decide"));
		MissionTests.TapOn(shown()[0].gameObject);
		Assert.True(Game.StepUntil(() => server.Log.Any(l => l.Contains("/add_reward") && l.EndsWith("-> 0")), 3000));
		Assert.Equal("30", Drawn(Object.FindObjectOfType<mbResultTreasure>().m_Gil.m_value)); // the treasure panel's gil, the mission's
		Assert.True(Game.StepUntil(() => { if (Time.frameCount % 10 == 0) EngineHost.Tap(); return Application.loadedLevelName == "CCS_MainMenu"; }, 6000));
		// the prologue's rewards taken, the forced tutorial goes on (GameEnum.TutorialForceProgress 4, MenuMissionChapter11Start): the mission menu's finger leads to
		// the chapter, its mission (the first listed: 2), Ready and the start
		Assert.True(Game.StepUntil(() => MenuController.Instance?.CurrentMenuName == "Menu_Mission", 600));
		Assert.Equal(4, (int)System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(state))["users"].AsObject().Single().Value["user"]["tutorial"]["force_progress"]);
		// restarted there (a second start on the same data folder): the title's login goes to the menu, where the tutorial goes on
		Game.Boot(server.Url, data);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 3000), Application.loadedLevelName);
		Assert.True(Game.StepUntil(() => MenuController.Instance?.CurrentMenuName == "Menu_Mission", 600));
		void Follow(string finger, System.Func<GameObject> button, string handler)
		{
			Assert.True(Game.StepUntil(() => Object.FindObjectsOfType<UI_TutorialIconFingerItem>().Any(f => f.transform.parent.name == finger), 300), finger);
			button().SendMessage(handler);
			Game.StepUntil(() => false, 60);
		}
		Follow("List_1", () => GameObject.Find("UI_ChapterItem"), "onClick_ChapterItem");
		Follow("List_1", () => GameObject.Find("UI_MissionItem"), "onClick_MissionItem");
		Follow("Ready", () => MenuController.Instance.transform.Find("Menu_MissionSelect").gameObject, "onClick_Ready");	// the tutorial's cover of a menu bears its name too
		Follow("MissionStart", () => MenuController.Instance.transform.Find("Menu_Mission_SupportSelect").gameObject, "onClick_MissionStart");
		Rebirth1.Skit.mbSkit skit = null;
		Assert.True(Game.StepUntil(() => (skit = Object.FindObjectOfType<Rebirth1.Skit.mbSkit>()) != null && skit.Message != null, 3000));
		Assert.EndsWith("(skit 999001 line 1)", skit.Message); // mission 2's skit
		Assert.True(Game.StepUntil(() => { if (Time.frameCount % 10 == 0) EngineHost.Tap(); return Application.loadedLevelName == "Chase"; }, 1500));
		Assert.True(Game.StepUntil(() => Object.FindObjectOfType<cMakeMap>().PlayerOperationOk(), 600));
		Win(2);
		GameObject.Find("ResultReward").SendMessage("onClickNext");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Roulette", 1500));
		System.Func<string, bool> says = t => Object.FindObjectsOfType<MeshFilter>().Any(m => m.gameObject.activeInHierarchy && m.sharedMesh?.name == t); // a window's text
		Assert.True(Game.StepUntil(() => { if (Time.frameCount % 10 == 0) EngineHost.Tap(); return shown().Length == 2; }, 6000));
		Assert.Null(GameObject.Find("TutorialRouletteFingers")); // a plain roulette
		Game.StepUntil(() => false, 10);
		Take(2);
		void TapThen(GameObject button, System.Func<bool> then) { MissionTests.TapOn(button); Assert.True(Game.StepUntil(then, 300)); }
		TapThen(shown()[0].gameObject, () => says("roulette_caution_gem_lack") && shown().Length == 2);	// decide
		TapThen(shown()[1].gameObject, () => GameObject.Find("Menu_Shop_Jem") != null);	// go to shop
		TapThen(Object.FindObjectsOfType<mbDuelBackButton>().First(b => b.gameObject.activeInHierarchy).gameObject, () => GameObject.Find("Menu_Shop_Jem") == null && shown().Length == 2);
		TapThen(shown()[0].gameObject, () => says("roulette_caution_gem_lack") && shown().Length == 2);
		TapThen(shown()[0].gameObject, () => !says("roulette_caution_gem_lack") && shown().Length == 2);	// select again
		TapThen(shown()[0].gameObject, () => says("roulette_caution_single_get") && shown().Length == 2);	// decide
		MissionTests.TapOn(shown()[1].gameObject);
		Assert.True(Game.StepUntil(() => server.Log.Count(l => l.Contains("/add_reward") && l.EndsWith("-> 0")) == 2, 3000));
		Assert.True(Game.StepUntil(() => { if (Time.frameCount % 10 == 0) EngineHost.Tap(); return Application.loadedLevelName == "CCS_MainMenu"; }, 6000));
		// the tutorial's end: its message, read, then Home and the shop open
		bool Ended() => Object.FindObjectsOfType<UILabel>().Any(l => l.text == "TutorialMessage_End_Home_0");
		Assert.True(Game.StepUntil(Ended, 600));
		GameObject.Find("TutorialMessageBox").SendMessage("onClick_Window");
		Assert.True(Game.StepUntil(() => !Ended(), 60));
		foreach (var (handler, menu) in new[] { ("onClick_GlobalMenu_Home", MenuController.Menu_Home), ("onClick_GlobalMenu_Shop", MenuController.Menu_Shop) }) {
			GameObject.Find("GlobalMenuController").SendMessage(handler);
			Assert.True(Game.StepUntil(() => MenuController.Instance.CurrentMenuName == menu, 300), menu);
		}
		System.Console.SetOut(console);
		Assert.DoesNotContain("Exception:", log.ToString());
	}

	// An ingredient reward is a valid one (the roulette would swap an invalid one for bronze)
	[Fact]
	public void AnIngredientRewardIsValid()
	{
		var item = new cRewardItem();
		item.setIngredient(eIngredient.SpeedMakoStone01, 3);
		Assert.True(item.checkValid());
		Assert.Equal(eRewardType.Ingredient, item.Type);
	}

	// A charge roulette whose ten pockets each hold a material, drawn with the user's one ticket.
	static System.Text.Json.Nodes.JsonObject ChargeTables()
	{
		var pockets = new System.Text.Json.Nodes.JsonArray();
		for (int i = 0; i < 10; i++) pockets.Add(new System.Text.Json.Nodes.JsonObject { ["item_id"] = (710 + i).ToString(), ["type"] = 9, ["count"] = 2, ["rarity"] = 1, ["name"] = "", ["level"] = 1, ["composition_count"] = 0, ["pocket"] = i }); // GameEnum.Item 9: Material
		var roulette = new System.Text.Json.Nodes.JsonObject { ["id"] = "1", ["roulette_name"] = "", ["type"] = 1, ["gem"] = 100, ["ticket_id"] = "501", ["always_roulette_select_message"] = "", ["always_roulette_execute_message"] = "", ["is_campaign"] = 0,
			["asset_bundle_name"] = "", ["start_date"] = "2000-01-01 00:00:00", ["end_date"] = Seeded.Later, ["roulette_pocket"] = pockets };
		var ticket = new System.Text.Json.Nodes.JsonObject { ["id"] = 501, ["item_id"] = "501", ["name"] = "501", ["use_type"] = 1, ["material_type"] = 17, ["count"] = 1, ["rarity"] = 1, ["creatable_equipment_material_name"] = 0, ["creatable_equipment_name"] = 0 };
		var shop = new System.Text.Json.Nodes.JsonObject { ["id"] = "1", ["shop_id"] = "1", ["name"] = "gems", ["description"] = "", ["price"] = "120", ["discount_price"] = "120", ["count"] = "10", ["extra_count"] = "2",
			["product_key"] = "gem10", ["start_date"] = "2000-01-01 00:00:00", ["end_date"] = Seeded.Later, ["is_discount"] = "0", ["asset_bundle_name"] = "", ["item_type"] = "0" };
		return new System.Text.Json.Nodes.JsonObject { ["roulette"] = new System.Text.Json.Nodes.JsonArray(roulette), ["user_item"] = new System.Text.Json.Nodes.JsonArray(ticket), ["shop"] = new System.Text.Json.Nodes.JsonArray(shop) };
	}

	[Fact]
	public void AChargeSpinFromTheRouletteMenuDrawsAnItemOfTheRouletteForTheUserAndReturnsToTheMenu()
	{
		// a user holding no ticket (no row of it) and no gems: decide (right of back) shows the gem-lack window, whose one button (OK: it offers no shop) returns to the choice
		var lacking = ChargeTables(); lacking.Remove("user_item");
		using (var lack = Seeded.Server(new System.Text.Json.Nodes.JsonObject { ["limited_gift_count"] = 100 }, lacking, out string lackData, out _)) {
			Game.Boot(lack.Url, lackData);
			Game.ToMainMenu();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Roulette");
			Seeded.Tap("TutorialMessageBox", "onClick_Window");
			Seeded.Tap("Menu_Roulette", "onClick_StarRoulette");
			System.Func<GameObject[]> shown = () => Object.FindObjectsOfType<mbDuelButton>().Where(b => b.gameObject.activeInHierarchy).Select(b => b.gameObject).Distinct().OrderBy(b => b.transform.position.x).ToArray();
			Assert.True(Game.StepUntil(() => shown().Length == 2 && !cScreen.IsFade(), 3000));
			MissionTests.TapOn(shown()[1]);
			Assert.True(Game.StepUntil(() => shown().Length == 1 && Object.FindObjectsOfType<MeshFilter>().Any(m => m.sharedMesh?.name == "Label_ChargeRoulette_LackGemOK"), 300));
			MissionTests.TapOn(shown()[0]);
			Assert.True(Game.StepUntil(() => shown().Length == 2, 300));
			Assert.DoesNotContain(lack.Log, l => l.Contains("/draw_roulette"));
		}
		using (var charge = Seeded.Server(new System.Text.Json.Nodes.JsonObject { ["limited_gift_count"] = 100 }, ChargeTables(), out string data, out string state)) {
			Game.Boot(charge.Url, data);
			Game.ToMainMenu();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Roulette");
			Seeded.Tap("TutorialMessageBox", "onClick_Window"); // the menu's first visit explains it first
			// the menu lists the roulette (getRouletteInfoList) and shows the ticket count
			Assert.True(Game.StepUntil(() => GameObject.Find("Menu_Roulette").GetComponentsInChildren<UI_RouletteBannerItem>().Length == 1, 600));
			Seeded.Tap("Menu_Roulette", "onClick_StarRoulette");
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == "ChargeRoulette", 1500));
			// the ticket's start button, then pay
			mbChargeRouletteStartButton start = null;
			Assert.True(Game.StepUntil(() => (start = Object.FindObjectsOfType<mbChargeRouletteStartButton>().FirstOrDefault(b => b.gameObject.activeInHierarchy)) != null, 1500), ChargePhase());
			start.onClickStart();
			Assert.True(Game.StepUntil(() => ChargePhase() == "ConfirmPay" && Object.FindObjectsOfType<mbDuelButton>().Count(b => b.gameObject.activeInHierarchy) == 2, 600), ChargePhase());
			Press(Object.FindObjectsOfType<mbDuelButton>().Where(b => b.gameObject.activeInHierarchy).OrderBy(b => b.transform.position.x).Last().gameObject); // pay sits right of cancel
			Assert.True(Game.StepUntil(() => charge.Log.Any(l => l.Contains("/draw_roulette") && l.EndsWith("-> 0")), 1500), ChargePhase());
			// the hit pocket's material is the user's; the ticket is spent
			var items = (System.Text.Json.Nodes.JsonArray)Seeded.Record(state)["tables"]["user_item"];
			Assert.Equal(0, (int)items.Single(i => i["item_id"].ToString() == "501")["count"]);
			Assert.Single(items.Where(i => i["item_id"].ToString() != "501" && (int)i["count"] == 2));
			// the result waits for a tap; then back leaves for the menu
			Assert.True(Game.StepUntil(() => { EngineHost.Tap(); return Field(Field(Object.FindObjectOfType<mbRouletteManager>(), "m_Roulette"), "m_ChargePhase").ToString() == "SelectRoulette" && Object.FindObjectsOfType<mbDuelBackButton>().Any(b => b.gameObject.activeInHierarchy); }, 6000), ChargePhase());
			Game.StepUntil(() => false, 30);
			GameObject back = Object.FindObjectsOfType<mbDuelBackButton>().First(b => b.gameObject.activeInHierarchy).gameObject;
			back.GetComponents<mbDuelButton>().Last().onButton(new cButtonInfo(back) { m_stat = eButtonStat.TAP }); // the button the roulette added to the back button (the receiver's last registration)
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 3000), ChargePhase());
			Assert.True(Game.StepUntil(() => MenuController.Instance != null && MenuController.Instance.CurrentMenuName == "Menu_Roulette", 600));

			// back in the menu the store is there (the billing stand-in): a gem product goes to the purchase, which answers unpaid: nothing is finished
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Shop");
			Seeded.Tap("Menu_Shop", "onClick_BuyJem");
			Seeded.Tap("JemItem", "onClick_JemItem", 30);
			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			Assert.True(Game.StepUntil(() => Seeded.Message() == "Label_Menu_Shop_Buy_FailureJem", 600));
			Assert.Contains(charge.Log, l => l.Contains("/start_bridge_transaction"));
			Assert.DoesNotContain(charge.Log, l => l.Contains("/finish_bridge_transaction"));
		}
	}

	// the charge roulette's phase (else the scene), for the waits and a failure's message
	static string ChargePhase() { var m = Object.FindObjectOfType<mbRouletteManager>(); var r = m == null ? null : Field(m, "m_Roulette"); return r == null ? Application.loadedLevelName : Field(r, "m_ChargePhase").ToString(); }
	const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
	static object Field(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }

	// The chase's player at 0 hit points: the chase ends in the lose scene; the lose view waits for a tap.
	cDuelLoseView Lose(GameServer on = null, string data = null)
	{
		Chase(on, data);
		// no guard and no attack: the boss's limit breaks wear the player down until a duel is lost
		mbDuelMode mode = null;
		Assert.True(Game.StepUntil(() => (mode = Object.FindObjectOfType<mbDuelMode>()) != null && Field(mode, "m_loseView") != null, 40000), cBattleParam.instance.player.hp.ToString());
		var view = (cDuelLoseView)Field(mode, "m_loseView");
		Game.StepUntil(() => false, 30);
		EngineHost.Tap();
		Assert.True(Game.StepUntil(() => Field(view, "m_stat").ToString() == "CONTINUE_CONFIRM", 300), Field(view, "m_stat").ToString());
		return view;
	}

	// A tap on a duel button, as the button receiver hands it on.
	static void Press(GameObject button)
	{
		Assert.True(Game.StepUntil(() => !Rebirth1.Sys.cScreen.IsFade(), 300));
		button.GetComponent<mbDuelButton>().onButton(new cButtonInfo(button) { m_stat = eButtonStat.TAP });
	}

	// the texts drawn (cTextObj meshes are named after what they show), and a button's caption drawn within its tap area
	internal static string[] Texts() => Object.FindObjectsOfType<MeshFilter>().Where(m => m.sharedMesh != null).Select(m => m.sharedMesh.name).ToArray();
	internal static bool On(GameObject button, string text) => button.GetComponentsInChildren<MeshRenderer>().Any(r => r.GetComponent<MeshFilter>().sharedMesh.name == text
		&& button.GetComponent<MeshFilter>().sharedMesh.bounds.Contains(Vector3.Scale(button.transform.InverseTransformPoint(r.bounds.center), new Vector3(1, 1, 0))));

	[Fact]
	public void ALostChaseOffersContinueWhichIsRefusedWithTooFewGems()
	{
		var view = Lose(); // a new user has no gems; the continue costs the login's continue_mission_gem (128)
		var panel = (mbContinuePanel)Field(view, "m_ContinuePanel");
		// the prologue's goal isn't ENEMY: the continue texts show, not the restart ones; each button's caption sits on it
		Assert.Contains("TextContinue_CONTINUE_MAIN 128", Texts());
		Assert.DoesNotContain(Texts(), t => t.StartsWith("TextContinue_RESTART_MAIN") || t == "TextContinue_CaptionRestart" || t == "TextContinue_BUTTON_RESTART");
		Assert.True(On(panel.m_ButtonContinue, "TextContinue_BUTTON_CONTINUE") && On(panel.m_ButtonCancel, "TextContinue_BUTTON_CANCEL"));
		Press(panel.m_ButtonContinue);
		Assert.True(Game.StepUntil(() => Field(view, "m_stat").ToString() == "NO_GEM", 100));
		Assert.True(Game.StepUntil(() => On(((mbNoGemPanel)Field(view, "m_NoGemPanel")).m_ButtonOK, "TextContinue_BUTTON_OK"), 100));
		Assert.DoesNotContain(server.Log, l => l.Contains("/use_crystal"));
	}

	[Fact]
	public void AContinueThatCostsNoMoreThanTheUsersGemsTakesThemAndRestartsTheChaseAtZeroHitPoints()
	{
		using (var rich = Seeded.Server(new System.Text.Json.Nodes.JsonObject { ["crystal"] = 130 }, new System.Text.Json.Nodes.JsonObject(), out string data, out string state)) {
			var view = Lose(rich, data);
			Press(((mbContinuePanel)Field(view, "m_ContinuePanel")).m_ButtonContinue);
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 1000), Field(view, "m_stat").ToString());
			Assert.Contains(rich.Log, l => l.Contains("/use_crystal") && l.EndsWith("-> 0"));
			Assert.Equal(2, (int)Seeded.Record(state)["user"]["crystal"]);
			Assert.Equal(Rebirth1.Chase.eChaseEntry.Continue_HP0, cMakeMap.EntryReservation);
		}
	}

	[Fact]
	public void RetireSendsRetireMissionAndReturnsToTheMenu()
	{
		var view = Lose();
		Press(((mbContinuePanel)Field(view, "m_ContinuePanel")).m_ButtonCancel);
		Assert.True(Game.StepUntil(() => Field(view, "m_stat").ToString() == "GAMEOVER_CONFIRM", 100));
		var retire = (mbLoseRetirePanel)Field(view, "m_RetirePanel");
		Assert.True(On(retire.m_ButtonRetire, "TextContinue_BUTTON_RETIRE") && On(retire.m_ButtonReturn, "TextContinue_BUTTON_RETURN"));
		Assert.DoesNotContain(Texts(), t => t == "TextContinue_BUTTON_CONTINUE" || t == "TextContinue_BUTTON_CANCEL"); // the continue panel's captions went with it
		Press(retire.m_ButtonRetire);
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 1500), Field(view, "m_stat").ToString());
		Assert.Contains(server.Log, l => l.Contains("/retire_mission") && l.EndsWith("-> 0"));
	}

	// Limit-break damage (cBattleDamage) with the coefficients of the started prologue mission.
	[Fact]
	public void LimitBreakDamageIsAttackLessDefenceTimesTheBonusAndTheWeaknessOfTheDefender()
	{
		Chase();
		var player = cBattleParam.instance.player;
		var boss = cBattleParam.instance.enemy;
		player.attackParam3 = new cAttackParam(1000, null);
		boss.defenceParam = new cDefenceParam(200, null, null, 1f);
		float plain = 800 * cBattleParam.dmgCoefficientPhysic * cBattleParam.GetLimitBreakBonus();
		Assert.InRange(cBattleDamage.calcDamage_PlayerLimitBreak(out var effect), plain * 0.99f - 1, plain * 1.01f);
		Assert.Equal(cChaseAttackInfo.eEffectType.NORMAL, effect);
		// a weapon the boss is weak against (anti value 2) doubles it
		boss.defenceParam = new cDefenceParam(200, null, null, 2f);
		Assert.InRange(cBattleDamage.calcDamage_PlayerLimitBreak(out effect), plain * 2 * 0.99f - 1, plain * 2 * 1.01f);
		Assert.Equal(cChaseAttackInfo.eEffectType.WEAK, effect);
		// an element the boss is weak to counts over its plain value
		var fire = new long[cBattleDamage.ELEMENT_SIZE]; fire[1] = 100;
		var weak = new GameEnum.ElementAttribute[cBattleDamage.ELEMENT_SIZE]; weak[1] = GameEnum.ElementAttribute.Weak;
		player.attackParam3 = new cAttackParam(0, fire);
		boss.defenceParam = new cDefenceParam(0, null, weak, 1f);
		long weakHit = cBattleDamage.calcDamage_PlayerLimitBreak(out effect);
		boss.defenceParam = new cDefenceParam(0, null, null, 1f);
		long plainHit = cBattleDamage.calcDamage_PlayerLimitBreak(out _);
		Assert.True(weakHit > plainHit * 1.5, weakHit + " " + plainHit);
	}

	[Fact]
	public void TheBossesLimitBreakIsItsSpecialAttackLessThePlayersDefence()
	{
		Chase();
		cBattleParam.instance.enemy.attackParam = new cAttackParam(500, null);
		cBattleParam.instance.player.defenceParam = new cDefenceParam(100, null, null, 1f);
		float expected = 400 * cBattleParam.dmgCoefficientPhysic * cBattleParam.getSupportDamageRatio();
		Assert.InRange(cBattleDamage.calcDamage_BossLimitBreak(out _), expected * 0.99f - 1, expected * 1.01f);
		// a defence above the attack takes nothing
		cBattleParam.instance.player.defenceParam = new cDefenceParam(600, null, null, 1f);
		Assert.Equal(0, cBattleDamage.calcDamage_BossLimitBreak(out _));
	}
}
