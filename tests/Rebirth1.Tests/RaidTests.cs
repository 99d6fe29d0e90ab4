using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Rebirth1.Duel;
using Rebirth1.GM;
using Rebirth1.Sys;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Raids, on the state a server keeps of users who played: a raid in its period listed in the history and its battle; a lost raid's
// rescue request, listed in another user's rescue list, who joins it and wins it; a won raid's roulette.
public class RaidTests
{
	internal static string Folder() { return Path.Combine(Path.GetTempPath(), "rebirth1-tests-" + Guid.NewGuid().ToString("N")); }

	// New users (one a data folder) who made their characters, skipping the tutorial, on a server stand-in keeping its state in a file: that state.
	internal static JsonObject Played(string state, params string[] data)
	{
		using (var server = new GameServer(state))
			foreach (string d in data) { Game.Boot(server.Url, d); Game.ToMainMenu(); }
		return (JsonObject)JsonNode.Parse(File.ReadAllText(state));
	}

	// The record of the user of a data folder (the device id the client sends comes from it).
	internal static JsonObject User(JsonObject state, string data) { EngineHost.DataPath = data; return (JsonObject)state["users"][SystemInfo.deviceUniqueIdentifier]; }

	// Another mission for the user: a copy of the user's first under another id and category (GameEnum.MissionCategory: 0 normal, 3 raid).
	internal static void Mission(JsonObject user, long id, long category)
	{
		var progress = (JsonArray)user["tables"]["mission_progress"];
		var mission = (JsonObject)progress[0]["mission"][0].DeepClone();
		mission["id"] = id;
		mission["mission_category"] = category;
		progress.Add(new JsonObject { ["mission"] = new JsonArray(mission), ["chapter"] = new JsonArray() });
	}

	static JsonObject Helper(string name, int rank) { return new JsonObject { ["user_name"] = name, ["level"] = "1", ["point"] = "0", ["point_ranking"] = rank.ToString(), ["asset_bundle_name"] = "" }; }

	static string At(int hours) { return DateTime.Now.AddHours(hours).ToString("yyyy-MM-dd HH:mm:ss"); }

	// A raid period around now, the raid's mission (500) for each user, and the first user's running raid, its boss at 500 of 1000 hit points
	// for three more hours; the first user's bikes have the hit points given (the others a new user's).
	static string Raid(long bikeHp, params string[] data)
	{
		string state = data[0] + ".state.json";
		JsonObject s = Played(state, data);
		s["raid_start_date"] = At(-24);
		s["raid_end_date"] = At(24);
		s["add_raid_reward_end_date"] = At(48);
		foreach (string d in data) Mission(User(s, d), 500, 3);
		JsonObject finder = User(s, data[0]);
		foreach (JsonObject bike in (JsonArray)finder["tables"]["user_bike"]) bike["hit_point"] = bikeHp;
		finder["tables"]["running_user_raid"] = new JsonArray(new JsonObject { ["user_raid_id"] = 1, ["mission_id"] = "500", ["level"] = "1", ["name"] = "raid_boss", ["now_hp"] = "500", ["max_hp"] = "1000",
			["escape_date_time"] = At(3), ["rescue_user_num"] = "0", ["point"] = "0", ["point_ranking"] = "0", ["user_id"] = finder["user"]["user_id"].DeepClone(), ["user_name"] = "finder",
			["asset_bundle_name"] = "", ["rescue_user"] = new JsonArray(), ["gasoline"] = "1", ["is_rescue_request"] = 0 });
		File.WriteAllText(state, s.ToJsonString());
		return state;
	}

	// A known user, from the title to home.
	internal static void Home(string url, string data)
	{
		Game.Boot(url, data);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 3000));
		Assert.True(Game.StepUntil(() => MenuController.Instance.CurrentMenuName == MenuController.Menu_Home, 600));
	}

	// Home's raid button: the raid history's one row.
	static UI_RaidHistoryItem History(string url, string data, string tab = null)
	{
		Home(url, data);
		Seeded.Tap("Menu_Home", "onClick_Raid");
		if (tab != null) Seeded.Tap("Menu_Mission_RaidHistory", tab);
		return GameObject.Find("Menu_Mission_RaidHistory").GetComponentsInChildren<UI_RaidHistoryItem>().Single(i => i.IsCreated);
	}

	// which of the encounter, help and end tabs' pages are up
	static bool[] Pages() { return new[] { "encount", "help", "end" }.Select(t => GameObject.Find("Menu_Mission_RaidHistory").transform.Find(t + "TabSelected").gameObject.activeSelf).ToArray(); }

	static string Label(Component row, string path) { return row.transform.Find(path).GetComponent<UILabel>().text; }

	// The row's battle button, through the mission's status and the supporter choice, into the raid's chase.
	static void Battle(UI_RaidHistoryItem row)
	{
		row.onClick_Button();
		Game.StepUntil(() => false, 150);
		Seeded.Tap("Menu_MissionSelect", "onClick_Ready");
		Seeded.Tap("Menu_Mission_SupportSelect", "onClick_MissionStart");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 3000));
	}

	// Also an ended raid of the user's, its reward not taken (GameEnum.RaidBossRewardState 1): the End tab's button takes it; its row's item shows its helpers' ranking, best first, and the user's own row.
	[Fact]
	public void ARaidInItsPeriodIsListedInTheHistoryAndItsBattleStartsOnTheRaidsBossAndAnEndedOnesRewardIsTaken()
	{
		string a = Folder(), state = Raid(1, a);
		JsonObject s = (JsonObject)JsonNode.Parse(File.ReadAllText(state));
		User(s, a)["user"]["crystal"] = 128;	// the login's continue_mission_gem
		User(s, a)["tables"]["end_user_raid"] = new JsonArray(new JsonObject { ["user_raid_id"] = 2, ["mission_id"] = "500", ["level"] = "1", ["name"] = "raid_boss", ["now_hp"] = "0", ["max_hp"] = "1000",
			["escape_date_time"] = At(-1), ["rescue_user_num"] = "0", ["point"] = "0", ["point_ranking"] = "0", ["user_id"] = User(s, a)["user"]["user_id"].DeepClone(), ["user_name"] = "finder",
			["asset_bundle_name"] = "", ["rescue_user"] = new JsonArray(Helper("Tifa", 2), Helper("Barret", 1)), ["is_kill"] = 1, ["is_over_kill"] = 0, ["reward_state"] = 1, ["is_end_roulette"] = 1, ["kill_date_time"] = At(-1) });
		File.WriteAllText(state, s.ToJsonString());
		using (var server = new GameServer(state)) {
			UI_RaidHistoryItem row = History(server.Url, a);
			Assert.True(gv.Instance.IsRaidPeriod);
			Assert.Equal("500 / 1000", Label(row, "hitPointValue"));

			Assert.Equal(new[] { true, false, false }, Pages());
			Seeded.Tap("Menu_Mission_RaidHistory", "onClick_EndTab");
			Assert.Equal(new[] { false, false, true }, Pages());
			GameObject.Find("Menu_Mission_RaidHistory").GetComponentsInChildren<UI_RaidHistoryItem>().Single(i => i.IsCreated).SendMessage("onClick_Button");
			Assert.True(Game.StepUntil(() => Seeded.Message() == "Message_Raid_GetReward_EncounterHistory", 300));
			Assert.Equal(2, (int)User((JsonObject)JsonNode.Parse(File.ReadAllText(state)), a)["tables"]["end_user_raid"][0]["reward_state"]);
			UniqueComponent<MessageBox>.Instance.onClick_Ok();
			GameObject.Find("Menu_Mission_RaidHistory").GetComponentsInChildren<UI_RaidHistoryItem>().Single(i => i.IsCreated).SendMessage("onClick_Item");
			Assert.Equal(new[] { "Barret", "Tifa", gv.Instance.My.Name }, GameObject.Find("rankingWindow").GetComponentsInChildren<UILabel>().Where(l => l.name == "userName").Select(l => l.text)); // then the user's own row
			Seeded.Tap("rankingWindow", "onClick_Confirm");
			Seeded.Tap("Menu_Mission_RaidHistory", "onClick_EncountTab");
			row = GameObject.Find("Menu_Mission_RaidHistory").GetComponentsInChildren<UI_RaidHistoryItem>().Single(i => i.IsCreated);
			Battle(row);
			Assert.Contains(server.Log, l => l.Contains("/start_mission") && l.EndsWith("-> 0"));
			Assert.True(Game.StepUntil(() => Object.FindObjectOfType<cMakeMap>().IsRaceStatRace(), 1500));
			Assert.Equal(500, cBattleParam.instance.enemy.hp);	// the boss as the raid's row leaves it
			// the sword swung until it hits the boss (once) or the boss's limit break takes the bike's one hit point: lost, the rescue declined and the continue taken,
			// the battle goes on with the boss at the raid's hit points less the damage dealt
			for (int i = 0; i < 200 && cBattleParam.instance.enemy.hp == 500 && Application.loadedLevelName == "Chase"; i++) { EngineHost.Key(i % 2 == 0 ? KeyCode.Z : KeyCode.X); Game.StepUntil(() => false, 10); }
			long left = cBattleParam.instance.enemy.hp;
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Duel", 3000));
			mbRequestRescuePanel rescue = null;
			Assert.True(Game.StepUntil(() => { EngineHost.Tap(); return (rescue = Object.FindObjectOfType<mbRequestRescuePanel>()) != null; }, 3000));
			MissionTests.TapOn(rescue.m_CancelRescueButton);
			mbContinuePanel panel = null;
			Assert.True(Game.StepUntil(() => (panel = Object.FindObjectOfType<mbContinuePanel>()) != null, 300));
			MissionTests.TapOn(panel.m_ButtonContinue);
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase" && Object.FindObjectOfType<cMakeMap>().IsRaceStatRace(), 3000));
			Assert.Contains(server.Log, l => l.Contains("/use_crystal") && l.EndsWith("-> 0"));
			Assert.Equal(left, cBattleParam.instance.enemy.hp);
			Assert.Equal(left.ToString(), User((JsonObject)JsonNode.Parse(File.ReadAllText(state)), a)["tables"]["running_user_raid"][0]["now_hp"].ToString());
			Assert.DoesNotContain(server.Log, l => l.Contains("/end_mission"));
		}
	}

	[Fact]
	public void ALostRaidsRescueRequestIsInAnotherUsersRescueListWhoJoinsAndWinsTheRaid()
	{
		string a = Folder(), b = Folder();
		using (var server = new GameServer(Raid(1, a, b))) {
			Battle(History(server.Url, a));
			// the boss's attack takes the bike's one hit point: the lose view, after a tap, offers to ask for rescue
			mbRequestRescuePanel panel = null;
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Duel", 3000));
			Assert.True(Game.StepUntil(() => { EngineHost.Tap(); return (panel = Object.FindObjectOfType<mbRequestRescuePanel>()) != null; }, 3000));
			Assert.True(DuelTests.On(panel.m_RequestRescueButton, "TextRaid_BUTTON_REQUEST_RESCUE") && DuelTests.On(panel.m_CancelRescueButton, "TextRaid_BUTTON_CANCEL_RESCUE"));	// each caption on its button
			MissionTests.TapOn(panel.m_RequestRescueButton);
			Assert.True(Game.StepUntil(() => server.Log.Any(l => l.Contains("/send_rescue") && l.EndsWith("-> 0")), 600));
			// the other user's help tab lists the raid under its finder's name, and its battle starts
			UI_RaidHistoryItem row = History(server.Url, b, "onClick_HelpTab");
			Assert.Equal("finder", Label(row, "encounter/encounterName"));
			Battle(row);
			Assert.Contains(server.Log, l => l.Contains("/start_mission") && l.EndsWith("-> 0"));
			Win(server, "Message_Raid_GetReward_Helper");
		}
	}

	[Fact]
	public void AWonRaidGoesToTheRaidRouletteWhoseRewardsGoToTheServer()
	{
		string a = Folder();
		using (var server = new GameServer(Raid(1000, a))) {
			Battle(History(server.Url, a));
			Win(server, "Message_Raid_GetReward_Encounter");
		}
	}

	// The raid's boss beaten by the sword; the result panels, the raid roulette's decide and its confirmation; the rewards to the server,
	// and the menu's message of the finder's (or helper's) reward.
	static void Win(GameServer server, string message)
	{
		cBattlePlayerParam boss = cBattleParam.instance.enemy;
		Assert.True(Game.StepUntil(() => Object.FindObjectOfType<cMakeMap>().IsRaceStatRace(), 1500));
		for (int i = 0; i < 400 && boss.hp > 0; i++) {
			EngineHost.Key(i % 2 == 0 ? KeyCode.Z : KeyCode.X);
			Game.StepUntil(() => false, 10);
		}
		Assert.True(Game.StepUntil(() => server.Log.Any(l => l.Contains("/end_mission") && l.EndsWith("-> 0")), 1500));
		// the result panels go on at a tap, the reward window's Next to the roulette
		Assert.True(Game.StepUntil(() => { EngineHost.Tap(); return GameObject.Find("ResultReward")?.transform.Find("m_Window").gameObject.activeSelf == true; }, 1500));
		Seeded.Tap("ResultReward", "onClickNext");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Roulette", 1500));
		// the wheel stops at a tap; decide (below the detail button), then decide again in the confirmation (right of "select again")
		mbDuelButton decide = null;
		Assert.True(Game.StepUntil(() => { EngineHost.Tap(); return (decide = Object.FindObjectsOfType<mbDuelButton>().OrderBy(x => x.transform.position.y).FirstOrDefault()) != null; }, 3000));
		Assert.True(Game.StepUntil(() => !cScreen.IsFade(), 300));
		Game.StepUntil(() => false, 60);
		MissionTests.TapOn(decide.gameObject);
		Assert.True(Game.StepUntil(() => Object.FindObjectsOfType<mbDuelButton>().Length == 2 && !decide.gameObject.activeInHierarchy, 600));
		Game.StepUntil(() => false, 30);
		GameObject ok = Object.FindObjectsOfType<mbDuelButton>().OrderBy(x => x.transform.position.x).Last().gameObject;
		Vector3 at = ok.transform.TransformPoint(cButtonReceiver.GetBounds(ok).center);	// a bar button: its parts' meshes
		EngineHost.Tap(at.x + Screen.width / 2f, at.y + Screen.height / 2f);
		// the raid's rewards go to the server; the menu tells they were received
		Assert.True(Game.StepUntil(() => server.Log.Any(l => l.Contains("/add_raid_roulette_reward") && l.EndsWith("-> 0")), 1500));
		Assert.True(Game.StepUntil(() => { EngineHost.Tap(); return Application.loadedLevelName == "CCS_MainMenu"; }, 3000));
		Assert.True(Game.StepUntil(() => Seeded.Message() == message, 600));
	}
}
