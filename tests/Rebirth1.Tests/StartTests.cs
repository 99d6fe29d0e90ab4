using UnityEngine;
using Xunit;

// The program's start as the player runs it: scene 00Entry, the boot, the title, a tap to log in.
public class StartTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public StartTests(GameServer server) { this.server = server; }

	string Boot()
	{
		Game.Reset(server.Url);
		string scene = null;
		EngineHost.SceneChanged = name => scene = name;
		EngineHost.LoadScene("00Entry");
		Assert.True(Game.StepUntil(() => scene == "CCS_Title", 3000));
		Game.StepUntil(() => false, 60);
		return scene;
	}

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
		Assert.True(Game.StepUntil(() => !string.IsNullOrEmpty(gv.Instance.SessionId)));
		var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
		Assert.True(Game.StepUntil(() => message.text == "Message_Title_ConfirmTutorialSkip"));
	}

	[Fact]
	public void ALaunchThatCantReachTheServerOffersARetry()
	{
		Game.Reset("http://127.0.0.1:1");
		string scene = null;
		EngineHost.SceneChanged = name => scene = name;
		EngineHost.LoadScene("00Entry");
		var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
		Assert.True(Game.StepUntil(() => message.text == "Error_Network_Connection_Failed", 600));
		Assert.Equal("00Entry", scene);
	}
}
