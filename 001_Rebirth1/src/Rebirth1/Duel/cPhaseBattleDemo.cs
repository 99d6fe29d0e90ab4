/*
 * Plays the special-attack demo of one duel exchange and then applies its damage. start reads
 * Common.CalcData to pick the attack level, animations, effect, quick-time event, damage number
 * and caption. update advances the timer and damage number, and isEnd waits for the duel camera or
 * for a skip that onGUI detects. end turns the reserved or recomputed damage into new HP and sets
 * Common.Result; it may also queue a support attack by filling CalcData for another battle pass.
 * getNextPhase maps that result to the next sequence, with state shared mainly through
 * Common.CalcData and the defender's BattleParam.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.GM;
using System.Text.RegularExpressions;
using Rebirth1.Chase;

namespace Rebirth1.Duel
{
	public class cPhaseBattleDemo : cDuelPhase
	{
		public cPhaseBattleDemo()
		{
			// The skip icon starts hidden while a duel caption is on screen, and update shows it
			// once the caption is gone.
			m_Skip = new cSkipIcon(eLayout.RIGHT, new Vector3(775.0f, 592.0f, -100.0f));

			if( mbDuelMode.isCaptionExist())
			{
				m_Skip.visible = false;
			}

			// Both flags follow GUI deterrence; only the second also depends on which side is
			// attacking.
			m_MessageReserve1 = !Common.isGuiDeterrence();
			m_MessageReserve2 = !Common.isGuiDeterrence();

			if( Common.CalcData.Attacker != Common.Player ){	// 相手が攻撃
				m_MessageReserve2 = false;	// プレイヤー側のメッセージは出さない
			}
		}

		public override void update()
		{
			if (m_Skip.visible == false && mbDuelMode.isCaptionExist() == false) {
				m_Skip.visible = true;
			
			}
			// m_Time only feeds the debugger timer label drawn in onGUI.
			m_Time += Time.deltaTime;
			m_DamageNumber.update();
		}

		public override bool isEnd()
		{
			// A skip, from CalcData.IsSkip or a click, ends the phase at once; otherwise the phase
			// lasts as long as the duel camera animation.
			if (m_Skipped) {
				return true;
			}
			return !Common.DuelCamera.isPlaying();
		}

		public override void start()
		{
			// A pre-skipped exchange plays nothing. isEnd then returns true at once, and end works
			// out the damage from the QTE ratio.
			if (Common.CalcData.IsSkip) {
				m_Skipped = true;
				return;
			}
			cDuelPrefabUnion attacker = Common.CalcData.Attacker.getUnion();
			cDuelPrefabUnion defender = Common.CalcData.Defender.getUnion();
			cDuelPrefabUnion support = null;
			Vector2 pos = new Vector2(426.5f, 140.0f);

			// After this swap, `support` holds the original attacking union and `attacker` holds
			// the support union, so the later UnionType checks look at the support's union.
			if (Common.CalcData.Support != null) {
				// 支援攻撃ありの場合は支援が攻撃、プレイヤーは回避
				support = attacker;
				attacker = Common.CalcData.Support.getUnion();
				Common.Support.getGameObject().SetActive(true);
			}
			else {
				Common.Support.getGameObject().SetActive(false);
			}

			string label = null;
			// lvLB starts as the attacking slot number. In debugger runs it also builds the label,
			// e.g. slot 2 gives "20" + "002" + "01" = "2000201".
			int lvLB = Common.CalcData.Attacker.getSlotRealNumber();
			if (Common.Debugger != null) {
				label = "20" + lvLB.ToString("d3") + "01";
			}
			// For a player's own attack outside the debugger, a weapon limit-break pattern of 1 to
			// 3 replaces the slot number, and the caption key comes from the weapon whatever the
			// pattern is.
			if (attacker.UnionType == eDuelUnionType.Player && Common.Debugger == null && cPlayerWealth.Instance.CurrentWeapon != null) {
				int pat = cPlayerWealth.Instance.CurrentWeapon.getLimitBreakPattern();
				if( pat >= 1 &&  pat <= 3 ) {
					lvLB = pat;
				}

				label = cPlayerWealth.Instance.CurrentWeapon.getLimitBreakNameKey();
			}
			// Levels 1, 2 and 3 become attack levels 3, 5 and 7; e.g. pattern 2 gives 5, which
			// later selects QTE_LV2 and MR_LV_2. Any other value passes through unchanged.
			switch (lvLB)
			{
				case 1: lvLB = 3; break;
				case 2: lvLB = 5; break;
				case 3: lvLB = 7; break;
			}

			// 大型ボスの場合は大型瞬殺攻撃をさせる。
			if (Common.Debugger == null && defender.isLargeBoss()) {
				lvLB = 0;
			}

			// Level 0, from a large boss or from a slot number of 0, swaps the caption key for a
			// fixed one and later falls to the QTE_Large/MR_Large case.
			if (lvLB == 0) {
				label = "2000401";
			}
			// The attack's enum name drives every clip: the camera and CalcData.Attacker play
			// "duel_attack_" + name, and the defender plays "duel_damage_" + name.
			eDuelAttack attack = attacker.getAttack(lvLB);
			string attackName = attack.ToString();

			Common.DuelCamera.playAnimationExtension("duel_attack_" + attackName);
			Common.CalcData.Attacker.playAnimationExtension("duel_attack_" + attackName);
			Common.CalcData.Defender.playAnimationExtension("duel_damage_" + attackName);
			if (support != null) {
				Common.CalcData.Support.playAnimationExtension("duel_attack_" + attackName);
			}

			// This attack hides the enemy's GameObject for the demo.
			if (attack == eDuelAttack.AerithAssist) {
				GameObject obj = Common.Enemy.getGameObject();
				if(obj != null) { 
					obj.SetActive(false);
				}
			}
			// Support attacks use the level-1 damage-number setup and the support caption
			// position, and no QTE is started for them.
			if (support != null) {
				// 支援時の必殺技
				m_EffectLabel = "duel_attack_" + attackName;
				Common.EffectManager.playEffectAnimationExtension(m_EffectLabel);

				if( Common.DemoParamSupport != null ) {
					m_DamageNumber.setup( Common.DemoParamSupport.MR_LV_1, Common.CalcData.Damage, Common.CalcData.EffectType);
					pos = Common.DemoParamSupport.CaptionPosition;
				}
				else {
					Logger.warning("SupportDemoParam is null");
				}
			}
			else if (attacker.UnionType == eDuelUnionType.Player) {
				// プレイヤーの場合
				string pattern = "L.$";
				// The regex replaces an "L" plus one final character at the end of the attack name
				// with "L" and the level, e.g. "AttackL1" at level 7 becomes
				// "duel_attack_AttackL7". Names that don't end that way stay unchanged.
				string name = "duel_attack_" + Regex.Replace(attackName, pattern, "L" + lvLB.ToString());

				// m_EffectLabel keeps the clip name so onGUI can stop the clip on a skip.
				m_EffectLabel = name;
				Common.EffectManager.playEffectAnimationExtension(name);

				if (Common.DemoParamPlayer != null) {
					pos = Common.DemoParamPlayer.CaptionPosition;
					// Level 0, or any level not mapped above, takes the large-attack QTE and
					// damage-number setup.
					switch (lvLB) {
						case 3:
							Common.QuickTimeEvent.play(Common.DemoParamPlayer.QTE_LV1);
							m_DamageNumber.setup( Common.DemoParamPlayer.MR_LV_1, Common.CalcData.Damage, Common.CalcData.EffectType);
							break;
						case 5:
							Common.QuickTimeEvent.play(Common.DemoParamPlayer.QTE_LV2);
							m_DamageNumber.setup( Common.DemoParamPlayer.MR_LV_2, Common.CalcData.Damage, Common.CalcData.EffectType);
							break;
						case 7:
							Common.QuickTimeEvent.play(Common.DemoParamPlayer.QTE_LV3);
							m_DamageNumber.setup( Common.DemoParamPlayer.MR_LV_3, Common.CalcData.Damage, Common.CalcData.EffectType);
							break;
						default:
							Common.QuickTimeEvent.play(Common.DemoParamPlayer.QTE_Large);
							m_DamageNumber.setup( Common.DemoParamPlayer.MR_Large, Common.CalcData.Damage, Common.CalcData.EffectType);
							break;
					}
				}
				else {
					Logger.warning("PlayerDemoParam is null");
				}

				// A Localization.Get result equal to the key counts as no text, so a caption is
				// made only when real text exists. The element list passed here is null.
				if (label != null) {
					string text = Localization.Get(label);
					int[] elements = getPlayerLimitBreakElementList();
    				if (text != label) {
						m_Caption = mbActionPanel.create(text, elements);
					}
				}
			}
			else {
				// 敵の場合
				m_EffectLabel = "duel_attack_" + attackName;
				Common.EffectManager.playEffectAnimationExtension(m_EffectLabel);

				if (Common.DemoParamEnemy != null) {
					pos = Common.DemoParamEnemy.CaptionPosition;
					// Enemy attacks start a barrier-type QTE only when checkEnemyQTE allows it,
					// but the damage number is set up either way.
					if( checkEnemyQTE() ){
						Common.QuickTimeEvent.playBarrier(Common.DemoParamEnemy.QTE_LV1);
					}
					m_DamageNumber.setup( Common.DemoParamEnemy.MR_LV_1, Common.CalcData.Damage, Common.CalcData.EffectType);
				}
				else {
					Logger.warning("EnemyDemoParam is null");
				}
			}

			// Support and enemy attacks fall back to looked-up caption keys; player attacks
			// already made their caption above.
			if (support != null || attacker.UnionType != eDuelUnionType.Player) {
				// 必殺技キャプションが空白の時の対処を行う
				int[] elements;
				if (support != null) {
					elements = getPlayerLimitBreakElementList();
				} else {
					elements = getBossLimitBreakElementList();
				}

				bool isComplete = false;

				// ボスの場合のみ、ボス名＋技名の必殺技キャプションが存在するかをチェックする
				if (attacker.UnionType == eDuelUnionType.Enemy) {
					string key = "LimitBreak_" + attacker.getEnemyID();
					string text = Localization.Get(key);

					if (key != text) {		// キャプションが存在する
						m_Caption = mbActionPanel.create(text, elements);
						isComplete = true;
					}
				}

				// When no boss-specific caption exists, the generic key built from the attack name
				// is tried. If that is also missing, no caption appears.
				if (isComplete == false) {
					// 一般必殺技キャプションのチェック
					string key = "DuelAttack_" + attack.ToString();
					string text = Localization.Get(key);

					if (key != text) {		// キャプションが存在する
						m_Caption = mbActionPanel.create(text, elements);
					}
				}
			}
			// pos keeps the default (426.5, 140) unless a demo param supplied a CaptionPosition.
			if( m_Caption != null ) {
				cLayout.SetPosition( m_Caption.transform, eLayout.CENTER, pos.x, pos.y, -220.0f );
			}
		}

		public override void end()
		{
			// dmg starts from the defender's limitDamageReserve. A skip with a non-real-time QTE
			// overrides it from the ratio, e.g. Damage 10000 at ratio 0.8 gives 8000.
			long dmg = Common.CalcData.Defender.BattleParam.limitDamageReserve;
			if (m_Skipped && Common.QuickTimeEvent.isRealTimeType() == false) {
				long skipDamage = (long)(Common.CalcData.Damage * Common.QuickTimeEvent.getDamageRatio());
				// Adds the TempDamage that the earlier pass stored when it queued this support
				// attack, so that pass's damage is applied here.
				if (Common.CalcData.Support != null) {
					// 支援攻撃時はスキップ時の通常攻撃ダメージを足す
					dmg = skipDamage + Common.CalcData.TempDamage;
					Logger.info(string.Format("SupportDamage: {0} + {1} = {2} (QTE {3}%)", skipDamage, Common.CalcData.TempDamage, dmg, Common.QuickTimeEvent.getDamageRatio() * 100.0f));
				} else {
					dmg = skipDamage;
					Logger.info(string.Format("LimitDamage: {0} target: {1}/{2} (QTE {3}%)", dmg, Common.CalcData.Defender.BattleParam.hp, Common.CalcData.Defender.BattleParam.hpMax, Common.QuickTimeEvent.getDamageRatio() * 100.0f));
				}

				Common.CalcData.Defender.BattleParam.limitDamageReserve = dmg;
			} else {
				// A played demo that left no reserved damage recomputes it from the QTE ratio,
				// unless the effect type is NO_EFFECT, in which case 0 is kept.
				if (dmg == 0L && Common.CalcData.EffectType != cChaseAttackInfo.eEffectType.NO_EFFECT) {
					Logger.error("dmg is recalced because dmg is 0.");
					dmg = (long)(Common.CalcData.Damage * Common.QuickTimeEvent.getDamageRatio());
					Common.CalcData.Defender.BattleParam.limitDamageReserve = dmg;
				}
				Logger.info("LimitBreakDamage: " + dmg);
			}

			// This hp feeds the gauge and the result; BattleParam.hp itself is written back only
			// in debugger runs.
			long hp = Common.CalcData.Defender.BattleParam.hp - dmg;
			long hpMax = Common.CalcData.Defender.BattleParam.hpMax;
			cHpGaugePanel gauge;
			if (Common.CalcData.Defender == Common.Player) {

				// In a forced tutorial the player is held at 1 HP, so the result stays Continue.
				if( hp <= 0 && cBattleParam.IsTutorialForce()) {
					hp = 1;
				}
				gauge = cHpGaugePanel.player;
				if (hp <= 0) {
					hp = 0;
					Common.Result = eBattleResult.Lose;
				}
				else {
					Common.Result = eBattleResult.Continue;
				}
			} else {
				gauge = cHpGaugePanel.enemy;
				if (hp <= 0) {
					hp = 0;
					// Only the last stage yields MissionComplete; earlier stages give Win.
					if (cBattleParam.IsStageLast() == false) {
						Common.Result = eBattleResult.Win;
					}
					else {
						Common.Result = eBattleResult.MissionComplete;

						// 一現場中に複数回撃破する時のために、ここで倒した数を加算
						if (cMakeMap.m_MissionGoal == eMissionGoal.BOSS) {
							// Boss goals record the kill count and the max and total damage from
							// the enemy's reserved damage. Outside raids they add a rare take when
							// IsBossRareDrop returns 0 or more.
							cBattleParam.instance.defeatBossCount++;

							cBattleParam.instance.addMaxDamage(cBattleParam.instance.enemy.limitDamageReserve);
							cBattleParam.instance.totalDamageCount += cBattleParam.instance.enemy.limitDamageReserve;
							if (cMissionStartBridge.isRaid == false) {
								int rareCardWk = cBattleParam.instance.IsBossRareDrop();
								if (rareCardWk >= 0) {
									cBattleParam.instance.AddTakeRare(0,0);
								}
							}
						}

						// The debug CCS menu ends the mission right here: HP is zeroed, the end
						// bridge starts and pause is disabled.
						if (Rebirth1_Debug.cDebugSetting.isCCSMenu) {
							Common.CalcData.Defender.BattleParam.hp = 0L;
							cMissionEndBridge.Start(false);
							cPauseManager.enable = false;
						}
 					}
					
				}
				else if (Common.Debugger == null && Common.Support != null && !Common.Support.isNull() && Common.CalcData.Support == null && cBattleParam.checkSupportDemo(eSupportDemoTiming.AfterPlayerAttack))
				{
					// 支援付き 次フェイズで支援発動
					Common.CalcData.TempDamage = (int)dmg; // 支援攻撃時にはHPを戻して次フェイズで減らすため、保存しておく
					// IsSkip carries this pass's skip into the support pass, whose start then
					// plays nothing if this pass was skipped.
					Common.CalcData.IsSkip = m_Skipped;
					Common.CalcData.Support = Common.Support;
					float ratio = cBattleParam.getUnisonDamageRatio();
					// The support pass deals Damage scaled by the unison ratio and truncated to
					// int, e.g. 5000 × 1.2 gives 6000.
					int damage = (int)(Common.CalcData.Damage * ratio);
					Common.CalcData.Damage = damage;
					Common.Result = eBattleResult.SupportAttack;
				}
				else {
					Common.Result = eBattleResult.Continue;
				}
			}
			gauge.SetHp(hp, hpMax);
			if (Common.Debugger != null) {
				Common.CalcData.Defender.BattleParam.hp = hp;
			}
			m_DamageNumber.clear();

			if (m_Skip != null) {
				m_Skip.Destroy();
			}
			if (m_SePlayer != null) {
				m_SePlayer.Stop();
				m_SePlayer = null;
			}
			Common.QuickTimeEvent.end();

			// Only a plain Continue outside the debugger preloads the chase scene and sets the
			// screen fade to full.
			if (Common.Result == eBattleResult.Continue && Common.Debugger == null) {
				mbDuelMode.preloadChaseScene(eChaseEntry.None);
			}

			// m_Caption is released here whichever branch created it.
			Custom.Utility.destroy(ref m_Caption);
			if (Common.Debugger == null && Common.Result == eBattleResult.Continue) {
				cScreen.FadeSet(1.0f);
			}
		}

		public override void onGUI()
		{
			// A skip click finishes the damage number, stops the current effect clip and makes
			// isEnd return true on its next check.
			if (!m_Skipped && m_Skip != null && m_Skip.isClicked()) {
				m_DamageNumber.Skip();
				m_Skipped = true;
				if(string.IsNullOrEmpty(m_EffectLabel) == false) {
					Common.EffectManager.stopEffect(m_EffectLabel);
				}
			}
			// Debugger-only timer label, showing m_Time with four decimals.
			if (Common.Debugger != null && !Common.isGuiDeterrence()) {
				cLayout.GUILayoutLeft();
				GUIStyle s = new GUIStyle(GUI.skin.label);
				s.fontSize = 16;
				s.alignment = TextAnchor.UpperLeft;
				GUI.Label(new Rect(4, 616, 128, 24), m_Time.ToString("F4") + "sec", s);
			}
		}

		public override eSequence getNextPhase()
		{
			// SupportAttack runs another Battle pass and Continue finishes; every other result,
			// such as Win, Lose or MissionComplete, goes to the Result phase.
			switch (Common.Result)
			{
				case eBattleResult.SupportAttack:
					return eSequence.Battle;
			}
			if (Common.Result == eBattleResult.Continue) {
				return eSequence.Finalize;
			}
			return eSequence.Result;
		}

		private bool checkEnemyQTE()
		{
			// In debugger runs only enemy e005001 gets no barrier QTE. If the debug enemy union is
			// null, the mission checks below decide.
			if (Common.Debugger != null) {
				cDuelPrefabUnion unionWk = Common.Enemy.getUnion();
				if (unionWk != null) {
					return (unionWk.getEnemyID() != eDuelEnemy.e005001);
				}
			}
			// Without mission data the QTE plays. Otherwise it is left out only when the mission
			// Id parses to 6; an unparsable Id gives -1.
			if (UniqueComponent<gv>.Instance == null) {
				return true;
			}
			if (UniqueComponent<gv>.Instance.MissionData == null) {
				return true;
			}
			long chapterNo = cMisc.longParse(UniqueComponent<gv>.Instance.MissionData.Id, -1L);
			return (chapterNo != 6L);
		}

		private int[] getPlayerLimitBreakElementList()
		{
			return null;
		}

		private int[] getBossLimitBreakElementList()
		{
			// The boss's special-attack param supplies the caption's element list. Null is
			// returned when the param or its elementPow is missing.
			cAttackParam atkParam = cBattleParam.GetBossAttackParam(cChaseStageParam.eStageParamKind.BOSS_ATTACK_SPECIAL);
			if (atkParam == null) {
				return null;
			}
			float[] eleatk = atkParam.elementPow;
			if (eleatk != null) {
				return convertElementList( eleatk, atkParam.physicPow );
			}
			return null;
		}

		/// <summary>
		/// Lists the indices of positive element powers, then appends 10 when the physical power is
		/// positive, e.g. {0, 2.5, 0, 1} with physical 3 gives {1, 3, 10}. Returns null when
		/// nothing is positive.
		/// </summary>
		private int[] convertElementList( float[] input, float physical )
		{
			if( input == null ) {
				return null;
			}
			int[] output = null;

			if (input != null) {
				int count = 0;
				// The first pass counts entries so the array is sized exactly, and the second pass
				// fills it in the same order.
				for (int i = 0; i < input.Length; ++i) {
					if (input[i] > 0) {
						++count;
					}
				}
				if (physical > 0) {
					++count;
				}

				if (count > 0) {
					output = new int[count];
					int j = 0;
					for (int i = 0; i < input.Length; ++i) {
						if (input[i] > 0) {
							output[j++] = i;
						}
					}
					if (physical > 0) {
						output[j++] = 10;
					}
				}
			}

			return output;
		}

		/// <summary>
		/// Set by CalcData.IsSkip in start or by a skip click; end uses it to choose ratio-based
		/// damage.
		/// </summary>
		private bool m_Skipped;
		private float m_Time;
		private cSkipIcon m_Skip;
		iAudioPlayer m_SePlayer;
		cDamageNumber m_DamageNumber = new cDamageNumber();
		string m_EffectLabel;
		GameObject m_Caption;
		bool m_MessageReserve1 = true;
		bool m_MessageReserve2 = true;
	}
}
