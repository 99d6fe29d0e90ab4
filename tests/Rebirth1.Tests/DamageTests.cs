/*
 * Checks cBattleDamage.calcDamage_MateriaAttack on attack and defence parameters built by hand.
 * Each test calls Hit, which first brings the game into the Chase scene so the mission's
 * coefficients are set in cBattleParam. Hit then returns the damage along with the effect type the
 * calculation chose.
 */
using GameEnum;
using Rebirth1.GM;
using Xunit;

// The battle damage rules (cBattleDamage) the chase and the duels rest on, with the coefficients a started mission sets.
public class DamageTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public DamageTests(GameServer server) { this.server = server; }

	// The prologue mission started as a new user starts it, so cBattleParam holds a mission's coefficients.
	void Start()
	{
		// Skips the boot when an earlier test of the shared fixture already reached Chase with a
		// positive physical coefficient, so later tests reuse the running mission.
		if (UnityEngine.Application.loadedLevelName == "Chase" && cBattleParam.dmgCoefficientPhysic > 0) return;
		Game.Boot(server.Url);
		UnityEngine.GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		Assert.True(Game.StepUntil(() => UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>().text == "Message_Title_ConfirmTutorialSkip"));
		UniqueComponent<MessageBox>.Instance.onClick_Yes();
		Assert.True(Game.StepUntil(() => UnityEngine.Application.loadedLevelName == "Chase", 3000));
	}

	long Hit(cAttackParam ap, cDefenceParam dp, Element el, out cChaseAttackInfo.eEffectType effect)
	{
		Start();
		return cBattleDamage.calcDamage_MateriaAttack(ap, dp, out effect, el);
	}

	/// <summary>
	/// An element array of length ELEMENT_SIZE, zero everywhere but the given slot: Elements(1,
	/// 100) attacks with 100 in element 1 alone.
	/// </summary>
	static long[] Elements(int index, long value)
	{
		var e = new long[cBattleDamage.ELEMENT_SIZE];
		e[index] = value;
		return e;
	}

	static ElementAttribute[] Attributes(int index, ElementAttribute value)
	{
		var a = new ElementAttribute[cBattleDamage.ELEMENT_SIZE];
		a[index] = value;
		return a;
	}

	[Fact]
	public void PhysicalDamageIsAttackLessDefenceWithinOnePercent()
	{
		long dmg = Hit(new cAttackParam(100, null), new cDefenceParam(30, null, null, 1f), Element.None, out var effect);
		// 100 attack less 30 defence is 70, and the range lets the coefficients bring it down to
		// 69.
		Assert.InRange(dmg, 69, 70);
		Assert.Equal(cChaseAttackInfo.eEffectType.NORMAL, effect);
	}

	[Fact]
	public void DefenceAboveAttackGivesNoDamageNotHealing()
	{
		long dmg = Hit(new cAttackParam(10, null), new cDefenceParam(50, null, null, 1f), Element.None, out var effect);
		Assert.Equal(0, dmg);
	}

	[Fact]
	public void AWeakElementDoublesItsDamage()
	{
		long dmg = Hit(new cAttackParam(0, Elements(1, 100)), new cDefenceParam(0, null, Attributes(1, ElementAttribute.Weak), 1f), (Element)1, out var effect);
		// 100 in a weak element, doubled, is 200, and the range allows 2 either way.
		Assert.InRange(dmg, 198, 202);
		Assert.Equal(cChaseAttackInfo.eEffectType.WEAK, effect);
	}

	[Fact]
	public void AnAbsorbedElementHealsTheTarget()
	{
		long dmg = Hit(new cAttackParam(0, Elements(1, 100)), new cDefenceParam(0, null, Attributes(1, ElementAttribute.Absorption), 1f), (Element)1, out var effect);
		Assert.True(dmg < 0);
		Assert.Equal(cChaseAttackInfo.eEffectType.ABSORB, effect);
	}
}
