using UnityEngine;
using Xunit;

// Screens of the main menu as a user taps through them (the player's send/type), against the server stand-in.
public class MenuTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public MenuTests(GameServer server) { this.server = server; }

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
		Assert.False(string.IsNullOrEmpty(gv.Instance.My.Name));
		Assert.Equal(gv.Instance.My.Name, status.Find("name").GetComponent<UILabel>().text);
		Assert.Equal("0", status.Find("gemValue").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ANewNameIsSentAndShownAndANameOfSpacesIsRefused()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
		Tap("GlobalMenuController", "onClick_GlobalMenu_Others");
		Tap("Menu_Others", "onClick_UserSetting");
		Tap("Menu_Others_UserSetting", "onClick_ChangeName");
		GameObject.Find("Menu_Others_ChangeName").transform.Find("name").GetComponent<UIInput>().value = "Barret";
		Tap("Menu_Others_ChangeName", "onClick_Decide", 200);
		Assert.Contains(server.Log, l => l.Contains("/change_name") && l.EndsWith("-> 0"));
		Assert.Equal("Barret", GameObject.Find("Menu_Others_UserSetting").transform.Find("userName").GetComponent<UILabel>().text);

		int sent = server.Log.Count;
		Tap("Menu_Others_UserSetting", "onClick_ChangeName");
		GameObject.Find("Menu_Others_ChangeName").transform.Find("name").GetComponent<UIInput>().value = "\u3000 ";
		Tap("Menu_Others_ChangeName", "onClick_Decide");
		Assert.Equal("Error_Input_String_Empty", UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text);
		Assert.DoesNotContain(System.Linq.Enumerable.Skip(server.Log, sent), l => l.Contains("/change_name"));
	}
}

public class RefusedTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public RefusedTests(GameServer server) { this.server = server; }

	[Fact]
	public void ARequestTheServerRefusesShowsTheCommonError()
	{
		Game.Boot(server.Url);
		Game.ToMainMenu();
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

public class FriendTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public FriendTests(GameServer server) { this.server = server; }

	static void Tap(string obj, string handler, int frames = 100)
	{
		GameObject.Find(obj).SendMessage(handler);
		Game.StepUntil(() => false, frames);
	}

	static string NewData() { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rebirth1-tests-" + System.Guid.NewGuid().ToString("N")); }

	[Fact]
	public void AFriendRequestFoundByIdIsAcceptedByTheOtherUser()
	{
		string a = NewData(), b = NewData();
		Game.Boot(server.Url, a);
		Game.ToMainMenu();
		string aId = gv.Instance.My.UserId, aName = gv.Instance.My.Name;

		Game.Boot(server.Url, b);
		Game.ToMainMenu();
		string bName = gv.Instance.My.Name;
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend");
		Tap("Menu_Friend", "onClick_FriendSearch");
		Tap("Menu_Friend_FriendSearch", "onClick_IdSearch");
		GameObject.Find("Menu_Friend_IDSearch").transform.Find("userId").GetComponent<UILabel>().text = aId;
		Tap("Menu_Friend_IDSearch", "onClick_IdSearch");
		Tap("000_" + aId, "onClick_ListOtherUser");
		Tap("FriendMessageBox", "onClick_Yes");
		Assert.Contains(server.Log, l => l.Contains("/request_friend") && l.EndsWith("-> 0"));

		Game.Boot(server.Url, a);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 3000));
		Game.StepUntil(() => false, 300);
		Tap("GlobalMenuController", "onClick_GlobalMenu_Friend");
		Tap("Menu_Friend", "onClick_FriendAccept");
		Tap(bName, "onClick_Approval");
		Tap("FriendMessageBox", "onClick_Yes");
		Assert.Contains(server.Log, l => l.Contains("/accept_friend") && l.EndsWith("-> 0"));
	}
}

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
		Tap("Menu_Custom_ChangeEquip", "onClick_WeaponBox");
		Tap("UI_WeaponItem_2", "onClick_WeaponItem");
		Tap("Menu_Custom_Weapon_Selected", "onClick_StatusComparisonChange");
		Assert.Contains(server.Log, l => l.Contains("/change_equip_weapon") && l.EndsWith("-> 0"));
		Assert.Equal("Message_Menu_Custom_Weapon_Selected_ChangeWeapon_Result", UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text);
	}
}
