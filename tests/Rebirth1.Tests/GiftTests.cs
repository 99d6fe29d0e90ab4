using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// A user the server stand-in knows by this run's device id, with the rows a test gives it (as the server hands them to the client's tables).
static class Seeded
{
	public static readonly string Later = "2100-01-01 00:00:00";

	// more: the state file's other keys (its users beside this one, the server's settings and tables)
	public static GameServer Server(JsonObject user, JsonObject tables, out string data, out string state, JsonObject more = null)
	{
		data = Path.Combine(Path.GetTempPath(), "rebirth1-tests-" + Guid.NewGuid().ToString("N"));
		state = data + ".state.json";
		return Server(data, user, tables, more);
	}

	public static GameServer Server(string data, JsonObject user, JsonObject tables, JsonObject more = null)
	{
		string state = data + ".state.json";
		EngineHost.DataPath = data; // the device id the client sends comes from its data folder
		user["id"] = 1; user["user_id"] = "1"; user["name"] = ""; user["user_state"] = 1;
		user["icon"] = new JsonArray(new JsonObject { ["id"] = "0", ["name"] = "", ["asset_bundle_name"] = "" });
		JsonObject file = more ?? new JsonObject();
		if (file["users"] == null) file["users"] = new JsonObject();
		file["users"][SystemInfo.deviceUniqueIdentifier] = new JsonObject { ["uuid"] = SystemInfo.deviceUniqueIdentifier, ["user"] = user, ["tables"] = tables };
		file["next_id"] = 100;
		File.WriteAllText(state, file.ToJsonString());
		return new GameServer(state);
	}

	// The user's record as the server stand-in keeps it after the last request.
	public static JsonObject Record(string state) { return (JsonObject)JsonNode.Parse(File.ReadAllText(state))["users"][SystemInfo.deviceUniqueIdentifier]; }

	public static JsonObject Gift(string id, string itemType, string itemId, string count, string limitedTime)
	{
		return new JsonObject { ["id"] = id, ["item_id"] = itemId, ["name"] = "gift" + id, ["rarity"] = 1, ["icon_background"] = 0, ["count"] = count, ["item_type"] = itemType,
			["message"] = "", ["limited_time"] = limitedTime, ["get_time"] = "2000-01-01 00:00:00", ["received"] = 0, ["asset_bundle_name"] = "" };
	}

	// GameEnum.AchievementType 27: GetGil
	public static JsonObject GilAchievement(string id, string conditionCount)
	{
		return new JsonObject { ["id"] = id, ["type"] = "27", ["condition_count"] = conditionCount, ["point"] = "10", ["current_count"] = "0", ["is_clear"] = 0, ["is_receipt"] = 0, ["gem"] = "5" };
	}

	public static string Message() { return UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text; }

	public static void Tap(string obj, string handler, int frames = 150)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}
}

// The gift box: a gift received moves to the received list and its item goes to the user; "receive all" tells all, some or none.
public class GiftTests
{
	[Fact]
	public void AGiftReceivedMovesToTheReceivedListAndItsItemGoesToTheUser()
	{
		// GameEnum.Item 9: Material
		using (var server = Seeded.Server(new JsonObject(), new JsonObject { ["user_gift"] = new JsonArray(Seeded.Gift("1", "9", "7", "3", Seeded.Later)) }, out string data, out string state)) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Assert.Equal("1", GameObject.Find("Menu_Home").GetComponentsInChildren<UILabel>(true).First(l => l.name == "giftBoxBadgeValue").text); // the gifts not received
			Seeded.Tap("Menu_Home", "onClick_GiftBox");
			UI_GiftBoxItem row = GameObject.Find("Menu_Home_GiftBox").GetComponentsInChildren<UI_GiftBoxItem>().Single(i => i.IsCreated);
			Assert.Equal("1", row.GiftData.Id);
			row.onClick_ListItem();
			Assert.True(Game.StepUntil(() => Seeded.Message() == "Message_Menu_Gift_Received gift1 3", 300));
			Assert.Equal("3", Seeded.Record(state)["tables"]["user_item"].AsArray().Single(i => i["item_id"].ToString() == "7")["count"].ToString());

			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			Game.StepUntil(() => false, 100);
			Assert.Empty(GameObject.Find("Menu_Home_GiftBox").GetComponentsInChildren<UI_GiftBoxItem>());
			Seeded.Tap("Menu_Home_GiftBox", "onClick_HistoryButton");
			UI_GiftBoxItem received = GameObject.Find("Menu_Home_GiftBox").GetComponentsInChildren<UI_GiftBoxItem>().Single(i => i.IsCreated);
			Assert.Equal("1", received.ReceivedGiftData.Id);
		}
	}

	[Fact]
	public void ReceiveAllTellsWhetherSomeOrNoneOfTheGiftsCouldBeReceived()
	{
		// a gift of gil and one whose limited time has passed
		var gifts = new JsonArray(Seeded.Gift("1", "1", "0", "100", Seeded.Later), Seeded.Gift("2", "1", "0", "50", "2001-01-01 00:00:00"));
		using (var server = Seeded.Server(new JsonObject(), new JsonObject { ["user_gift"] = gifts }, out string data, out string state)) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Seeded.Tap("Menu_Home", "onClick_GiftBox");
			Seeded.Tap("Menu_Home_GiftBox", "onClick_GetAllButton");
			Assert.Equal("Message_Menu_Gift_AllReceivedOnlyPossible", Seeded.Message());
			Assert.Equal(100, (long)Seeded.Record(state)["user"]["gil"]);

			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			Game.StepUntil(() => false, 100);
			Seeded.Tap("Menu_Home_GiftBox", "onClick_GetAllButton");
			Assert.Equal("Message_Menu_Gift_AllReceivedNotPossible", Seeded.Message());
			Assert.Equal(100, (long)Seeded.Record(state)["user"]["gil"]);
		}
	}

	// The server's serial code SPRING gives 300 gil as a gift: entered from the others menu, its gift is listed and is the user's; entered again,
	// or an unknown code, it is refused.
	[Fact]
	public void ASerialCodeGivesItsGiftsOnceAndAnUnknownOneIsRefused()
	{
		var codes = new JsonObject { ["serial_code"] = new JsonObject { ["SPRING"] = JsonNode.Parse("[{\"item_type\":1,\"count\":300}]") } };
		using (var server = Seeded.Server(new JsonObject(), new JsonObject(), out string data, out string state, codes)) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Others");
			Seeded.Tap("Menu_Others", "onClick_SerialCode");
			UIInput code = GameObject.Find("Menu_Others_SerialCode").transform.Find("serialCode").GetComponent<UIInput>();
			code.value = "SPRING";
			Seeded.Tap("Menu_Others_SerialCode", "onClick_SerialCode");
			Assert.Equal("Label_Menu_Gift_Gil×300", GameObject.Find("Menu_Others_SerialCode").GetComponentInChildren<UI_SerialCodeItem>().transform.Find("name").GetComponent<UILabel>().text);
			Assert.Equal("300", Seeded.Record(state)["tables"]["user_gift"].AsArray().Single()["count"].ToString());

			Seeded.Tap("Menu_Others_SerialCode", "onClick_ReEnter", 10);
			code.value = "SPRING";
			Seeded.Tap("Menu_Others_SerialCode", "onClick_SerialCode");
			Assert.Equal("Message_Menu_Others_SerialCode_AlreadyInputSerialCode", Seeded.Message());
			UniqueComponent<MessageBox>.Instance.onClick_Ok();
			code.value = "WINTER";
			Seeded.Tap("Menu_Others_SerialCode", "onClick_SerialCode");
			Assert.Equal("Message_Menu_Others_SerialCode_SerialCodeNotAvailable", Seeded.Message());
			Assert.Single(Seeded.Record(state)["tables"]["user_gift"].AsArray());
		}
	}
}

// Achievements: one the user's state has reached is received (its points and gems go to the user); one not reached, or already received, is refused.
public class AchievementTests
{
	[Fact]
	public void AnAchievementReachedIsReceivedAndItsPointsAndGemsGoToTheUser()
	{
		// the user's gil reaches the achievement's condition
		using (var server = Seeded.Server(new JsonObject { ["gil"] = 5, ["crystal"] = 1 }, new JsonObject { ["user_achievement"] = new JsonArray(Seeded.GilAchievement("1", "5")) }, out string data, out string state)) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Others");
			Seeded.Tap("TutorialMessageBox", "onClick_Window"); // the explanation shown on the first visit, read
			Seeded.Tap("Menu_Others", "onClick_Achievement");
			UI_AchievementItem item = GameObject.Find("Menu_Others_AchievementList").GetComponentsInChildren<UI_AchievementItem>().Single(i => i.IsCreated);
			Assert.True(item.IsEnableReceiveButton);
			item.onClick_Receive();
			Transform box = UniqueComponent<ShopMessageBox>.Instance.transform;
			Assert.True(Game.StepUntil(() => box.Find("message").GetComponent<UILabel>().text == "Message_Menu_Others_AchievementList_Received", 300));
			Assert.Equal("0", box.Find("addMessageValue").GetComponent<UILabel>().text);
			Assert.Equal("10", box.Find("addMessageAddValue").GetComponent<UILabel>().text);
			Assert.Equal("6", box.Find("possessionJemAddValue").GetComponent<UILabel>().text);
			Assert.Equal(10, (long)Seeded.Record(state)["user"]["ap"]);

			// the device's back key closes the result as its Ok does: the achievement is dimmed as received, and no gems are spent
			EngineHost.Key(KeyCode.Escape);
			Game.StepUntil(() => false, 100);
			Assert.False(box.gameObject.activeSelf);
			Assert.True(item.transform.Find("filter").gameObject.activeSelf);
			Assert.DoesNotContain(server.Log, l => l.Contains("/use_crystal"));
		}
	}

	[Fact]
	public void AnAchievementNotReachedOrAlreadyReceivedIsRefusedAndAGiftOfGilReachesIt()
	{
		var achievements = new JsonArray(Seeded.GilAchievement("1", "5"), Seeded.GilAchievement("2", "100"));
		var gifts = new JsonArray(Seeded.Gift("1", "1", "0", "100", Seeded.Later));
		using (var server = Seeded.Server(new JsonObject { ["gil"] = 5 }, new JsonObject { ["user_achievement"] = achievements, ["user_gift"] = gifts }, out string data, out string state)) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Others");
			Seeded.Tap("TutorialMessageBox", "onClick_Window"); // the explanation shown on the first visit, read
			Seeded.Tap("Menu_Others", "onClick_Achievement");
			GameObject list = GameObject.Find("Menu_Others_AchievementList");
			UI_AchievementItem reached = list.GetComponentsInChildren<UI_AchievementItem>().Single(i => i.AchievementData.Id == "1");
			UI_AchievementItem notReached = list.GetComponentsInChildren<UI_AchievementItem>().Single(i => i.AchievementData.Id == "2");
			Assert.False(notReached.IsEnableReceiveButton);
			list.SendMessage("onClick_Receive", notReached);
			Assert.True(Game.StepUntil(() => Seeded.Message() == "Error_Achievement_Not_Yet_Achieved", 300));
			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			list.SendMessage("onClick_Receive", reached);
			Game.StepUntil(() => false, 150);
			UniqueComponent<ShopMessageBox>.Instance.onClick_Ok();
			list.SendMessage("onClick_Receive", reached);
			Assert.True(Game.StepUntil(() => Seeded.Message() == "Error_Achievement_Arleady_Receipt", 300));
			Assert.Equal(10, (long)Seeded.Record(state)["user"]["ap"]);

			// 100 gil more from a gift: the user's gil reaches the second achievement
			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Home");
			Seeded.Tap("Menu_Home", "onClick_GiftBox");
			GameObject.Find("Menu_Home_GiftBox").GetComponentsInChildren<UI_GiftBoxItem>().Single(i => i.IsCreated).onClick_ListItem();
			Assert.True(Game.StepUntil(() => Seeded.Message() == "Message_Menu_Gift_Received_Gil 100", 300));
			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Others");
			Seeded.Tap("Menu_Others", "onClick_Achievement");
			Assert.True(GameObject.Find("Menu_Others_AchievementList").GetComponentsInChildren<UI_AchievementItem>().Single(i => i.AchievementData.Id == "2").IsEnableReceiveButton);
			// the received one is dimmed by its filter, the other not
			Assert.Equal(new[] { true, false }, new[] { "1", "2" }.Select(id => GameObject.Find("Menu_Others_AchievementList").GetComponentsInChildren<UI_AchievementItem>().Single(i => i.AchievementData.Id == id).transform.Find("filter").gameObject.activeSelf));
		}
	}
}

// The ranking event from the home banner: its detail screen, then the ranking list filled from the server stand-in's users; an ended ranking's result over home.
public class RankingTests
{
	// A campaign, a mako campaign, an ended ranking and a boss event (GameEnum.EventMenuType 2, 7, 6, 1): the home pager shows a page a banner, and each banner opens its detail screen
	// (the mako campaign's with no detail button, as its event has no URL; the ended ranking's, before the first keep-alive, with rank and points 0);
	// the boss event's rewards show its event mission's quotas, a row an item (its range, name and count), with the mission's count and the next quota's;
	// a second event mission (the boss event's) and a second reward tier (the ranking's, its tiers in its event row), once chosen in the pull-down, show theirs.
	[Fact]
	public void EachEventBannerOpensItsDetail()
	{
		string start = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
		Func<string, string, JsonObject> ev = (id, type) => new JsonObject { ["event_id"] = id, ["name"] = "0", ["description"] = "7" + id, ["is_reward"] = 0, ["is_ranking"] = 0, ["mission_category"] = "2",
			["event_menu_type"] = type, ["asset_bundle_name"] = "", ["start_date"] = start, ["end_date"] = Seeded.Later, ["bgm_id"] = "0", ["first_half_end_date"] = Seeded.Later, ["second_half_end_date"] = Seeded.Later };
		Func<string, string, string, JsonObject> tier = (from, to, count) => new JsonObject { ["quota_id"] = from, ["quota_count"] = from, ["quota_count_to"] = to, ["is_achieved"] = 0,
			["items"] = new JsonArray(new JsonObject { ["item_id"] = "7", ["item_type"] = "9", ["item_name"] = "0", ["item_asset_bundle_name"] = "", ["item_rarity"] = "1", ["item_count"] = count }) };
		Func<string, string, string, JsonObject> quota = (from, to, count) => { JsonObject q = tier(from, to, count); q["items"] = q["items"].ToJsonString(); return q; };	// an event mission's row keeps its items as text
		JsonObject boss = ev("2", "1");
		boss["is_reward"] = 1;
		Func<string, string, JsonArray, string, string, JsonObject> mission = (id, name, quotas, count, next) => new JsonObject { ["event_mission_id"] = id, ["event_mission_name"] = name, ["event_id"] = "2", ["event_target_id"] = "0",
			["achieve_reward_message"] = "", ["event_quota"] = quotas, ["count"] = count, ["next_reward_count"] = next, ["is_new"] = 1, ["is_clear"] = 0, ["event_mission_progress"] = new JsonArray() };
		boss["event_mission"] = new JsonArray(mission("1", "5", new JsonArray(quota("10", "20", "2"), quota("20", "30", "5")), "3", "10"), mission("2", "6", new JsonArray(quota("1", "1", "9")), "0", "1"), mission("3", "8", new JsonArray(quota("5", "5", "1")), "0", "5"));
		JsonObject other = ev("5", "1"), only = mission("4", "9", new JsonArray(quota("2", "2", "3")), "1", "2");	// another boss event, with one event mission
		other["is_reward"] = 1;
		only["event_id"] = "5";
		other["event_mission"] = new JsonArray(only);
		JsonObject ranking = ev("4", "6");
		ranking["is_reward"] = 1;
		ranking["is_ranking"] = 1;
		ranking["event_quota"] = new JsonObject { ["0"] = new JsonArray(tier("1", "1", "8")), ["1"] = new JsonArray(tier("2", "10", "4")) };	// its reward tiers (GameEnum.QuotaType 0, 1): the pull-down's choices
		using (var server = Seeded.Server(new JsonObject(), new JsonObject { ["event"] = new JsonArray(ev("1", "2"), boss, ev("3", "7"), ranking, other) }, out string data, out string state)) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Assert.True(Game.StepUntil(() => GameObject.Find("EventBannerItem - 5") != null, 600));
			Assert.Equal(5, GameObject.Find("bannerPagesGrid").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
			Seeded.Tap("EventBannerItem - 1", "onClick_EventBannerItem");
			Assert.Equal("71", GameObject.Find("Menu_Home_EventDetail").GetComponentInChildren<UILabel>().text);
			Seeded.Tap("Menu_Home_EventDetail", "onClick_Back");
			Seeded.Tap("EventBannerItem - 3", "onClick_EventBannerItem");
			Transform campaign = GameObject.Find("Menu_Custom_MakoCompose_Campaign").transform;
			Assert.Equal("73", campaign.Find("detail").GetComponent<UILabel>().text);
			Assert.False(campaign.Find("detailButton").gameObject.activeSelf); // no URL: no detail button
			Seeded.Tap("Menu_Custom_MakoCompose_Campaign", "onClick_Back");
			Seeded.Tap("EventBannerItem - 4", "onClick_EventBannerItem");
			Transform final = GameObject.Find("Menu_Home_RankingEventFinalDetail").transform;
			Assert.Equal("74 0 0", string.Join(" ", new[] { "detail", "rank", "rankingPts" }.Select(l => final.Find(l).GetComponent<UILabel>().text)));
			Seeded.Tap("Menu_Home_RankingEventFinalDetail", "onClick_RewardConfirm");
			Transform tiers = GameObject.Find("Menu_Mission_RankingEventReward").transform;
			Func<string> shown = () => string.Join(" ", tiers.GetComponentsInChildren<UI_RankingEventRewardItem>().Select(i => i.transform.Find("achieveCount").GetComponent<UILabel>().text + " " + i.transform.Find("itemDescription").GetComponent<UILabel>().text));
			Assert.Equal("1 0×8", shown());
			string picked = Game.Logged(() => {	// the second tier, chosen in the pull-down
				tiers.Find("pullDownList").GetComponent<UIPopupList>().value = "Label_UI_Listbox_RankingEvent_Reward_1";
				Seeded.Tap("Menu_Mission_RankingEventReward", "changeSelectedInfo");
			});
			Assert.Equal("2～10 0×4", shown());
			Assert.DoesNotContain("Exception", picked);
			Seeded.Tap("CommonInformation", "onClickBack");
			Seeded.Tap("Menu_Home_RankingEventFinalDetail", "onClick_Back");
			Seeded.Tap("EventBannerItem - 2", "onClick_EventBannerItem");
			Assert.Equal("72", GameObject.Find("Menu_Home_BossEventDetail").transform.Find("scrollView/detail").GetComponent<UILabel>().text);
			Assert.NotNull(GameObject.Find("Menu_Home_BossEventDetail").GetComponentInChildren<UI_EventItem>());
			Seeded.Tap("Menu_Home_BossEventDetail", "onClick_RewardConfirm");
			Transform rewards = GameObject.Find("Menu_Mission_EventMissionReward").transform;
			Assert.Equal(1f, rewards.GetComponent<UIPanel>().alpha);	// faded in once the list is built
			Assert.Equal(new[] { "10～20 0×2", "20～30 0×5" }, rewards.GetComponentsInChildren<UI_EventMissionRewardItem>().Select(i => i.transform.Find("achieveCount").GetComponent<UILabel>().text + " " + i.transform.Find("itemDescription").GetComponent<UILabel>().text));
			Assert.Equal("3 10", rewards.Find("nowCount").GetComponent<UILabel>().text + " " + rewards.Find("nextCount").GetComponent<UILabel>().text);
			string second = Game.Logged(() => {	// the second event mission, chosen in the pull-down
				rewards.Find("pullDownList").GetComponent<UIPopupList>().value = "6";
				Seeded.Tap("Menu_Mission_EventMissionReward", "changeSelectedInfo");
			});
			Assert.Equal(new[] { "1 0×9" }, rewards.GetComponentsInChildren<UI_EventMissionRewardItem>().Select(i => i.transform.Find("achieveCount").GetComponent<UILabel>().text + " " + i.transform.Find("itemDescription").GetComponent<UILabel>().text));
			Assert.Equal("0 1", rewards.Find("nowCount").GetComponent<UILabel>().text + " " + rewards.Find("nextCount").GetComponent<UILabel>().text);
			Assert.DoesNotContain("Exception", second);
			string next = Game.Logged(() => {	// the third event mission chosen, then the other event's list
				rewards.Find("pullDownList").GetComponent<UIPopupList>().value = "8";
				Seeded.Tap("Menu_Mission_EventMissionReward", "changeSelectedInfo");
				Seeded.Tap("CommonInformation", "onClickBack");
				Seeded.Tap("Menu_Home_BossEventDetail", "onClick_Back");
				Seeded.Tap("EventBannerItem - 5", "onClick_EventBannerItem");
				Seeded.Tap("Menu_Home_BossEventDetail", "onClick_RewardConfirm");
			});
			rewards = GameObject.Find("Menu_Mission_EventMissionReward").transform;
			Assert.Equal(1f, rewards.GetComponent<UIPanel>().alpha);
			Assert.Equal(new[] { "2 0×3" }, rewards.GetComponentsInChildren<UI_EventMissionRewardItem>().Select(i => i.transform.Find("achieveCount").GetComponent<UILabel>().text + " " + i.transform.Find("itemDescription").GetComponent<UILabel>().text));
			Assert.Equal("1 2", rewards.Find("nowCount").GetComponent<UILabel>().text + " " + rewards.Find("nextCount").GetComponent<UILabel>().text);
			Assert.DoesNotContain("Exception", next);
			// the database reads go on: home's banners and the mission menu's chapters fill
			Seeded.Tap("CommonInformation", "onClickBack");
			Seeded.Tap("Menu_Home_BossEventDetail", "onClick_Back");
			Assert.True(Game.StepUntil(() => GameObject.Find("EventBannerItem - 5") != null, 600));
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Mission");
			Seeded.Tap("TutorialMessageBox", "onClick_Window");
			Assert.NotNull(GameObject.Find("UI_ChapterItem"));
		}
	}

	// A ranking event's next reward (GameEnum.QuotaType 0 tier, 200 points) of gems (GameEnum.Item 2: Crystal) shows the gem icon on its detail;
	// an event whose reward tier holds no quota opens its rewards, empty.
	[Fact]
	public void ARankingEventsNextGemRewardShowsTheGemAndATierWithNoQuotaOpensEmpty()
	{
		var ev = new JsonObject { ["event_id"] = "1", ["name"] = "0", ["description"] = "0", ["is_reward"] = 1, ["is_ranking"] = 1, ["mission_category"] = "2", ["event_menu_type"] = "5",
			["asset_bundle_name"] = "", ["start_date"] = "2000-01-01 00:00:00", ["end_date"] = Seeded.Later, ["bgm_id"] = "0", ["first_half_end_date"] = Seeded.Later, ["second_half_end_date"] = Seeded.Later };
		var gems = new JsonArray(new JsonObject { ["item_id"] = "0", ["item_type"] = "2", ["item_name"] = "0", ["item_asset_bundle_name"] = "", ["item_rarity"] = "1", ["item_count"] = "5" });
		foreach (JsonArray quotas in new[] { new JsonArray(new JsonObject { ["quota_id"] = "1", ["quota_count"] = "200", ["quota_count_to"] = "200", ["is_achieved"] = 0, ["items"] = gems }), new JsonArray() }) {
			ev["event_quota"] = new JsonObject { ["0"] = quotas };
			using (var server = Seeded.Server(new JsonObject(), new JsonObject { ["event"] = new JsonArray(ev.DeepClone()) }, out string data, out string state)) {
				Game.Boot(server.Url, data);
				Game.ToMainMenu();
				Assert.True(Game.StepUntil(() => GameObject.Find("EventBannerItem - 1") != null, 600));
				Seeded.Tap("EventBannerItem - 1", "onClick_EventBannerItem");
				if (quotas.Count > 0) {
					Assert.Equal("ic_jem_l", GameObject.Find("Menu_Home_RankingEventDetail").transform.Find("icon").GetComponent<UISprite>().spriteName);
					continue;
				}
				string opened = Game.Logged(() => Seeded.Tap("Menu_Home_RankingEventDetail", "onClick_RewardConfirm"));
				Assert.DoesNotContain("Exception", opened);
				Assert.Empty(GameObject.Find("Menu_Mission_RankingEventReward").GetComponentsInChildren<UI_RankingEventRewardItem>());
			}
		}
	}

	// A ranking event whose ranking (both halves) ended an hour ago, its event (the result's time) running on, and a user before this one in the state with fewer ranking points:
	// its detail opens before the first keep-alive; the result is announced with the keep-alive and shows over home, reached two keep-alives later, once (not at the next start either); the detail then shows the user's rank and points, the ranking lists the users by their points.
	[Fact]
	public void AnEndedRankingEventsResultShowsOnceOverHomeAndItsRankingListsTheUsersByPoints()
	{
		// GameEnum.MissionCategory 2: Event; GameEnum.EventMenuType 5: EventMission_Ranking
		string start = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"), ended = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
		var ev = new JsonObject { ["event_id"] = "1", ["name"] = "0", ["description"] = "0", ["is_reward"] = 0, ["is_ranking"] = 1, ["mission_category"] = "2", ["event_menu_type"] = "5",
			["asset_bundle_name"] = "", ["start_date"] = start, ["end_date"] = Seeded.Later, ["bgm_id"] = "0", ["first_half_end_date"] = ended, ["second_half_end_date"] = ended };
		var other = new JsonObject { ["uuid"] = "other", ["user"] = new JsonObject { ["id"] = 2, ["user_id"] = "2", ["name"] = "Tifa", ["ranking_point"] = 50 }, ["tables"] = new JsonObject() };
		using (var server = Seeded.Server(new JsonObject { ["ranking_point"] = 100 }, new JsonObject { ["event"] = new JsonArray(ev) }, out string data, out string state, new JsonObject { ["users"] = new JsonObject { ["other"] = other } })) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			// its banner tapped before the first keep-alive: the detail opens, the rank and points not yet known
			Assert.True(Game.StepUntil(() => GameObject.Find("EventBannerItem - 1") != null, 600));
			Seeded.Tap("EventBannerItem - 1", "onClick_EventBannerItem");
			Assert.Equal("0", GameObject.Find("Menu_Home_RankingEventDetail").transform.Find("rank").GetComponent<UILabel>().text);
			Assert.DoesNotContain(server.Log, l => l.Contains("/keep_alive"));
			Seeded.Tap("Menu_Home_RankingEventDetail", "onClick_Back");
			// Home two keep-alives later: the result, announced with the first, still shows
			Assert.True(Game.StepUntil(() => server.Log.Count(l => l.Contains("/keep_alive")) == 2, 5000));
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Home");
			Transform result = RankingResult.Instance.transform;
			Assert.True(Game.StepUntil(() => result.Find("panel").gameObject.activeInHierarchy, 300));
			Assert.Equal("1", result.Find("result/labelRank").GetComponent<UILabel>().text);
			Assert.Equal("100", result.Find("result/labelRankingPoint").GetComponent<UILabel>().text);
			Seeded.Tap("RankingResult", "onClick_Close");
			Assert.False(result.gameObject.activeSelf);
			Assert.Equal(MenuController.Menu_Home, MenuController.Instance.CurrentMenuName);
			// not again at the next keep-alive
			int alive = server.Log.Count(l => l.Contains("/keep_alive"));
			Assert.True(Game.StepUntil(() => server.Log.Count(l => l.Contains("/keep_alive")) > alive, 2500));
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Home");
			Assert.False(result.gameObject.activeSelf);

			Seeded.Tap("EventBannerItem - 1", "onClick_EventBannerItem");
			Transform detail = GameObject.Find("Menu_Home_RankingEventDetail").transform;
			Assert.Equal("1 100", detail.Find("rank").GetComponent<UILabel>().text + " " + detail.Find("rankingPts").GetComponent<UILabel>().text);
			Seeded.Tap("Menu_Home_RankingEventDetail", "onClick_Ranking");
			Assert.Contains(server.Log, l => l.Contains("/get_ranking") && l.EndsWith("-> 0"));
			Assert.Equal(new[] { "1 " + gv.Instance.My.Name + " 100", "2 Tifa 50" }, GameObject.Find("Menu_Mission_RankingEventRankingList").GetComponentsInChildren<UI_RankingEventRankingItem>()
				.Select(row => string.Join(" ", new[] { "ranking", "name", "point" }.Select(l => row.transform.Find(l).GetComponent<UILabel>().text))));
			// nor at the next start (a second start on the same data folder), after its first keep-alive
			Game.Boot(server.Url, data);
			alive = server.Log.Count(l => l.Contains("/keep_alive"));
			GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu" && server.Log.Count(l => l.Contains("/keep_alive")) > alive, 3000));
			Seeded.Tap("GlobalMenuController", "onClick_GlobalMenu_Home");
			Assert.Equal(MenuController.Menu_Home, MenuController.Instance.CurrentMenuName);
			Assert.False(RankingResult.Instance.gameObject.activeSelf);
		}
	}
}
