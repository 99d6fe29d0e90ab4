using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Friends, supporters, the user's profile, settings, the tutorial and invite codes, from the main menu against the server stand-in.
// A user's rows (friends, supporters, icons, tutorial flags) come from the server's state file, written here as the server's login keeps them.
public class SocialTests : IClassFixture<GameServer>
{
	/// <summary>
	/// The server shared by this class's tests through xUnit's class fixture. Users booted on it
	/// stay in it, so tests here create their own users with fresh data folders rather than reuse
	/// each other's.
	/// </summary>
	readonly GameServer server;
	public SocialTests(GameServer server) { this.server = server; }

	/// <summary>
	/// Sends a handler by name to a scene object, then waits a fixed number of frames, because the
	/// predicate never becomes true.
	/// </summary>
	static void Tap(string obj, string handler, int frames = 150)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	/// <summary>
	/// A new folder path under the temp directory on each call. The GUID keeps each test's folders
	/// apart, so each Boot on a new one starts as another user.
	/// </summary>
	static string NewData() { return Path.Combine(Path.GetTempPath(), "rebirth1-tests-" + System.Guid.NewGuid().ToString("N")); }

	/// <summary>
	/// Text of the single MessageBox's message label. Tests compare it with message keys, which are
	/// followed by their arguments where a message has any.
	/// </summary>
	static string Message() { return UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text; }

	static string FriendMessage() { return UniqueComponent<FriendMessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text; }

	/// <summary>
	/// The UILabel on a named child of a scene object. Some tests also write its text to fill in
	/// fields.
	/// </summary>
	static UILabel Label(string obj, string child) { return GameObject.Find(obj).transform.Find(child).GetComponent<UILabel>(); }

	// A new run of the program with the same data folder, logged in to the main menu.
	static void Restart(string url, string data)
	{
		// Boots again on the same data folder, so the same user logs in. The title's touch handler
		// leads to the main menu scene, and the 300 frames after it let the menu finish before the
		// next tap.
		Game.Boot(url, data);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 3000));
		Game.StepUntil(() => false, 300);
	}

	static JsonObject Friend(long id, string userId, string name)
	{
		return new JsonObject { ["id"] = id, ["user_id"] = userId, ["name"] = name, ["level"] = 1, ["introduction"] = "", ["creation_date"] = "2000-01-01 00:00:00", ["protected"] = 0,
			["icon"] = new JsonObject { ["id"] = "0", ["name"] = "", ["asset_bundle_name"] = "" } };
	}

	static void OpenFriendList()
	{
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend", 100);
		GameObject.Find("Menu_Friend").SendMessage("onClick_FriendList");
		// Waits until the list's parent holds at least one row. While the menu is not yet found,
		// the ?. makes the comparison false, so the wait continues instead of throwing.
		Assert.True(Game.StepUntil(() => GameObject.Find("Menu_Friend_FriendList")?.transform.Find("parent").childCount > 0, 600));
	}

	// Removed, the friend leaves both users' lists (Aerith, user 77, holds the user as her friend 22).
	[Fact]
	public void AFriendIsMarkedFavouriteAndThenRemoved()
	{
		string data = NewData();
		// A second user in the state, keyed by its uuid, holding a friend row for user id "1".
		// Removal is checked on that side too, through the user_id "1" test at the end.
		var aerith = new JsonObject { ["uuid"] = "aerith", ["user"] = new JsonObject { ["id"] = 77, ["user_id"] = "77", ["name"] = "Aerith" }, ["tables"] = new JsonObject { ["user_friend"] = new JsonArray(Friend(22, "1", "")) } };
		using (GameServer seeded = Seeded.Server(data, new JsonObject(), new JsonObject { ["user_friend"] = new JsonArray(Friend(21, "77", "Aerith")) }, new JsonObject { ["users"] = new JsonObject { ["aerith"] = aerith } })) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			OpenFriendList();
			// One friend seeded, so the box label's first argument is 1.
			Assert.Equal("Label_UI_CustomBox_FriendValue 1 0", GameObject.Find("Menu_Friend_FriendList").GetComponentsInChildren<UILabel>(true).First(l => l.name == "boxValue").text);
			Assert.Equal(new[] { "77" }, GameObject.Find("Menu_Friend_FriendList").GetComponentsInChildren<UI_FriendListItem>().Select(f => f.FriendData.UserId));
			// Row 21's item gets the favourite handler. Its confirmation is answered yes before
			// the result message is awaited.
			Tap("000_21", "onClick_FriendFavorite", 20);
			UniqueComponent<FriendMessageBox>.Instance.onClick_Yes();
			Assert.True(Game.StepUntil(() => FriendMessage() == "Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Result", 300));

			UniqueComponent<FriendMessageBox>.Instance.onClick_Ok();
			Tap("000_21", "onClick_FriendReject", 20);
			UniqueComponent<FriendMessageBox>.Instance.onClick_Yes();
			Assert.True(Game.StepUntil(() => Message() == "Message_Friend_DeleteFriend Aerith", 300));
			Game.StepUntil(() => false, 100);
			// After the removal message and some frames, the row's item is gone from the scene.
			Assert.Null(GameObject.Find("000_21"));
			Assert.Contains(seeded.Log, l => l.Contains("/change_favorite_friend") && l.EndsWith("-> 0"));
			Assert.Contains(seeded.Log, l => l.Contains("/reject_friend") && l.EndsWith("-> 0"));
			// The test user's own user_friend table is empty in the state file, and the other
			// user's table no longer holds a row for user id "1".
			Assert.Empty(Seeded.Record(data + ".state.json")["tables"]["user_friend"].AsArray());
			Assert.DoesNotContain(JsonNode.Parse(File.ReadAllText(data + ".state.json"))["users"]["aerith"]["tables"]["user_friend"].AsArray(), f => f["user_id"]?.ToString() == "1");
		}
	}

	[Fact]
	public void TalkingToASupporterIsSentAndItsResultLineShown()
	{
		string data = NewData();
		// A user_supporter row whose dates are far in the past with zero recovery spans. Its
		// supporter_id "7" ties it to the talk lines and skills below, which use supporter 7.
		var supporter = new JsonObject { ["id"] = 5, ["supporter_id"] = "7", ["name"] = "Tifa", ["description"] = "", ["rarity"] = 1, ["level"] = 1, ["experience"] = 0, ["next_experience"] = 10,
			["skill_1"] = "", ["skill_2"] = "", ["asset_name_icon"] = "", ["asset_name_2d"] = "", ["sortie_time"] = "2000-01-01 00:00:00", ["sortie_recovery_span"] = "00:00:00",
			["talk_time"] = "2000-01-01 00:00:00", ["talk_recovery_span"] = "00:00:00", ["talk_ap"] = 0, ["talk_count_until_level_up"] = 3, ["skills"] = new JsonArray() };
		// GameEnum.SupporterTalkState: 1 TalkCan, 3 TalkResult
		var talk = new JsonArray(new JsonObject { ["id"] = 1, ["supporter_id"] = 7, ["friendly_level"] = 1, ["talk_state"] = 1, ["message"] = "hello" },
			new JsonObject { ["id"] = 2, ["supporter_id"] = 7, ["friendly_level"] = 1, ["talk_state"] = 3, ["message"] = "thanks" });
		// A supporter_skill row for supporter 7, learned and in use, whose asset name ends in the
		// skill id. Skills 2 and 3 therefore show the icons iSupportSkill0002 and
		// iSupportSkill0003.
		System.Func<string, string, int, JsonObject> skill = (id, name, level) => new JsonObject { ["id"] = 1, ["supporter_skill_id"] = id, ["supporter_id"] = "7", ["name"] = name, ["description"] = "", ["rarity"] = 1, ["type"] = 1, ["effect_value"] = 0,
			["level"] = level, ["asset_name"] = "iSupportSkill000" + id, ["need_friendly_level"] = 1, ["learned"] = "true", ["now_use"] = "true" };
		var skills = new JsonArray(skill("2", "Guard", 1), skill("3", "Power", 2));
		using (GameServer seeded = Seeded.Server(data, new JsonObject(), new JsonObject { ["user_supporter"] = new JsonArray(supporter), ["supporter_talk"] = talk, ["supporter_skill"] = skills })) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			GameObject.Find("GlobalMenuController").SendMessage("onClick_GlobalMenu_Address");
			Assert.True(Game.StepUntil(() => GameObject.Find("UI_SupportItem") != null, 600));
			Game.StepUntil(() => false, 30);	// its skills' levels, each with its icon
			// The widgets whose names begin with SupportSlillLv are read in scene order: labels by
			// text, sprites by sprite name. Level and icon therefore alternate for each of the two
			// skills.
			Assert.Equal(new[] { "Label_Address_SupportSkillLevel 1", "iSupportSkill0002", "Label_Address_SupportSkillLevel 2", "iSupportSkill0003" }, GameObject.Find("UI_SupportItem").GetComponentsInChildren<UIWidget>().Where(w => w.name.StartsWith("SupportSlillLv")).Select(w => (w as UILabel)?.text ?? ((UISprite)w).spriteName));
			Tap("UI_SupportItem", "onClick_SupportItem");
			Assert.Equal("Tifa", Label("Menu_Address_CharacterInfo", "characterName").text);
			// Before the talk, the balloon shows the state-1 line. After the talk and its yes, it
			// shows the state-3 line, and Confirm returns it to the state-1 line.
			Assert.Equal("hello", Label("Menu_Address_CharacterInfo", "balloon").text);
			Tap("Menu_Address_CharacterInfo", "onClick_Talk", 20);
			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			Assert.True(Game.StepUntil(() => Label("Menu_Address_CharacterInfo", "balloon").text == "thanks", 300));
			Assert.Contains(seeded.Log, l => l.Contains("/talk_supporter") && l.EndsWith("-> 0"));
			// no level-up: Confirm is on once the result is shown, and takes the screen back to the talk and the skill slots
			Assert.True(GameObject.Find("Menu_Address_CharacterInfo").GetComponentsInChildren<UIButton>().First(b => b.name == "resultConfirmButton").isEnabled);
			Tap("Menu_Address_CharacterInfo", "onClick_ResultConfirm", 30);
			Assert.Equal("hello", Label("Menu_Address_CharacterInfo", "balloon").text);
			// The first skill slot shows the first seeded skill's name with its level 1.
			Assert.Equal("Guard Lv.1", Label("Menu_Address_CharacterInfo", "skillInfo/supportSkill1").text);
			Tap("Menu_Address_CharacterInfo", "onClick_SupportSkillList");
			Assert.Equal(2, GameObject.Find("Menu_Address_SkillList").GetComponentsInChildren<UI_SupporterSkillListItem>().Length);
		}
	}

	[Fact]
	public void AnIconFromTheUsersListIsChosenAndMarkedCurrent()
	{
		string data = NewData();
		// Two user_icon rows. Their list items are named after each row's name, which is how the
		// test finds them to tap and check.
		var icons = new JsonArray(new JsonObject { ["id"] = 11, ["icon_id"] = "1", ["name"] = "Cloud", ["asset_bundle_name"] = "" },
			new JsonObject { ["id"] = 12, ["icon_id"] = "2", ["name"] = "Zack", ["asset_bundle_name"] = "" });
		using (GameServer seeded = Seeded.Server(data, new JsonObject(), new JsonObject { ["user_icon"] = icons })) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
			Tap("Menu_Others", "onClick_UserSetting", 100);
			Tap("Menu_Others_UserSetting", "onClick_ChangeIcon");
			Tap("Zack", "onClick_UserIconItem", 20);
			Tap("Menu_Others_SelectUserIcon", "onClick_Decide");
			Assert.Equal("Message_ChangeUserIcon_Success", Message());
			// The user's icon becomes the chosen row's id 12, not its icon_id 2.
			Assert.Equal("12", gv.Instance.My.UserIcon.Id);
			Assert.True(GameObject.Find("Zack").transform.Find("currentMark").gameObject.activeSelf);
			Assert.False(GameObject.Find("Cloud").transform.Find("currentMark").gameObject.activeSelf);
		}
	}

	[Fact]
	public void ANewCommentIsSentAndShown()
	{
		// Runs on the shared fixture server, so the log is searched for this test's
		// change_introduction among the earlier tests' requests.
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
		Tap("Menu_Others", "onClick_UserSetting", 100);
		Tap("Menu_Others_UserSetting", "onClick_ChangeComment", 100);
		// Setting the UIInput's value stands in for typing. The decide handler sends it, and the
		// settings screen then shows it.
		GameObject.Find("Menu_Others_ChangeComment").transform.Find("comment").GetComponent<UIInput>().value = "Seventh Heaven";
		Tap("Menu_Others_ChangeComment", "onClick_Decide");
		Assert.Equal("Seventh Heaven", Label("Menu_Others_UserSetting", "comment").text);
		Assert.Contains(server.Log, l => l.Contains("/change_introduction") && l.EndsWith("-> 0"));
	}

	[Fact]
	public void AGameSettingIsKeptAcrossARestart()
	{
		string data = NewData();
		Game.Boot(server.Url, data);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
		Tap("Menu_Others", "onClick_GameSetting", 100);
		Assert.Equal("Label_Menu_Others_GameSetting_GyroSensorOff", Label("Menu_Others_GameSetting", "gyroValue").text);
		// Switches the gyro setting from off to on. After the restart on the same data folder, the
		// label shows it on.
		Tap("Menu_Others_GameSetting", "onClick_GyroSensor", 10);
		// the voice slider moved, then released: it plays its clip
		string log = Game.Logged(() => { Tap("Menu_Others_GameSetting", "onValueChange_Voice", 5); EngineHost.Tap(); Game.StepUntil(() => false, 5); });
		Assert.DoesNotContain("Exception:", log);
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip?.name == "voiceClip1");

		Restart(server.Url, data);
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
		Tap("Menu_Others", "onClick_GameSetting", 100);
		Assert.Equal("Label_Menu_Others_GameSetting_GyroSensorOn", Label("Menu_Others_GameSetting", "gyroValue").text);
	}

	[Fact]
	public void SkippingTheCustomTutorialIsKeptOnTheServer()
	{
		string data = NewData();
		// The seeded flag makes the custom menu open with its tutorial prompt. Declining it brings
		// a second confirmation, and yes there skips the tutorial.
		using (GameServer seeded = Seeded.Server(data, new JsonObject { ["tutorial"] = new JsonObject { ["is_show_custom_tutorial"] = true } }, new JsonObject())) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			Assert.True(gv.Instance.My.Tutorial.IsShowCustomTutorial);
			Tap("GlobalMenuController", "onClick_GlobalMenu_Custom");
			Tap("TutorialMessageBox", "onClick_Window", 100);
			Assert.Equal("Message_Menu_Custom_ConfirmTutorialSkip", Message());
			UniqueComponent<MessageBox>.Instance.onClick_No();
			Game.StepUntil(() => false, 10);
			Assert.Equal("Message_Title_ReconfirmTutorialSkip", Message());
			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			// The skip is reported with update_tutorial_progress. The frames after it let the
			// response reach the client before its flag is checked.
			Assert.True(Game.StepUntil(() => seeded.Log.Any(l => l.Contains("/update_tutorial_progress") && l.EndsWith("-> 0")), 300));
			Game.StepUntil(() => false, 50);
			Assert.False(gv.Instance.My.Tutorial.IsShowCustomTutorial);

			// the next run: the server reports the custom tutorial as done
			Restart(seeded.Url, data);
			Assert.False(gv.Instance.My.Tutorial.IsShowCustomTutorial);
		}
	}

	// The custom tutorial kept: its guide's lines lead from the equipment screen to the weapon list and a weapon's screen.
	[Fact]
	public void TheCustomTutorialGuidesToAWeaponsScreen()
	{
		string data = NewData();
		// Both flags seeded. Accepting the prompt here keeps the custom tutorial, and the
		// weapon-strengthen flag brings the guide lines checked below.
		using (GameServer seeded = Seeded.Server(data, new JsonObject { ["tutorial"] = new JsonObject { ["is_show_custom_tutorial"] = true, ["is_show_custom_weapon_strengthen"] = true } }, new JsonObject())) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			Tap("GlobalMenuController", "onClick_GlobalMenu_Custom");
			Tap("TutorialMessageBox", "onClick_Window", 50);
			UniqueComponent<MessageBox>.Instance.onClick_Yes();
			Game.StepUntil(() => false, 100);
			// The guide label is found once, inactive children included, and its text is read
			// again after each step.
			UILabel line = GameObject.Find("TutorialMessageBox").GetComponentsInChildren<UILabel>(true).First(l => l.name == "messageValue");
			Assert.Equal("TutorialMessage_Menu_Custom_InformationTutorial", line.text);
			Tap("TutorialMessageBox", "onClick_Window", 50);
			// Sent through MenuController's own child, since a lookup of this name by
			// GameObject.Find could return the tutorial's cover instead of the menu.
			MenuController.Instance.transform.Find("Menu_Custom_ChangeEquip").SendMessage("onClick_WeaponBox");	// the tutorial's cover of the menu bears its name too
			Game.StepUntil(() => false, 150);
			Assert.Equal("TutorialMessage_WeaponStrengthen_0", line.text);
			Transform finger = GameObject.Find("UI_TutorialIconFingerItem").transform;	// on the weapon list's button, pointing right
			Assert.Equal(new[] { true, false, false, false }, new[] { "Right", "Left", "Upper", "Lower" }.Select(d => finger.Find(d).gameObject.activeSelf));
			MenuController.Instance.transform.Find("Menu_Custom_TopWeapon").GetComponentInChildren<UI_WeaponItem>().SendMessage("onClick_WeaponItem");
			Game.StepUntil(() => false, 150);
			Assert.Equal("TutorialMessage_WeaponStrengthen_1", line.text);
		}
	}

	// A user still due the mission failure advice (a seeded flag; it waits for the mission menu after a lost mission) opens the shop for the first time: the shop's explanation comes, not that advice.
	[Fact]
	public void TheShopsFirstVisitShowsItsExplanationNotTheMissionFailureAdvice()
	{
		string data = NewData();
		using (GameServer seeded = Seeded.Server(data, new JsonObject { ["tutorial"] = new JsonObject { ["is_show_mission_failed_advice"] = true } }, new JsonObject())) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			Tap("GlobalMenuController", "onClick_GlobalMenu_Shop");
			Transform box = GameObject.Find("TutorialMessageBox").transform;
			Assert.True(box.Find("filterWindow").gameObject.activeSelf);	// the shop's explanation
			Assert.False(box.Find("messageWindowAnchor/messageWindow").gameObject.activeSelf);
		}
	}

	// The mission tutorial (a seeded flag) guides through a chapter, a mission and the supporter choice; its last step reports it seen, so the mission starts.
	[Fact]
	public void TheMissionTutorialIsFollowedToTheMissionStart()
	{
		string data = NewData();
		using (GameServer seeded = Seeded.Server(data, new JsonObject { ["tutorial"] = new JsonObject { ["is_show_mission_select"] = true } }, new JsonObject())) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			Tap("GlobalMenuController", "onClick_GlobalMenu_Mission", 100);
			Tap("TutorialMessageBox", "onClick_Window", 30);	// the mission menu's explanation, then the guide's first line
			Tap("TutorialMessageBox", "onClick_Window", 30);
			Transform tabs = MenuController.Instance.transform.Find("Menu_Mission/tabs");	// the normal tab marked, the event and daily tabs held
			Assert.Equal(new[] { false, true, false }, new[] { "tabEvent", "tabNormal", "tabDaily" }.Select(t => tabs.Find(t).GetComponent<UIButton>().isEnabled));
			// The marked tab's default colour is yellow, full alpha.
			Assert.Equal(new Color(1, 1, 0, 1), tabs.Find("tabNormal").GetComponent<UIButton>().defaultColor);
			Tap("UI_ChapterItem", "onClick_ChapterItem", 100);
			Tap("UI_MissionItem", "onClick_MissionItem", 100);
			Tap("TutorialMessageBox", "onClick_Window", 30);
			MenuController.Instance.transform.Find("Menu_MissionSelect").SendMessage("onClick_Ready");	// the tutorial's cover of this menu bears its name too
			Game.StepUntil(() => false, 100);
			// Three more taps pass the guide's remaining lines. The progress report has to be in
			// the log before the mission start is sent.
			for (int i = 0; i < 3; i++) Tap("TutorialMessageBox", "onClick_Window", 30);
			Assert.Contains(seeded.Log, l => l.Contains("/update_tutorial_progress") && l.EndsWith("-> 0"));
			MenuController.Instance.transform.Find("Menu_Mission_SupportSelect").SendMessage("onClick_MissionStart");
			Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 3000));
		}
	}

	// The code of a user whose invite rewards give 500 gil at one invite, entered by a new user, who gets the server's reward for entering a code (5 gems):
	// the code's holder counts one invite and gets its gil as a gift.
	[Fact]
	public void AnotherUsersInviteCodeIsEnteredOnceAndCountedForThemWhoGetTheirInviteRewards()
	{
		string a = NewData(), b = NewData();
		// The code holder's invite rewards: one step at 1 invite giving item type 1, count 500,
		// which the gift box shows as gil.
		var rewards = JsonNode.Parse("[{\"invite_count\":1,\"rewards\":[{\"item_type\":1,\"name\":0,\"rarity\":1,\"icon_background\":0,\"asset_bundle_name\":\"\",\"count\":500}]}]");
		// The server's reward for entering a code: item type 2, count 5, which the entering user's
		// message shows as gems.
		var entered = JsonNode.Parse("[{\"item_type\":2,\"name\":0,\"rarity\":1,\"icon_background\":0,\"asset_bundle_name\":\"\",\"count\":5}]");
		// The seeded user on folder a holds invite code "1". User b boots on its own folder, the
		// new user who enters it.
		using (GameServer seeded = Seeded.Server(a, new JsonObject { ["invite_code"] = "1", ["invite_reward"] = rewards }, new JsonObject(), new JsonObject { ["input_invite_code_reward"] = entered })) {
			Game.Boot(seeded.Url, b);
			Game.ToMainMenu();
			Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
			Tap("Menu_Others", "onClick_FriendCode", 100);
			Tap("Menu_Others_InviteCode", "onClick_RegisterCode", 100);
			GameObject.Find("Menu_Others_InviteCodeRegisterCode").transform.Find("inviteCode").GetComponent<UIInput>().value = "1";
			Tap("Menu_Others_InviteCodeRegisterCode", "onClick_InviteCode");
			Assert.Equal("Message_Menu_Others_InviteCodeRegisterCode_RegisterFinished Label_Menu_Gift_Jem 5", UniqueComponent<IconMessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text);
			Assert.Equal("Message_Menu_Others_InviteCodeRegisterCode_Completed", Label("Menu_Others_InviteCodeRegisterCode", "message").text);
			Assert.Contains(seeded.Log, l => l.Contains("/input_invite_code") && l.EndsWith("-> 0"));

			// Booting again on a switches to the code holder. Its invite count is now 1, and its
			// gift box and stored gift both hold 500.
			Game.Boot(seeded.Url, a);
			Game.ToMainMenu();
			Assert.Equal(1, gv.Instance.InviteInfo.InviteCount);
			Tap("Menu_Home", "onClick_GiftBox");
			UI_GiftBoxItem gift = GameObject.Find("Menu_Home_GiftBox").GetComponentsInChildren<UI_GiftBoxItem>().Single(i => i.IsCreated);
			Assert.Equal("Label_Menu_Gift_Gil×500", gift.transform.Find("name").GetComponent<UILabel>().text);
			Assert.Equal("500", Seeded.Record(a + ".state.json")["tables"]["user_gift"][0]["count"].ToString());
		}
	}

	[Fact]
	public void TheInviteRewardsAreListedOneRowAnItem()
	{
		string data = NewData();
		// Two reward steps, at 1 and at 3 invites. The list shows one row per item in order: gil
		// 500, then gems 10.
		var rewards = JsonNode.Parse("[{\"invite_count\":1,\"rewards\":[{\"item_type\":1,\"name\":0,\"rarity\":1,\"icon_background\":0,\"asset_bundle_name\":\"\",\"count\":500}]},"
			+ "{\"invite_count\":3,\"rewards\":[{\"item_type\":2,\"name\":0,\"rarity\":1,\"icon_background\":0,\"asset_bundle_name\":\"\",\"count\":10}]}]");
		using (GameServer seeded = Seeded.Server(data, new JsonObject { ["invite_reward"] = rewards }, new JsonObject())) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
			Tap("Menu_Others", "onClick_FriendCode", 100);
			Tap("Menu_Others_InviteCode", "onClick_InviteFriend", 100);
			Tap("Menu_Others_InviteCodeInviteFriend", "onClick_Reward", 100);
			Assert.Equal(new[] { "Label_Menu_Gift_Gil × 500", "Label_Menu_Gift_Jem × 10" },
				GameObject.Find("Menu_Others_InviteCodeReward").GetComponentsInChildren<UI_InviteRewardItem>().Select(i => i.transform.Find("itemDescription").GetComponent<UILabel>().text));
		}
	}

	// Rules the jobs rest on.

	[Fact]
	public void AFullFriendListRefusesAnAcceptWithTheOfferToExtendIt()
	{
		string data = NewData();
		// An incoming request (is_receive true). With limited_friend_count 1 and one friend
		// already seeded, the list is full before the accept.
		var request = new JsonObject { ["id"] = 31, ["is_receive"] = true, ["introduction"] = "", ["user_id"] = "88", ["name"] = "Barret", ["level"] = 1,
			["icon"] = new JsonObject { ["id"] = "0", ["name"] = "", ["asset_bundle_name"] = "" } };
		using (GameServer seeded = Seeded.Server(data, new JsonObject { ["limited_friend_count"] = 1 },
			new JsonObject { ["user_friend"] = new JsonArray(Friend(21, "77", "Aerith")), ["user_friend_request"] = new JsonArray(request) })) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			Tap("GlobalMenuController", "onClick_GlobalMenu_Friend", 100);
			Tap("Menu_Friend", "onClick_FriendAccept");
			Tap("Barret", "onClick_Approval", 20);
			UniqueComponent<FriendMessageBox>.Instance.onClick_Yes();
			Assert.True(Game.StepUntil(() => seeded.Log.Any(l => l.Contains("/accept_friend") && l.EndsWith("-> 189")), 300));
			Game.StepUntil(() => false, 20);
			Assert.True(UniqueComponent<ShopMessageBox>.Instance.gameObject.activeSelf);
			Assert.NotNull(GameObject.Find("Barret"));
		}
	}

	[Fact]
	public void ARequestToAUserWhoAlreadyAskedIsRefused()
	{
		// Two new users on the shared server. b sends a request to a first. Logged in again as a,
		// sending one to b gives the already-received error.
		string a = NewData(), b = NewData();
		Game.Boot(server.Url, a);
		Game.ToMainMenu();
		string aId = gv.Instance.My.UserId;
		Game.Boot(server.Url, b);
		Game.ToMainMenu();
		string bId = gv.Instance.My.UserId;
		SendRequest(aId);
		Assert.Equal("Message_Friend_RequestSuccess", FriendMessage());

		// a is now known to the server, so it logs in through the title with Restart.
		Restart(server.Url, a);
		SendRequest(bId);
		Assert.Equal("Error_Friend_Request_Already_Received", Message());
	}

	static void Search(string userId)
	{
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend", 100);
		Tap("Menu_Friend", "onClick_FriendSearch", 100);
		Tap("Menu_Friend_FriendSearch", "onClick_IdSearch", 100);
		// The id is written straight into the search screen's userId label before the search
		// handler runs.
		GameObject.Find("Menu_Friend_IDSearch").transform.Find("userId").GetComponent<UILabel>().text = userId;
		Tap("Menu_Friend_IDSearch", "onClick_IdSearch");
	}

	static void SendRequest(string userId)
	{
		Search(userId);
		// A found user's row is named 000_ followed by its user id. Tapping it asks whether to
		// send a request, answered yes in the friend box.
		Tap("000_" + userId, "onClick_ListOtherUser", 20);
		Tap("FriendMessageBox", "onClick_Yes");
	}

	// The friend menu's own ID search, then the friend search opened for the first time: it lists the user found.
	[Fact]
	public void TheUserFoundByIdIsListedWhenTheFriendSearchFirstOpens()
	{
		Game.Boot(server.Url, NewData());
		Game.ToMainMenu();
		string found = gv.Instance.My.UserId;
		Game.Boot(server.Url, NewData());
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend", 100);
		// Searches from the friend menu's own ID search first. The friend search, opened after it
		// for the first time, must already list the row 000_ plus the found id under its parent.
		Tap("Menu_Friend", "onClick_IDSearch", 100);
		Label("Menu_Friend_IDSearch", "userId").text = found;
		Tap("Menu_Friend_IDSearch", "onClick_IdSearch");
		Tap("Menu_Friend", "onClick_FriendSearch");
		Assert.NotNull(GameObject.Find("Menu_Friend_FriendSearch").transform.Find("parent/000_" + found));
	}

	[Fact]
	public void AnUnknownIdAndTheUsersOwnFindNoOne()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		// An id with no user, then the user's own. Both give the no-search message, and the log
		// holds a search_user answered with a non-zero code.
		Search("999999999");
		Assert.Equal("Message_Friend_NoSearch", Message());
		UniqueComponent<MessageBox>.Instance.onClick_Ok();
		GameObject.Find("Menu_Friend_IDSearch").transform.Find("userId").GetComponent<UILabel>().text = gv.Instance.My.UserId;
		Tap("Menu_Friend_IDSearch", "onClick_IdSearch");
		Assert.Equal("Message_Friend_NoSearch", Message());
		Assert.Contains(server.Log, l => l.Contains("/search_user") && l.EndsWith("-> 187"));
	}

	[Fact]
	public void ANameIsSentWithoutLineBreaksCutToElevenAndAnEmptyOneIsNotSent()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
		Tap("Menu_Others", "onClick_UserSetting", 100);
		Tap("Menu_Others_UserSetting", "onClick_ChangeName", 100);
		UIInput name = GameObject.Find("Menu_Others_ChangeName").transform.Find("name").GetComponent<UIInput>();
		// The log's length before the attempts, so only requests sent from here on are checked.
		int sent = server.Log.Count;
		name.value = "";
		Tap("Menu_Others_ChangeName", "onClick_Decide");
		Assert.DoesNotContain(server.Log.Skip(sent), l => l.Contains("/change_name"));
		// The empty name sends nothing, and no message box is left open.
		Assert.False(UniqueComponent<MessageBox>.Instance.gameObject.activeSelf);

		// The line break is dropped, then the name is cut to eleven characters: "Cid" joined to
		// "Highwind of Rocket Town" becomes "CidHighwind".
		name.value = "Cid\nHighwind of Rocket Town";
		Tap("Menu_Others_ChangeName", "onClick_Decide");
		Assert.Equal("CidHighwind", gv.Instance.My.Name);
		Assert.Equal("CidHighwind", Label("Menu_Others_UserSetting", "userName").text);
	}

	[Fact]
	public void TheUsersOwnInviteCodeAndAnUnknownOneAreRefused()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
		Tap("Menu_Others", "onClick_FriendCode", 100);
		Tap("Menu_Others_InviteCode", "onClick_RegisterCode", 100);
		UIInput code = GameObject.Find("Menu_Others_InviteCodeRegisterCode").transform.Find("inviteCode").GetComponent<UIInput>();
		// The log's length before the attempts. The user's own code is then refused with no
		// input_invite_code request sent after this point.
		int sent = server.Log.Count;
		code.value = gv.Instance.My.InviteCode;
		Tap("Menu_Others_InviteCodeRegisterCode", "onClick_InviteCode");
		Assert.Equal("Error_Registed_My_InviteCode", Message());
		Assert.DoesNotContain(server.Log.Skip(sent), l => l.Contains("/input_invite_code"));

		UniqueComponent<MessageBox>.Instance.onClick_Ok();
		// An unknown code gives the not-available error and leaves the user marked as not having
		// entered a code.
		code.value = "no-such-code";
		Tap("Menu_Others_InviteCodeRegisterCode", "onClick_InviteCode");
		Assert.Equal("Error_Invite_Code_Not_Available", Message());
		Assert.False(gv.Instance.InviteInfo.IsInputInviteCode);
	}

	[Fact]
	public void TheChosenLanguageIsUsedFromTheNextStart()
	{
		string data = NewData();
		Game.Boot(server.Url, data);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
		Tap("Menu_Others", "onClick_SelectLanguage", 100);
		// Japanese is chosen. After a restart on the same data folder, the language screen still
		// shows it selected.
		Tap("Menu_Others_Language", "onClick_Japanese", 10);
		Assert.Equal("Label_Common_Language_Japanese", Label("Menu_Others_Language", "selectedLanguage").text);

		Restart(server.Url, data);
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others", 100);
		Tap("Menu_Others", "onClick_SelectLanguage", 100);
		Assert.Equal("Label_Common_Language_Japanese", Label("Menu_Others_Language", "selectedLanguage").text);
	}
}
