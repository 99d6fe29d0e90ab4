using Rebirth1.Chase;
using UnityEngine;
using Xunit;

// The prologue chase's controls: a key the player presses reaches the chase input as an attack.
public class ChaseTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public ChaseTests(GameServer server) { this.server = server; }

	void Start()
	{
		Game.Boot(server.Url);
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text == "Message_Title_ConfirmTutorialSkip"));
		UniqueComponent<MessageBox>.Instance.onClick_Yes();
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "Chase", 3000));
	}

	[Fact]
	public void ZAndXAttackLeftAndRight()
	{
		Start();
		var input = (cChaseInput)typeof(cMakeMap).GetField("m_input", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Object.FindObjectOfType<cMakeMap>());
		Assert.True(Game.StepUntil(() => Object.FindObjectOfType<cMakeMap>().PlayerOperationOk(), 600));
		EngineHost.Key(KeyCode.Z);
		EngineHost.Step();
		Assert.True(input.isLeftAttack && !input.isRightAttack);
		EngineHost.Key(KeyCode.X);
		EngineHost.Step();
		Assert.True(input.isRightAttack && !input.isLeftAttack);
	}
}
