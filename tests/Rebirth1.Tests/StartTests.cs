/*
 * Drives the real game against the shared GameServer fixture, boots with Game.Boot, presses UI
 * handlers with SendMessage and advances the engine with Game.StepUntil, then checks scenes,
 * MessageBox text and the server's request log. Tests that need a returning user boot twice with
 * the same temp data folder, so the second boot sees what the first saved. Failure cases point at
 * an address nothing answers, or dispose their own server before the tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The program's start as the player runs it: scene 00Entry, the boot, the title, a tap to log in.
public class StartTests : IClassFixture<GameServer>
{
	/// <summary>
	/// xUnit builds this fixture once and shares it with every test in the class, so server.Log
	/// gathers requests from all of them.
	/// </summary>
	readonly GameServer server;
	public StartTests(GameServer server) { this.server = server; }

	/// <summary>
	/// Returns the name of the scene the boot ends on, which the first test expects to be
	/// CCS_Title.
	/// </summary>
	string Boot(string dataPath = null) { return Game.Boot(server.Url, dataPath); }

	[Fact]
	public void TheStartReachesTheTitle()
	{
		Assert.Equal("CCS_Title", Boot());
		Assert.True(mbGameManager.IsReady());
		Assert.NotNull(GameObject.Find("UI_Title"));
	}

	[Fact]
	public void ATapOnTheTitleLogsANewUserIn()
	{
		Boot();
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		// StepUntil returns whether its predicate came true within its step limit, and a non-empty
		// session id marks a finished login.
		Assert.True(Game.StepUntil(() => !string.IsNullOrEmpty(gv.Instance.SessionId)));
		var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
		// The label text is compared with the message key string itself.
		Assert.True(Game.StepUntil(() => message.text == "Message_Title_ConfirmTutorialSkip"));
	}

	[Fact]
	public void ALaunchThatCantReachTheServerOffersARetry()
	{
		Game.Reset("http://127.0.0.1:1");
		string scene = null;
		// Records the last scene loaded, so still seeing "00Entry" after the error shows the boot
		// never moved on.
		EngineHost.SceneChanged = name => scene = name;
		EngineHost.LoadScene("00Entry");
		var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
		Assert.True(Game.StepUntil(() => message.text == "Error_Network_Connection_Failed", 600));
		Assert.Equal("00Entry", scene);
	}

	[Fact]
	public void ANewUserWhoSkipsTheTutorialReachesHomeAndMovesBetweenMenus()
	{
		Boot();
		Game.ToMainMenu();
		GameObject.Find("Menu_Home").SendMessage("onClick_InformationList");
		Assert.True(Game.StepUntil(() => MenuController.Instance.CurrentMenuName == "Menu_Home_InformationList", 600));
		// While the information list is open the stack holds only Menu_Home, the menu to return
		// to, and going back pops it and leaves the stack empty.
		Assert.Equal(new[] { MenuController.Menu_Home }, MenuController.Instance.MenuStack);
		GameObject.Find("CommonInformation").SendMessage("onClickBack");
		Assert.True(Game.StepUntil(() => MenuController.Instance.CurrentMenuName == MenuController.Menu_Home, 600));
		Assert.Empty(MenuController.Instance.MenuStack);
	}

	[Fact]
	public void AKnownUserLogsStraightIntoTheMainMenu()
	{
		// A fresh folder keeps the user saved here apart from every other test.
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rebirth1-tests-" + System.Guid.NewGuid().ToString("N"));
		Boot(data);
		Game.ToMainMenu();
		// The count is taken after the first run, so the second login must add no create_character
		// request.
		int created = System.Linq.Enumerable.Count(server.Log, l => l.Contains("/create_character"));

		Boot(data);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 3000));
		Assert.Equal(created, System.Linq.Enumerable.Count(server.Log, l => l.Contains("/create_character")));
	}

	// A known user hands the account on from the title's menu: Escape there asks to quit, and its execute button is enabled, and asks for the id, only once both boxes are ticked;
	// the id come, the title shows the deleted page. A device with no account yet gets an id the same way.
	[Fact]
	public void TheTitlesInheritAsksForBothBoxesThenGetsAnId()
	{
		// Runs once with a user saved by an earlier boot to the main menu and once with a fresh
		// folder.
		foreach (bool known in new[] { true, false }) {
			string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rebirth1-tests-" + System.Guid.NewGuid().ToString("N"));
			if (known) { Boot(data); Game.ToMainMenu(); }
			Boot(data);
			var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
			EngineHost.Key(KeyCode.Escape);
			Assert.True(Game.StepUntil(() => message.text == "Message_Exit_Confirmation", 10));
			UniqueComponent<MessageBox>.Instance.onClick_No();
			GameObject title = GameObject.Find("UI_Title");
			// Each handler gets five idle steps, because the predicate never holds; execute
			// pressed with no box ticked raises the AllCheck message.
			foreach (string handler in new[] { "onClick_Menu", "onClick_Inherit", "onClick_Backuped", "onClick_IheritExecute" }) { title.SendMessage(handler); Game.StepUntil(() => false, 5); }
			Assert.Equal("Message_Title_Inherit_AllCheck", message.text);
			UniqueComponent<MessageBox>.Instance.onClick_Ok();
			var execute = GameObject.Find("inheritExecuteButton").GetComponent<UIButton>();
			GameObject.Find("inheritConfirmToggle1").SendMessage("OnClick");
			Assert.False(execute.isEnabled);
			GameObject.Find("inheritConfirmToggle2").SendMessage("OnClick");
			Assert.True(execute.isEnabled);
			execute.SendMessage("OnClick");
			Assert.True(Game.StepUntil(() => title.transform.Find("titleMenu/inheritDeleted").gameObject.activeInHierarchy, 300));
			// A successful call logs an entry ending in "-> 0". The count covers the whole shared
			// log, so the second pass expects one more than the first.
			Assert.Equal(known ? 1 : 2, server.Log.Count(l => l.Contains("/get_inherit_unique_id") && l.EndsWith("-> 0")));
		}
	}

	[Fact]
	public void ANameOfSpacesIsRefusedBeforeAnyRequest()
	{
		Boot();
		var title = GameObject.Find("UI_Title");
		title.transform.Find("nameInput/nameValue").GetComponent<UIInput>().value = "   ";
		// Only log entries after this point are checked, so requests from earlier boots don't
		// count.
		int sent = server.Log.Count;
		title.SendMessage("onClick_NameEntryDecide");
		// Thirty idle steps give any request time to go out before the log is checked.
		Game.StepUntil(() => false, 30);
		var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
		Assert.Equal("Error_Input_String_Empty", message.text);
		Assert.DoesNotContain(System.Linq.Enumerable.Skip(server.Log, sent), l => l.Contains("/create_character"));
	}

	[Fact]
	public void ALoginThatCantReachTheServerShowsTheNetworkError()
	{
		// Boots against its own server and disposes it, so the boot succeeds but the tap's login
		// cannot connect, while the shared fixture stays up.
		var own = new GameServer();
		Game.Boot(own.Url);
		own.Dispose();
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
		Assert.True(Game.StepUntil(() => message.text == "Error_Network_Connection_Failed", 600));
		Assert.Equal("CCS_Title", Application.loadedLevelName);
	}

	[Fact]
	public void ANewUserWhoKeepsTheTutorialStartsThePrologueMission()
	{
		Boot();
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
		Assert.True(Game.StepUntil(() => message.text == "Message_Title_ConfirmTutorialSkip"));
		// Yes keeps the tutorial, which loads the Chase scene after a start_mission request that
		// ends in "-> 0".
		UniqueComponent<MessageBox>.Instance.onClick_Yes();
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 3000));
		Assert.Contains(server.Log, l => l.Contains("/start_mission") && l.EndsWith("-> 0"));
		Assert.NotNull(GameObject.Find("MapRoot").GetComponent<cMakeMap>());
	}
}
