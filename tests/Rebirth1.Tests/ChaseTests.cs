using Rebirth1.Chase;
using UnityEngine;
using Xunit;

// The prologue chase's controls: a key the player presses reaches the chase input as an attack; the boss's attacks from its AI table.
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

	// The prologue's boss AI table holds one entry for the whole fight, attack A at any distance: the boss casts three thunder
	// bullets, which strike the bike. The server sends no attack for the prologue's boss, so each hit takes 1.
	[Fact]
	public void TheBossAttacksByItsAITableAndTheBikeLosesHP()
	{
		Start();
		cMakeMap map = Object.FindObjectOfType<cMakeMap>();
		mbChaseBossAI ai = map.GetComponent<mbChaseBossAI>();
		Rebirth1.GM.cBattlePlayerParam player = Rebirth1.GM.cBattleParam.instance.player;
		long full = player.hp;
		Assert.True(Game.StepUntil(() => ai.m_Action == cBossBehaviour.eAction.ACTION_ATTACK_A, 600));
		Assert.Equal(full, player.hp);
		Assert.True(Game.StepUntil(() => player.hp < full, 600));
		Assert.Equal(full - 1, player.hp);
		Assert.True(map.GetBossBehaviour().IsActionBusy());	// hit by the attack's bullets, in the attack
	}
}
