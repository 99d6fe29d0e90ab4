/*
 * Drives main menu screens through their own handlers. Each test boots the game against a
 * GameServer (the shared fixture or one seeded for that test) and reaches the main menu. It then
 * sends click messages to objects found by name, and checks labels, MenuController's current menu
 * name and the server's request log. A request counts as accepted when its log line has the
 * request path and ends in "-> 0".
 */
using UnityEngine;
using Xunit;

// Screens of the main menu as a user taps through them (the player's send/type), against the server stand-in.
public class MenuTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public MenuTests(GameServer server) { this.server = server; }

	/// <summary>
	/// Sends the handler to the named object, then runs a fixed number of frames (the predicate
	/// never holds, so StepUntil runs all of them) so requests and animations can finish; a name
	/// that finds nothing makes SendMessage throw on null.
	/// </summary>
	static void Tap(string obj, string handler, int frames = 100)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	[Fact]
	public void HomeShowsTheUsersNameAndGems()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Transform status = GameObject.Find("UI_TopPlayerStatus").transform;
		// A new user already has a name; the status bar shows it unchanged, and the gem count
		// starts at 0.
		Assert.False(string.IsNullOrEmpty(gv.Instance.My.Name));
		Assert.Equal(gv.Instance.My.Name, status.Find("name").GetComponent<UILabel>().text);
		Assert.Equal("0", status.Find("gemValue").GetComponent<UILabel>().text);
	}

	// The gasoline label counts the units from the time left until full (one_recover_gasoline_time, 300 s, a unit); a recovery by gems takes recover_gasoline_gem (10) and fills it.
	[Fact]
	public void TheGasolineLabelCountsFromTheRecoveryTimeAndARecoveryByGemsFillsIt()
	{
		// Seeded user: 15 gems, 3 of 10 gasoline, full in 7 × 300 − 60 = 2040 s. That time agrees
		// with the seeded 3: 2040 s is 6.8 units, taken up to 7 missing, and 10 − 7 = 3.
		var user = new System.Text.Json.Nodes.JsonObject { ["crystal"] = 15, ["gasoline"] = 3, ["max_gasoline"] = 10, ["recovery_gasoline_time"] = System.DateTime.Now.AddSeconds(7 * 300 - 60).ToString("yyyy-MM-dd HH:mm:ss") };
		// Seeded.Server returns the server, the data folder to boot with, and the state file to
		// read the stored user back from.
		using (GameServer seeded = Seeded.Server(user, new System.Text.Json.Nodes.JsonObject(), out string data, out string state)) {
			Game.Boot(seeded.Url, data);
			Game.ToMainMenu();
			Transform status = GameObject.Find("UI_TopPlayerStatus").transform;
			Assert.Equal("3/", status.Find("gasolineValue").GetComponent<UILabel>().text);
			Assert.Equal("10", status.Find("gasolineMaxValue").GetComponent<UILabel>().text);
			Tap("UI_TopPlayerStatus", "onClickGasolineRecovery");
			Tap("ShopMessageBox", "onClick_Yes");
			// The gem recovery goes through /use_crystal, and the stored user is left with 15 − 10
			// = 5 gems.
			Assert.Contains(seeded.Log, l => l.Contains("/use_crystal") && l.EndsWith("-> 0"));
			Assert.Equal(5, (int)Seeded.Record(state)["user"]["crystal"]);
			Assert.Equal("10/", status.Find("gasolineValue").GetComponent<UILabel>().text);
		}
	}

	// The texts of the others menu: the terms of use, then the licences, each in its scroll view.
	[Fact]
	public void TheTermsAndTheLicencesOpenFromTheOthersMenu()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others");
		Tap("TutorialMessageBox", "onClick_Window", 30);	// the others menu's first-visit explanation
		Tap("Menu_Others", "onClick_UsePolicy");
		// The terms open as a menu of their own, so the current menu name changes; the way back is
		// CommonInformation's handler, not the terms menu's.
		Assert.Equal("Menu_Others_UsePolicy", MenuController.Instance.CurrentMenuName);
		Tap("CommonInformation", "onClickBack");
		Tap("Menu_Others", "onClick_License");
		Assert.Equal("Label_Menu_Others_License_License_Message_Android_0", GameObject.Find("Menu_Others_License").GetComponentInChildren<UILabel>().text);
	}

	[Fact]
	public void ANewNameIsSentAndShownAndANameOfSpacesIsRefused()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others");
		Tap("Menu_Others", "onClick_UserSetting");
		Tap("Menu_Others_UserSetting", "onClick_ChangeName");
		// The value is set on the UIInput directly, without typing, and Decide reads it from
		// there.
		GameObject.Find("Menu_Others_ChangeName").transform.Find("name").GetComponent<UIInput>().value = "Barret";
		Tap("Menu_Others_ChangeName", "onClick_Decide", 200);
		Assert.Contains(server.Log, l => l.Contains("/change_name") && l.EndsWith("-> 0"));
		Assert.Equal("Barret", GameObject.Find("Menu_Others_UserSetting").transform.Find("userName").GetComponent<UILabel>().text);

		// Lines logged before this count belong to the first rename; only later lines are
		// searched, so that earlier /change_name cannot match.
		int sent = server.Log.Count;
		Tap("Menu_Others_UserSetting", "onClick_ChangeName");
		// An ideographic space and a plain space: a name of whitespace only, which the client
		// refuses with the empty-input message before any request goes out.
		GameObject.Find("Menu_Others_ChangeName").transform.Find("name").GetComponent<UIInput>().value = "\u3000 ";
		Tap("Menu_Others_ChangeName", "onClick_Decide");
		Assert.Equal("Error_Input_String_Empty", UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text);
		Assert.DoesNotContain(System.Linq.Enumerable.Skip(server.Log, sent), l => l.Contains("/change_name"));
	}

	[Fact]
	public void ANewUserOpensTheRouletteMenu()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Roulette");
		Assert.Equal(MenuController.Menu_Roulette, MenuController.Instance.CurrentMenuName); // a new user's gift box has room (limited_gift_count)
	}
}

// The daily login bonus: the server's schedule (its state file) and the user's first login of the day open the bonus window over home.
public class LoginBonusTests
{
	[Fact]
	public void TheFirstLoginOfTheDayShowsTodaysBonusOverHome()
	{
		// A new temporary path. The program's data folder is the path itself, and the server's
		// state file is the path plus .state.json, so the run starts with no user.
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rebirth1-tests-" + System.Guid.NewGuid().ToString("N"));
		var day = new System.Text.Json.Nodes.JsonObject { ["item_type"] = "1", ["item_id"] = "1", ["name"] = "gem", ["rarity"] = "1", ["icon_background"] = "0", ["count"] = "5", ["level"] = "0", ["composition_count"] = "0", ["asset_bundle_name"] = "", ["footer"] = "" };
		// The state has no users and a login_bonus array of two days with the same one item (count
		// 5), which the window shows as two cells.
		System.IO.File.WriteAllText(data + ".state.json", "{\"next_id\":0,\"users\":{},\"login_bonus\":[[" + day.ToJsonString() + "],[" + day.ToJsonString() + "]]}");
		using (var server = new GameServer(data + ".state.json")) {
			Game.Boot(server.Url, data);
			Game.ToMainMenu();
			Transform bonus = LoginBonus.Instance.transform;
			Assert.True(bonus.gameObject.activeSelf);
			Assert.Equal(2, bonus.Find("itemParent").childCount);
			// day 1 of 2: today's cell has the effect and nothing is marked received yet
			Assert.True(bonus.Find("itemParent").GetChild(0).Find("getEffect").gameObject.activeSelf);
			Assert.False(bonus.Find("itemParent").GetChild(1).Find("getEffect").gameObject.activeSelf);
			// the values the screen formats into its labels: each cell's day, today's day and reward count
			Assert.Equal("Label_Menu_LoginBonus_DayCount 2", bonus.Find("itemParent").GetChild(1).Find("dayCountLabel").GetComponent<UILabel>().text);
			Assert.Equal("Label_Menu_LoginBonus_TodayBonusMessage 1 Label_Menu_LoginBonus_Gil 5", bonus.Find("todayBonusMessage").GetComponent<UILabel>().text);
			// The bonus list appears only after the window's animation, so the test waits up to
			// 3000 frames before pressing the window's buttons in order.
			Assert.True(Game.StepUntil(() => bonus.Find("bonusList").gameObject.activeSelf, 3000));
			LoginBonus.Instance.onClick_BonusList();
			LoginBonus.Instance.onClick_TodayBonusOk();
			LoginBonus.Instance.onClick_NextBonusOk();
			Assert.False(bonus.gameObject.activeSelf);
			Assert.Equal(0, gv.Instance.LoginBonusDayCount);
			Assert.Equal(MenuController.Menu_Home, MenuController.Instance.CurrentMenuName);
		}
	}
}

/// <summary>
/// After login, the user's session id is replaced with one the server never issued. The next
/// request, a rename, comes back refused, and the common message box shows the session time-out
/// error.
/// </summary>
public class RefusedTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public RefusedTests(GameServer server) { this.server = server; }

	[Fact]
	public void ARequestTheServerRefusesShowsTheCommonError()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		// Set after login, so the login itself succeeds and only the later rename carries the
		// unknown id.
		gv.Instance.SessionId = "stale";
		GameObject.Find("GlobalMenuController").SendMessage("onClick_GlobalMenu_Others");
		Game.StepUntil(() => false, 100);
		GameObject.Find("Menu_Others").SendMessage("onClick_UserSetting");
		Game.StepUntil(() => false, 100);
		GameObject.Find("Menu_Others_UserSetting").SendMessage("onClick_ChangeName");
		Game.StepUntil(() => false, 100);
		GameObject.Find("Menu_Others_ChangeName").SendMessage("onClick_Decide");
		Game.StepUntil(() => false, 200);
		Assert.Equal("Error_Session_Time_Out", UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text);
	}
}

/// <summary>
/// Two users are made on one server from two data folders and driven in turn. One sends a friend
/// request to the other, found by id; the other accepts it; each user's next run then shows the
/// other on its friend list.
/// </summary>
public class FriendTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public FriendTests(GameServer server) { this.server = server; }

	static void Tap(string obj, string handler, int frames = 100)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	/// <summary>
	/// A fresh data folder path; booting with it makes a new user.
	/// </summary>
	static string NewData() { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rebirth1-tests-" + System.Guid.NewGuid().ToString("N")); }

	// A new run of the program with the same data folder, logged in to the main menu.
	void Again(string data)
	{
		Game.Boot(server.Url, data);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 3000));
		// Extra frames let the main menu finish loading its data before the first tap.
		Game.StepUntil(() => false, 300);
	}

	// The user ids the friend list shows.
	static string[] FriendIds()
	{
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend");
		Tap("Menu_Friend", "onClick_FriendList", 300);
		// Every UI_FriendListItem in the scene, mapped to its FriendData's user id; an item
		// without data gives null.
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Object.FindObjectsOfType<UI_FriendListItem>(), f => f.FriendData?.UserId));
	}

	[Fact]
	public void AFriendRequestFoundByIdIsAcceptedAndBothAreFriends()
	{
		string a = NewData(), b = NewData();
		// Booting with folder a makes the first user, whose id and name are kept before the second
		// boot replaces gv's user.
		Game.Boot(server.Url, a);
		Game.ToMainMenu();
		string aId = gv.Instance.My.UserId, aName = gv.Instance.My.Name;

		Game.Boot(server.Url, b);
		Game.ToMainMenu();
		string bId = gv.Instance.My.UserId, bName = gv.Instance.My.Name;
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend");
		Tap("Menu_Friend", "onClick_FriendSearch");
		Tap("Menu_Friend_FriendSearch", "onClick_IdSearch");
		GameObject.Find("Menu_Friend_IDSearch").transform.Find("userId").GetComponent<UILabel>().text = aId;
		Tap("Menu_Friend_IDSearch", "onClick_IdSearch");
		// Search results are named 000_ followed by the found user's id.
		Tap("000_" + aId, "onClick_ListOtherUser");
		Tap("FriendMessageBox", "onClick_Yes");
		Assert.Contains(server.Log, l => l.Contains("/request_friend") && l.EndsWith("-> 0"));

		Again(a);
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend");
		Tap("Menu_Friend", "onClick_FriendAccept");
		// On the acceptance list, each request's item is named after its sender.
		Tap(bName, "onClick_Approval");
		Tap("FriendMessageBox", "onClick_Yes");
		Assert.Contains(server.Log, l => l.Contains("/accept_friend") && l.EndsWith("-> 0"));
		Tap("FriendMessageBox", "onClick_Ok");
		Assert.Contains(bId, FriendIds());

		// the sender's next run: the accepting user is its friend and its request is closed
		Again(b);
		Assert.Contains(aId, FriendIds());
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend");
		Tap("Menu_Friend", "onClick_FriendRequest");
		Assert.Empty(Object.FindObjectsOfType<UI_FriendReceiveUser>());
	}
}

/// <summary>
/// Changes the equipped weapon from the custom menu. The first visit's explanation is dismissed and
/// a weapon is picked from the weapon box. Its Equip opens a comparison window, and Change there
/// sends /change_equip_weapon and shows the result message.
/// </summary>
public class CustomTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public CustomTests(GameServer server) { this.server = server; }

	static void Tap(string obj, string handler, int frames = 150)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	[Fact]
	public void AnotherWeaponIsEquippedAndConfirmed()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Custom");
		Tap("TutorialMessageBox", "onClick_Window");
		foreach (string other in new[] { "weaponInfoButton", "bikeInfoButton", "costumeButton" })	// its other buttons' colours follow their state too
			Assert.NotNull(GameObject.Find("Menu_Custom_ChangeEquip").transform.Find(other).GetComponent<UI_ButtonLabelColor>());
		Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
		Tap("UI_WeaponItem_2", "onClick_WeaponItem");
		Tap("Menu_Custom_Weapon_Selected", "onClick_Equip", 10);	// the comparison window, then its Change button
		Tap("UI_WeaponStatusComparison", "onClick_Change");
		Assert.Contains(server.Log, l => l.Contains("/change_equip_weapon") && l.EndsWith("-> 0"));
		Assert.Equal("Message_Menu_Custom_Weapon_Selected_ChangeWeapon_Result", UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text);
	}
}
