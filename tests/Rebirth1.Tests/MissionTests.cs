using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Rebirth1.Chase;
using Rebirth1.GM;
using UnityEngine;
using Xunit;

// Missions and the chase stage: the mission list from the server stand-in, a mission started from it, a stage won by the
// player's attacks into the Duel scene, pause and retire; then the rules they rest on.
public class MissionTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public MissionTests(GameServer server) { this.server = server; }

	static void Send(string obj, string handler, int frames = 100)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	// A tap on a chase or duel button at the middle of its tap area, its parts' meshes (the game hit-tests its buttons by screen position).
	internal static void TapOn(GameObject button)
	{
		Vector3 p = button.transform.TransformPoint(Rebirth1.Sys.cButtonReceiver.GetBounds(button).center);
		EngineHost.Tap(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
		Game.StepUntil(() => false, 30);
	}

	// A new user who skipped the tutorial, at the first chapter's mission list (after the given taps on the home screen).
	static void ToMissionList(System.Action atHome = null)
	{
		Game.ToMainMenu();
		atHome?.Invoke();
		Send("GlobalMenuController", "onClick_GlobalMenu_Mission");
		UniqueComponent<TutorialMessageBox>.Instance.onClick_Window();	// the mission menu's first-visit explanation
		Game.StepUntil(() => false, 50);
		Send("UI_ChapterItem", "onClick_ChapterItem");
	}

	// From the mission list (or its status, open) through the mission's status and the supporter choice into the chase's race.
	static cMakeMap StartMission(bool atStatus = false, System.Action eachFrame = null)
	{
		if (!atStatus) Send("UI_MissionItem", "onClick_MissionItem");
		Send("Menu_MissionSelect", "onClick_Ready");
		GameObject.Find("Menu_Mission_SupportSelect").SendMessage("onClick_MissionStart");
		Game.StepUntil(() => { eachFrame?.Invoke(); return false; }, 100);
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 3000));
		cMakeMap map = Object.FindObjectOfType<cMakeMap>();
		Assert.True(Game.StepUntil(() => map.IsRaceStatRace(), 1500));
		return map;
	}

	// A new user keeping the tutorial, in the prologue chase's race.
	static cMakeMap PrologueRace()
	{
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text == "Message_Title_ConfirmTutorialSkip"));
		UniqueComponent<MessageBox>.Instance.onClick_Yes();
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 3000));
		cMakeMap map = Object.FindObjectOfType<cMakeMap>();
		Assert.True(Game.StepUntil(() => map.IsRaceStatRace(), 1500));
		return map;
	}

	// A clear condition of mission 1 (GameEnum.MissionConditionType) and an enemy of its (a boss too), as the server sends them.
	static JsonObject Condition(string type, string need, string target = "0")
	{
		return new JsonObject { ["id"] = type, ["mission_id"] = "1", ["type"] = type, ["target_id"] = target, ["target_name"] = "", ["need_value"] = need, ["icon_asset_bundle_name"] = "" };
	}

	static JsonObject Enemy(string name, string assetBundleName = "")
	{
		var e = new JsonObject { ["id"] = name, ["mission_id"] = "1", ["name"] = name, ["level"] = "1", ["speed"] = "1", ["hp"] = "500", ["defence_power"] = "20", ["category"] = "0", ["asset_bundle_name"] = assetBundleName, ["entry_id"] = name, ["limit_point"] = "1", ["is_rare_enemy"] = false, ["is_defeated"] = false };
		for (int i = 1; i <= 16; i++) { e["param_" + i] = "0"; if (i <= 10) e["element_attribute_" + i] = i == 2 ? "1" : i == 5 ? "2" : "0"; }	// 16 params, 10 elements (GameEnum.Element: Fire weak, Water strong)
		return e;
	}

	[Fact]
	public void TheMissionListFillsFromTheServer()
	{
		Game.Boot(server.Url);
		ToMissionList();
		Assert.NotNull(GameObject.Find("UI_MissionItem"));
	}

	// A mission whose clear conditions are an escort and a clear time (GameEnum.MissionConditionType 2, 3; the state's "mission"): its status lists them
	// numbered from 1, each with its own icon, with its first-rank recommended reward (a material) and creatable equipment (icon backgrounds by their
	// background and rarity); its reward tab lists its first-rank, bonus and clear rewards, in that order, and its enemy tab the server's detail
	// (the mission row's boss and enemy, weak to Fire and strong to Water, in those elements' slots), each tab hiding the others; the chase's goal is the
	// first condition's, the escort. A new user's prologue, with no recommended reward, shows no creatable section.
	[Fact]
	public void AMissionFromTheListStartsTheChaseWithItsClearCondition()
	{
		Game.Boot(server.Url);
		ToMissionList();
		Send("UI_MissionItem", "onClick_MissionItem");
		Assert.False(GameObject.Find("UI_MissionStatus").transform.Find("baseInfo/creatableParent").gameObject.activeSelf);
		string state = RaidTests.Folder() + ".state.json";
		System.Func<int, string, bool, bool, JsonArray> reward = (type, name, first, bonus) => new JsonArray(new JsonArray(new JsonObject { ["item_id"] = name, ["type"] = type, ["count"] = 2, ["rarity"] = 3, ["name"] = name, ["is_achieved"] = false, ["asset_bundle_name"] = "", ["is_first"] = first, ["is_bonus"] = bonus }));
		File.WriteAllText(state, new JsonObject { ["mission"] = new JsonArray(new JsonObject { ["id"] = 1, ["clear_condition"] = new JsonArray(Condition("2", "1"), Condition("3", "90")),
			["first_rank_reward_recommend_type"] = 9, ["first_rank_reward_recommend_name"] = 201, ["first_rank_reward_recommend_rarity"] = 5, ["first_rank_reward_recommend_icon_background"] = 7, ["first_rank_reward_recommend_count"] = 3,
			["first_rank_reward_creatable_name"] = 301, ["first_rank_reward_creatable_material_name"] = 302, ["first_rank_reward_creatable_rarity"] = 5,
			["reward_items"] = new JsonObject { ["first_rank_reward"] = reward(6, "101", true, false), ["item_bonus"] = reward(9, "102", false, true), ["clear_reward"] = reward(1, "103", false, false) },
			["boss"] = new JsonArray(Enemy("401")), ["enemy"] = new JsonArray(Enemy("402")) }) }.ToJsonString());
		using (var seeded = new GameServer(state)) {
			Game.Boot(seeded.Url);
			ToMissionList();
			GameObject status = null;
			System.Func<string[]> shown = () => status.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => t != "").ToArray();
			string log = Game.Logged(() => {
				Send("UI_MissionItem", "onClick_MissionItem");
				status = GameObject.Find("UI_MissionStatus");
				Assert.Equal(new[] { "Label_Menu_Mission_ClearCondition 1 Message_ClearConditionType_Escort  icon_EscortMission", "Label_Menu_Mission_ClearCondition 2 Message_ClearConditionType_ClearTime 90 icon_DeliveryMission" },
					status.GetComponentsInChildren<UI_ClearCondition>().Select(c => string.Join(" ", c.GetComponentsInChildren<UILabel>().Select(l => l.text)) + " " + c.GetComponentInChildren<UISprite>().spriteName));
				Assert.Contains("Label_Menu_Reward_Info 201 3", shown());
				Assert.Contains("Menu_Mission_CreatableMaterial 302", shown());
				Assert.Equal("icon_bg7", status.transform.Find("baseInfo/clearSet/clearItemIconBackground").GetComponent<UISprite>().spriteName);
				Assert.Equal("icon_bg3", status.transform.Find("baseInfo/creatableParent/creatableEquipementIconBackground").GetComponent<UISprite>().spriteName);
				Send("UI_MissionStatus", "onClick_RewardInfo");
				Assert.Equal(new[] { "101", "102", "103" }, status.GetComponentsInChildren<UI_MissionRewardItem>().Select(i => i.transform.Find("itemName").GetComponent<UILabel>().text));
				Assert.DoesNotContain("Label_Menu_Reward_Info 201 3", shown());
				Send("UI_MissionStatus", "onClick_EnemyInfo");
			});
			Assert.DoesNotContain("Exception:", log);
			Assert.Empty(status.GetComponentsInChildren<UI_MissionRewardItem>());
			Assert.Empty(status.GetComponentsInChildren<UI_ClearCondition>());
			Assert.Equal(new[] { "20", "401", "500", "UI_EnemyInfoItem_StringAttribute", "UI_EnemyInfoItem_WeakAttribute" }, status.GetComponentInChildren<UI_BossEnemyInfoItem>().GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => t != "").OrderBy(t => t));
			Assert.Equal(new[] { "20", "402", "UI_EnemyInfoItem_StringAttribute", "UI_EnemyInfoItem_WeakAttribute" }, status.GetComponentInChildren<UI_EnemyInfoItem>().GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => t != "").OrderBy(t => t));
			foreach (Transform row in new[] { status.GetComponentInChildren<UI_BossEnemyInfoItem>().transform, status.GetComponentInChildren<UI_EnemyInfoItem>().transform })
				Assert.Equal(new[] { "icon_mt1 UI_EnemyInfoItem_WeakAttribute", "icon_mt4 UI_EnemyInfoItem_StringAttribute" }, new[] { 1, 4 }.Select(i => row.Find("elementIcon" + i).GetComponent<UISprite>().spriteName + " " + row.Find("elementLabel" + i).GetComponent<UILabel>().text));
			Assert.Contains(seeded.Log, l => l.Contains("/get_mission_detail") && l.EndsWith("-> 0"));
			var loading = new List<string>();	// the loading screen's caption and count (their 3D text, as dump reads it), frame by frame
			StartMission(true, () => { var l = Object.FindObjectOfType<mbNowLoading2>(); if (l != null) loading.Add(l.m_progressText.GetComponent<MeshFilter>().sharedMesh.name + " " + l.m_percentText.GetComponent<MeshFilter>().sharedMesh.name); });
			Assert.Contains("TextCommon_DataDownLoad 0/ 7", loading);	// the count moves as the mission's 7 bundles load
			Assert.Equal("TextCommon_DataDownLoad 7/ 7", loading.Last());
			Assert.Contains(seeded.Log, l => l.Contains("/start_mission") && l.EndsWith("-> 0"));
			Assert.Equal(eMissionGoal.CONVOY, cMakeMap.m_MissionGoal);	// the mission's first clear condition, as the server sent it
			// the HUD's time (its 3D text, as dump reads it) moves frame by frame
			mbProgressParts hud = Object.FindObjectOfType<mbSpeedProgressPanel>().m_progress;
			System.Func<GameObject, string> drawn = o => Program.Drawn(o.GetComponent<MeshFilter>().sharedMesh);
			string time = drawn(hud.m_time);
			Game.StepUntil(() => false, 60);
			Assert.Matches(@"^\d:\d\d\.\d\d$", time);
			Assert.NotEqual(time, drawn(hud.m_time));
		}
	}

	// A mission whose goal is to defeat enemies (GameEnum.MissionConditionType 0, the saucer z001001, three of it): its chase runs, the goal view showing the
	// enemy's belt (one mesh) and icon; lost, the continue panel offers the restart in place of the continue.
	[Fact]
	public void AnEnemyMissionsChaseShowsItsTargetAndLostOffersTheRestart()
	{
		string data = RaidTests.Folder(), state = data + ".state.json";
		JsonObject played = RaidTests.Played(state, data), user = RaidTests.User(played, data);
		user["tables"]["mission_progress"][0]["mission"][0]["clear_condition"] = new JsonArray(Condition("0", "3", "1"));
		user["tables"]["enemy"] = new JsonArray(Enemy("1", "iEnemyz001001"));
		File.WriteAllText(state, played.ToJsonString());
		using (var seeded = new GameServer(state)) {
			RaidTests.Home(seeded.Url, data);
			Send("GlobalMenuController", "onClick_GlobalMenu_Mission");
			UniqueComponent<TutorialMessageBox>.Instance.onClick_Window();	// the mission menu's first-visit explanation
			Game.StepUntil(() => false, 50);
			Send("UI_ChapterItem", "onClick_ChapterItem");
			string log = Game.Logged(() => {
				StartMission();
				Assert.Equal(eMissionGoal.ENEMY, cMakeMap.m_MissionGoal);
				Transform target = GameObject.Find("target0").transform;
				Assert.NotNull(target.GetChild(0).GetComponent<MeshFilter>().sharedMesh);
				Assert.Contains(target.Cast<Transform>(), t => t.name == "iEnemy0001");
				Assert.True(Game.StepUntil(() => Object.FindObjectOfType<Rebirth1.Duel.mbDuelMode>() != null, 40000));
				Game.StepUntil(() => false, 300);
				EngineHost.Tap();
				Assert.True(Game.StepUntil(() => DuelTests.Texts().Contains("TextContinue_RESTART_MAIN 128"), 1000));
			});
			Assert.DoesNotContain("Exception:", log);
			Assert.Contains("TextContinue_BUTTON_RESTART", DuelTests.Texts());
			Assert.DoesNotContain("TextContinue_CONTINUE_MAIN 128", DuelTests.Texts());
		}
	}

	[Fact]
	public void PauseAndRetireGoBackToTheMenu()
	{
		// a new run of the program: the pause manager a chase of an earlier test left (a static the compiler gives no initializer, which Game.Reset leaves) is gone
		typeof(Rebirth1.Sys.cPauseManager).GetField("s_inst", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Game.Boot(server.Url);
		ToMissionList();
		StartMission();
		EngineHost.Key(KeyCode.Escape);
		Assert.True(Game.StepUntil(() => Rebirth1.Sys.cPauseManager.isPause, 30));
		TapOn(Object.FindObjectOfType<mbPauseMenuPanel>().m_retireButton);
		TapOn(Object.FindObjectOfType<mbPauseRetirePanel>().m_decideButton);
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 1500));
		Assert.Contains(server.Log, l => l.Contains("/retire_mission") && l.EndsWith("-> 0"));
		// the menu's objects of the visit before went with that scene (the title's filter with the title): one of each, the one the game uses
		Assert.Equal(new[] { UniqueComponent<UI_TopPlayerStatus>.Instance }, Object.FindObjectsOfType<UI_TopPlayerStatus>());
		Assert.Equal(new[] { UniqueComponent<GlobalFilter>.Instance }, Object.FindObjectsOfType<GlobalFilter>());
	}

	[Fact]
	public void AttacksOnTheBossWinTheStageIntoTheDuel()
	{
		Game.Boot(server.Url);
		PrologueRace();
		cBattlePlayerParam boss = cBattleParam.instance.enemy;
		long full = boss.hp;
		Game.StepUntil(() => false, 100);
		Assert.Equal(full, boss.hp);	// the boss rides beside the bike, but a sword not swung hits nothing
		for (int i = 0; i < 200 && boss.hp == full; i++) {
			EngineHost.Key(i % 2 == 0 ? KeyCode.Z : KeyCode.X);
			Game.StepUntil(() => false, 10);
		}
		// one hit: the weapon's attack (100) less the boss's defence (0), within the 1% jitter
		Assert.InRange(full - boss.hp, 99, 101);
		for (int i = 0; i < 400 && boss.hp > 0; i++) {
			EngineHost.Key(i % 2 == 0 ? KeyCode.Z : KeyCode.X);
			Game.StepUntil(() => false, 10);
		}
		Assert.Equal(0, boss.hp);
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Duel", 1500));
		Assert.Equal(Rebirth1.Duel.eDuelScene.LiteWin, Rebirth1.Duel.mbDuelMode.SceneReservation);	// the prologue has no mission demo: the lite win
	}

	// Missions 2 and 3 of the local table open with their skits (999001, 999002): a user who played has them in the first chapter; a mission's
	// start shows its own skit's lines, a tap each, then the chase.
	[Fact]
	public void AMissionWithASkitShowsTheSkitsLinesThenItsChase()
	{
		string data = RaidTests.Folder(), state = data + ".state.json";
		JsonObject played = RaidTests.Played(state, data);
		RaidTests.Mission(RaidTests.User(played, data), 2, 0);
		RaidTests.Mission(RaidTests.User(played, data), 3, 0);
		File.WriteAllText(state, played.ToJsonString());
		using (var skitServer = new GameServer(state)) {
			foreach (var (mission, skit) in new[] { ("3", "999002"), ("2", "999001") }) {
				RaidTests.Home(skitServer.Url, data);
				Send("GlobalMenuController", "onClick_GlobalMenu_Mission");
				if (mission == "3") UniqueComponent<TutorialMessageBox>.Instance.onClick_Window();	// the mission menu's first-visit explanation
				Game.StepUntil(() => false, 50);
				Send("UI_ChapterItem", "onClick_ChapterItem");
				Object.FindObjectsOfType<UI_MissionItem>().Single(i => i.MissionData.Id == mission).SendMessage("onClick_MissionItem");
				Game.StepUntil(() => false, 100);
				Send("Menu_MissionSelect", "onClick_Ready");
				Send("Menu_Mission_SupportSelect", "onClick_MissionStart");
				Rebirth1.Skit.mbSkit driver = null;
				Assert.True(Game.StepUntil(() => (driver = Object.FindObjectOfType<Rebirth1.Skit.mbSkit>()) != null && driver.Message != null, 3000));
				Assert.EndsWith("(skit " + skit + " line 1)", driver.Message);
				EngineHost.Tap();
				Game.StepUntil(() => false, 5);
				Assert.EndsWith("(skit " + skit + " line 2)", driver.Message);
				EngineHost.Tap();
				Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 1500));
			}
		}
	}

	[Fact]
	public void AWeaponHitOnABarrieredBossDoesNoDamage()
	{
		Game.Boot(server.Url);
		cMakeMap map = PrologueRace();
		var cai = new GameObject("sword").AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.PLAYER_WEAPON;
		Assert.InRange(cChaseAttackInfo.GetDamage(cai, map.GetBoss().m_DefenceParam), 99, 101);
		cai.isCalcDamage = false;
		cChasePlayer.BossBarrierCount = 1f;
		Assert.Equal(0, cChaseAttackInfo.GetDamage(cai, map.GetBoss().m_DefenceParam));
		Assert.Equal(cChaseAttackInfo.eEffectType.NO_EFFECT, cChaseAttackInfo.GetEffectType(cai, map.GetBoss().m_DefenceParam));
	}

	[Fact]
	public void ABossRareDropsOnceAndNotAgainOnceTaken()
	{
		Game.Boot(server.Url);
		PrologueRace();
		// the HUD's rare-drop counts, none taken yet
		Assert.Equal(new[] { "x00", "x00" }, Object.FindObjectsOfType<mbRareDropTopPanel>().Select(p => Program.Drawn(p.m_num.GetComponent<MeshFilter>().sharedMesh)));
		var rdp = new cRareDropParam();
		rdp.m_RareDrop[0] = true;
		rdp.m_RareDropIndex[0] = 0;
		rdp.m_RareDropLap[0] = 0;
		int d0, d1;
		cChaseDuelCalcAdapter.drawRareDrop(rdp, 0, false, out d0, out d1);
		Assert.Equal(-1, d0);
		Assert.Equal(0, d1);	// a definite drop counts as rare 1
		cChaseDuelCalcAdapter.drawRareDrop(rdp, 0, false, out d0, out d1);
		Assert.Equal(-1, d1);	// taken on this lap: no second drop
		rdp.m_RareDropType[0] = GameEnum.DropType.Roulette;
		rdp.m_RareDropLap[0] = 1;
		cChaseDuelCalcAdapter.drawRareDrop(rdp, 0, false, out d0, out d1);
		Assert.Equal(0, d0);	// any other kind counts as rare 2
	}

	// The prologue's stage entry table holds one zone over the whole course with one wave, a saucer (ENEMY_001_02) a second
	// (100 hundredths) after the wave starts, the wave starting again while none of it is left. The bike is in the zone in the
	// opening, where the wave's first saucer enters nothing; the next comes in the race, and the sword kills it as it hits the boss.
	[Fact]
	public void TheStageEntryTableSendsItsEnemyInAndTheSwordKillsIt()
	{
		Game.Boot(server.Url);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text == "Message_Title_ConfirmTutorialSkip"));
		UniqueComponent<MessageBox>.Instance.onClick_Yes();
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 3000));
		cMakeMap map = Object.FindObjectOfType<cMakeMap>();
		Assert.True(Game.StepUntil(() => map.GetComponent<mbChaseEnemyEntry>() != null && map.GetComponent<mbChaseEnemyEntry>().m_Group2 == 0, 1500));
		float zone = Time.time;
		Assert.True(Game.StepUntil(() => map.IsRaceStatRace(), 600));
		Assert.InRange(Time.time - zone, 1.1f, 2f);
		Assert.Empty(map.ChaseEnemies);
		Assert.True(Game.StepUntil(() => map.ChaseEnemies.Count > 0, 600));
		Assert.InRange(Time.time - zone, 2f, 2.2f);	// two waits of a second, and the frames between the passes
		var enemy = Assert.IsType<Rebirth1.Chase.cChaseEnemy001>(map.ChaseEnemies[0]);
		Assert.Equal(cChaseItem.eItemKind.ENEMY_001_02, enemy.m_Kind);
		for (int i = 0; i < 200 && enemy.GetCauseOfDeath() != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON; i++) {
			EngineHost.Key(i % 2 == 0 ? KeyCode.Z : KeyCode.X);
			Game.StepUntil(() => false, 10);
		}
		Assert.Equal(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON, enemy.GetCauseOfDeath());
	}

	// A weapon with one open pit holding a fire materia (the server's rows), equipped from the custom menu: the mission's chase shows
	// the materia on its mount panel, charged, and a tap on it fires it. The weapon's anti-enemy effect (1.5 against the mission's saucer, z001001) is active: its icon shows.
	[Fact]
	public void TheEquippedWeaponsMateriaShowInTheChaseAndATapFiresIt()
	{
		var weapon = new System.Text.Json.Nodes.JsonObject { ["id"] = 901, ["weapon_id"] = 1, ["name"] = "1", ["level"] = 1, ["attack_power"] = 100, ["materia_release_1"] = 1, ["relesable_materia_num"] = "1", ["materia_performance_1"] = "100", ["equipped_materia_id_1"] = "801",
			["anti_enemy_info"] = new System.Text.Json.Nodes.JsonArray(new System.Text.Json.Nodes.JsonObject { ["anti_enemy_asset_bundle_name"] = "iEnemy0001", ["anti_enemy_id_value"] = "150" }), ["anti_enemy_description"] = "AntiSaucer", ["anti_enemy_id_end_date"] = Seeded.Later };
		var materia = new System.Text.Json.Nodes.JsonObject { ["id"] = 801, ["materia_id"] = 1, ["name"] = "1", ["level"] = 1, ["max_level"] = 5, ["rarity"] = 1, ["is_equipped"] = 1 };
		var tables = new System.Text.Json.Nodes.JsonObject { ["user_weapon"] = new System.Text.Json.Nodes.JsonArray(weapon), ["user_materia"] = new System.Text.Json.Nodes.JsonArray(materia) };
		using (GameServer seeded = Seeded.Server(new System.Text.Json.Nodes.JsonObject(), tables, out string data, out _)) {
			Game.Boot(seeded.Url, data);
			ToMissionList(() => {
				Send("GlobalMenuController", "onClick_GlobalMenu_Custom");
				UniqueComponent<TutorialMessageBox>.Instance.onClick_Window();
				Send("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
				Send("UI_WeaponItem_901", "onClick_WeaponItem");
				Send("Menu_Custom_Weapon_Selected", "onClick_StatusComparisonChange");
			});
			Assert.DoesNotContain("Exception:", Game.Logged(() => StartMission()));
			Transform treasure = Object.FindObjectOfType<mbSupportTreasurePanel>().transform;	// no supporter: the special row alone, in the support row's place, with the weapon's icon (eIcon.SUPPORT_SKILL 2)
			Assert.Equal(new[] { "iSupportSkill0002" }, treasure.Find("special").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name));
			Assert.False(treasure.Find("support").gameObject.activeSelf);
			var panel = Object.FindObjectsOfType<mbMateriaMountPanel>().First(p => p.name.StartsWith("MateriaMountPanelL"));
			GameObject item = panel.m_item[0], hole = panel.m_hole[0];
			Assert.True(item.activeInHierarchy);
			Assert.Equal(0, cBattleParam.instance.useMateriaCount);
			TapOn(hole);
			Assert.Equal(1, cBattleParam.instance.useMateriaCount);
		}
	}

	// Two supporters out for an hour, 15 gems, 10 a recovery (recover_supporter_gem), and two kinds of recovery ticket (use_type 6, GameEnum.MaterialType 18: SupporterRecoveryItem,
	// 30 and 120 minutes sooner): at the supporter choice the offer shows each ticket's count and effect; the first supporter is recovered by gems and can go at once,
	// the second is refused for too few gems, then recovered by the second ticket, which is spent. Each has two skills (GameEnum.SupporterSkillType 2, 3), shown on its
	// row once it can go and, picked, on the screen; the mission started with it shows their icons on the chase's support row, and its own in the skills' window.
	[Fact]
	public void ASupporterOutIsRecoveredByGemsAndRefusedWithTooFew()
	{
		System.Func<long, long, string, JsonObject> skill = (id, type, name) => new JsonObject { ["id"] = id * 10 + type, ["supporter_skill_id"] = type.ToString(), ["supporter_id"] = id.ToString(), ["name"] = name, ["description"] = name + "Up",
			["rarity"] = 1, ["type"] = type, ["effect_value"] = 1000, ["level"] = type, ["asset_name"] = "iSupportSkill000" + type, ["need_friendly_level"] = 1, ["learned"] = "true", ["now_use"] = "true" };
		System.Func<long, JsonObject> supporter = id => new JsonObject { ["id"] = id, ["supporter_id"] = id.ToString(), ["name"] = "s" + id, ["sortie_time"] = System.DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss"),
			["skills"] = new JsonArray(skill(id, 2, "Power"), skill(id, 3, "Guard")) };
		System.Func<Transform, string> skills = t => string.Join(" ", t.GetComponentsInChildren<UILabel>().Select(l => l.text).Concat(t.GetComponentsInChildren<UISprite>().Select(i => i.spriteName)).Where(x => x != ""));
		System.Func<long, long, long, JsonObject> ticket = (id, count, effect) => new JsonObject { ["id"] = id, ["item_id"] = id.ToString(), ["name"] = "t" + id, ["use_type"] = 6, ["material_type"] = 18, ["count"] = count, ["effect_value"] = effect,
			["creatable_equipment_material_name"] = 0, ["creatable_equipment_name"] = 0 };
		var tables = new JsonObject { ["user_supporter"] = new JsonArray(supporter(5), supporter(6)), ["user_item"] = new JsonArray(ticket(901, 2, 1800), ticket(902, 1, 7200)) };
		using (GameServer seeded = Seeded.Server(new JsonObject { ["crystal"] = 15 }, tables, out string data, out string state)) {
			Game.Boot(seeded.Url, data);
			ToMissionList();
			Send("UI_MissionItem", "onClick_MissionItem");
			Send("Menu_MissionSelect", "onClick_Ready");
			UI_SupportSelectItem[] cards = GameObject.Find("Menu_Mission_SupportSelect").GetComponentsInChildren<UI_SupportSelectItem>();
			cards[0].SendMessage("onClick_Support");
			Game.StepUntil(() => false, 10);
			Transform offer = GameObject.Find("selectItemPanel").transform;
			Assert.Equal(new[] { "Label_Menu_Mission_SupportSelect_SelectItemCount_Value 2 Label_Mneu_Mission_SupportSelect_SelectItemEffect_Value 30", "Label_Menu_Mission_SupportSelect_SelectItemCount_Value 1 Label_Mneu_Mission_SupportSelect_SelectItemEffect_Value 120" },
				new[] { 1, 2 }.Select(i => offer.Find("selectWindowTickets" + i + "/selectWindowTicketCountValues" + i).GetComponent<UILabel>().text + " " + offer.Find("selectWindowTickets" + i + "/selectWindowTicketEffectValues" + i).GetComponent<UILabel>().text));
			Send("Menu_Mission_SupportSelect", "onClick_SupporterRecoveryitem3", 10);	// the gems
			Send("ShopMessageBox", "onClick_Yes");
			Assert.Equal("Menu_Supportn_Recovery_Supporter", Seeded.Message());
			JsonObject user = Seeded.Record(state);
			Assert.Equal(5, (int)user["user"]["crystal"]);
			Assert.True(System.DateTime.Parse(user["tables"]["user_supporter"].AsArray().Single(x => x["name"].ToString() == cards[0].SupporterData.Name)["sortie_time"].ToString()) <= System.DateTime.Now);
			UniqueComponent<MessageBox>.Instance.onClick_Ok();
			cards[0].SendMessage("onClick_Support");
			Game.StepUntil(() => false, 10);
			Assert.Equal(cards[0].SupporterData.Name, gv.Instance.SupporterData?.Name);	// chosen: it can go
			Assert.Equal("Power PowerUp Guard GuardUp iSupportSkill0002 iSupportSkill0003", skills(GameObject.Find("Menu_Mission_SupportSelect").transform.Find("skills")));
			Assert.Equal("Power PowerUp Guard GuardUp iSupportSkill0002 iSupportSkill0003", skills(cards[0].transform.Find("skills")));

			cards[1].SendMessage("onClick_Support");
			Game.StepUntil(() => false, 10);
			Send("Menu_Mission_SupportSelect", "onClick_SupporterRecoveryitem3", 10);
			Send("ShopMessageBox", "onClick_Yes");
			Assert.Equal("Error_Gem_Not_Enough", Seeded.Message());
			Assert.Equal(5, (int)Seeded.Record(state)["user"]["crystal"]);
			UniqueComponent<MessageBox>.Instance.onClick_Ok();
			Send("Menu_Mission_SupportSelect", "onClick_SupporterRecoveryitem2", 10);
			Send("IconMessageBox", "onClick_Yes");
			user = Seeded.Record(state);
			Assert.Equal(0, (int)user["tables"]["user_item"].AsArray().Single(x => x["item_id"].ToString() == "902")["count"]);
			Assert.True(System.DateTime.Parse(user["tables"]["user_supporter"].AsArray().Single(x => x["name"].ToString() == cards[1].SupporterData.Name)["sortie_time"].ToString()) <= System.DateTime.Now);
			Assert.DoesNotContain("Exception:", Game.Logged(() => { Send("Menu_Mission_SupportSelect", "onClick_MissionStart"); Assert.True(Game.StepUntil(() => Object.FindObjectOfType<cMakeMap>()?.IsRaceStatRace() == true && GameObject.Find("SupporterIcon") != null, 4500)); }));
			Assert.Equal(new[] { "iSupportSkill0002", "iSupportSkill0003" }, Object.FindObjectOfType<mbSupportTreasurePanel>().m_SupportIcons.Where(i => i.activeInHierarchy).Select(i => i.name));
		}
	}

	// The chase's goal from the mission's clear conditions: the first boss, escort, time, range or sweep condition sets it; none is a plain arrival.
	[Theory]
	[InlineData(null, eMissionGoal.ARRIVAL)]
	[InlineData(1L, eMissionGoal.BOSS)]
	[InlineData(2L, eMissionGoal.CONVOY)]
	[InlineData(3L, eMissionGoal.TIMELIMIT)]
	[InlineData(4L, eMissionGoal.SURVIVAL)]
	[InlineData(5L, eMissionGoal.ARRIVAL2)]
	public void TheGoalFollowsTheClearCondition(long? type, eMissionGoal goal)
	{
		var conditions = new List<Rebirth1.Network.StartMissionResponse.Condition>();
		if (type != null)
			conditions.Add(new Rebirth1.Network.StartMissionResponse.Condition(new Dictionary<string, object> { ["target_id"] = "0", ["need_value"] = "1", ["type"] = type.ToString() }));
		var data = new cMissionData();
		data.setConditions(conditions);
		Assert.Equal(goal, data.goal);
	}
}
