/*
 * Computes battle damage as whole numbers from attack and defence parameter sets, taken from
 * cBattleParam or passed in. Each damage entry point hands its attack and defence pair to the
 * private calcDamage, which returns raw float damage and sets an effect type through
 * getEffectType. The entry point then builds a multiplier from bonuses, speed rate and antiVal,
 * and applies a random factor between 0.99 and 1.01 before flooring. Two helpers lower
 * status-ailment rate and damage by the player's elemental resistance. Nothing is stored between
 * calls.
 */
using GameEnum;

namespace Rebirth1.GM
{
	public class cBattleDamage
	{
	// 属性
		public const int ELEMENT_SIZE = 10;
		// ゆらぎ
		private const float YURAGI = 0.01f;
	// 機能
		public cBattleDamage ()
		{
		
		}
		
		/*
		 * プレイヤーへの攻撃
		 * 吸収あり
		 */
		public static long calcDamage_PlayerDefence(cAttackParam ap, out cChaseAttackInfo.eEffectType effectType, bool isGimmick = false)
		{
			cDefenceParam dp = cBattleParam.GetPlayerDefenceParam();
			float dmg = calcDamage(ap, dp, out effectType);
			float val = cBattleParam.getSupportDamageRatio();
			
			val *= ap.antiVal;
			//ギミックもゆらぎを適用
			if(isGimmick)
			{
				// Gimmick hits apply the same random factor and floor as yuragi, inline;
				// effectType was already set by calcDamage.
				val *= GetYuragi();
				
				long a = (long)UnityEngine.Mathf.Floor(dmg*val);
				return a;
			}
			
			return yuragi(dmg, val, effectType);
		}

		/*
		 * 属性耐性で状態異常の発生率を下げる
		 */
		public static float calcIllRate_PlayerDefence(float attackRate, int el)
		{
			cDefenceParam dp = cBattleParam.GetPlayerDefenceParam();
			float elPow = 0.0f;
			
			if (el >= 0 && el < cBattleDamage.ELEMENT_SIZE)
				elPow = dp.elementPow[el];
			
			// Example: attackRate 0.5 with elPow 3 gives 0.2, while elPow 6 gives -0.1, clamped to
			// 0. An element index outside 0..ELEMENT_SIZE-1 keeps elPow 0, so the rate passes
			// through unchanged.
			return UnityEngine.Mathf.Max(
				attackRate - (elPow * 0.1f),
				0.0f); // マイナスだったら0に抑える
		}
		/*
		 * 属性耐性で状態異常のダメージを下げる(最低でも1/4)
		 */
		public static long calcIllDamage_PlayerDefence(long attack, int el)
		{
			cDefenceParam dp = cBattleParam.GetPlayerDefenceParam();
			float elPow = 0.0f;

			if (el >= 0 && el < cBattleDamage.ELEMENT_SIZE)
				elPow = dp.elementPow[el];

			long damage = attack - (long)elPow;
			long qurterDamage = attack / 4;
			// Example: attack 100 and elPow 90 give damage 10 and quarter 25, so 25 is returned.
			// The quarter uses integer division, so attack 3 gives a floor of 0.
			return
				(damage < qurterDamage ? qurterDamage : damage);
		}


		/*
		 * リミブレボスチェイス攻撃
		 * 吸収なし
		 */
		public static long calcDamage_BossLimitBreak(out cChaseAttackInfo.eEffectType effectType)
		{
			cAttackParam ap = cBattleParam.GetBossAttackParam();
			// Runs through the player-defence path with the boss's attack parameters, so the
			// support ratio and ap.antiVal apply.
			return calcDamage_PlayerDefence(ap, out effectType, false);
		}
		/*
		 * 護衛対象への攻撃
		 */
		public static long calcDamage_EscortDefence(cAttackParam ap, out cChaseAttackInfo.eEffectType effectType)
		{
			cDefenceParam dp = cBattleParam.GetBossDefenceParam();
			float dmg = calcDamage(ap, dp, out effectType);
			// Uses the boss defence parameters with a multiplier of 1.0, so only the random factor
			// scales the result.
			return yuragi(dmg, 1.0f, effectType);
		}

		/*
		 * 壁攻撃
		 * 吸収なし
		 */
		public static long calcDamage_WallAttack(cDefenceParam dp, out cChaseAttackInfo.eEffectType effectType)
		{
			cAttackParam ap = cBattleParam.GetPlayerAttackParam();
			float dmg = calcDamage(ap, dp, out effectType);
			
			float val = cBattleParam.wallAttackBonus;
			
			val *= cChaseAttackInfo.GetSpeedRate();
			val *= dp.antiVal;
			return yuragi(dmg, val, effectType);
		}

		/*
		 * リミットバースト攻撃
		 */
		public static long calcDamage_LimitBurst(cDefenceParam dp, out cChaseAttackInfo.eEffectType effectType)
		{
			cAttackParam ap = cBattleParam.GetPlayerAttackParam2();
			float dmg = calcDamage(ap, dp, out effectType);

			float val = cBattleParam.GetLimitBurstBonus();

			val *= cChaseAttackInfo.GetSpeedRate();
			val *= dp.antiVal;
			return yuragi(dmg, val, effectType);
		}
		
		/*
		 * プレイヤーのリミットブレイク攻撃
		 * 
		 */
		public static long calcDamage_PlayerLimitBreak(out cChaseAttackInfo.eEffectType effectType)
		{
			cAttackParam ap = cBattleParam.GetPlayerAttackParam3();
			cDefenceParam dp = cBattleParam.GetBossDefenceParam();
			float dmg = calcDamage(ap, dp, out effectType);

			float val = cBattleParam.GetLimitBreakBonus();
			val *= dp.antiVal;
			return yuragi(dmg, val, effectType);
		}

		/*
		 * 武器攻撃
		 * 吸収なし
		 */
		public static long calcDamage_PlayerWeapon(cDefenceParam dp, out cChaseAttackInfo.eEffectType effectType,int level)
		{
			cAttackParam ap = cBattleParam.GetPlayerAttackParam();
			float dmg = calcDamage(ap, dp, out effectType);

			float val = cBattleParam.GetDmgCoefficientAttackCountBonus(level);

			val *= cChaseAttackInfo.GetSpeedRate();
			val *= dp.antiVal;
			return yuragi(dmg, val, effectType);
		}

		/*
		 * 反射用
		 */
		public static long calcDamage_ReflectBullet(cDefenceParam dp, out cChaseAttackInfo.eEffectType effectType)
		{
			cAttackParam ap = cBattleParam.GetPlayerAttackParam();
			float dmg = calcDamage(ap, dp, out effectType);

			// Reflected bullets use a fixed multiplier of 3 before speed rate and antiVal.
			float val = 3f;
			
			val *= cChaseAttackInfo.GetSpeedRate();
			val *= dp.antiVal;

			return yuragi(dmg, val, effectType);
		}

		/*
		 * マテリア攻撃
		 * 吸収あり
		 */
		public static long calcDamage_MateriaAttack(cAttackParam ap, cDefenceParam dp, out cChaseAttackInfo.eEffectType effectType, Element el)
		{
			// Passing the element means absorption is decided by that element alone, not by the
			// loop in calcDamage.
			float dmg = calcDamage(ap, dp, out effectType, (int)el);
			return yuragi(dmg, 1.0f, effectType);
		}
		
		private static float calcDamage(cAttackParam ap, cDefenceParam dp, out cChaseAttackInfo.eEffectType effectType, int el = -1)
		{
			if(ap == null){
				Logger.warning("calcDamage:ap is null");
				// A null parameter is replaced by a fallback built from 0, null and 1.0, and a
				// warning is logged, so the calculation continues.
				ap = new cAttackParam(0,null,1.0f);
			}
			if(dp == null){
				Logger.warning("calcDamage:dp is null");
				dp = new cDefenceParam(0,null,null,1.0f);
			}
			// 吸収属性判定
			bool nodmg = false;
			if (el >= 0 && el < ELEMENT_SIZE) {
				nodmg = (dp.elementAtr[el] == ElementAttribute.Absorption);
			}
			// 物理
			float dmgPhysic = ap.physicPow - dp.physicPow;
			if (dmgPhysic < 0.0f) {
				dmgPhysic = 0.0f;		// 防御力がありすぎてフィールドを歩いてHPが減ってしまってはまずい
			}
			// 属性
			float dmgElement2 = 0.0f;  
			float dmgElement = 0.0f;   
			for (int i=0; i<ELEMENT_SIZE; i++) {
				float ap_exPow = ap.elementPow[i];
				float dp_exPow = dp.elementPow[i];
				ElementAttribute elAtr = dp.elementAtr[i];

				// dmgElement2 sums raw positive differences, without attribute coefficients. It
				// serves only as the baseline for diff, which picks WEAK or RESIST.
				float dmg2 = ap_exPow - dp_exPow;
				// debug (最後の属性チェック用)
				if (dmg2 > 0.0f)
					dmgElement2 += dmg2;

				float attenu = cBattleParam.GetDmgCoefficientElementAttribute(elAtr);
				float dmgEl = ap_exPow * attenu - dp_exPow;
				// A term counts only when its sign matches the coefficient's sign, so a negative
				// coefficient can drive the total below zero. Example: ap 10, dp 2, coefficient
				// 1.5 gives 13 here against 8 in dmgElement2.
				if ((attenu > 0.0f && dmgEl > 0.0f) || (attenu < 0.0f && dmgEl < 0.0f))
					dmgElement += dmgEl;

				// 属性チェック
				if (!nodmg && el < 0 && ap_exPow > 0.0f && elAtr == ElementAttribute.Absorption)
					nodmg = true;
			}

			// diff is taken before the global physical and element coefficients are applied.
			long diff = (long)UnityEngine.Mathf.Floor(dmgElement - dmgElement2);
			dmgPhysic *=  cBattleParam.dmgCoefficientPhysic;
			dmgElement *= cBattleParam.dmgCoefficientElement;

			// 色々計算
			float dmg_f = dmgPhysic + dmgElement;
			long dmg = (long)UnityEngine.Mathf.Floor(dmg_f);
			effectType = getEffectType(dmg, diff, nodmg);
			if(dmg>0)
			{
				// The effect type comes from the floored total. For positive damage, ap.antiVal
				// below 1 is checked last, so RESIST overrides WEAK.
				if(dp.antiVal > 1)effectType = cChaseAttackInfo.eEffectType.WEAK;
				if(ap.antiVal < 1)effectType = cChaseAttackInfo.eEffectType.RESIST;
			}
			// The unfloored value is returned; callers floor after applying their multiplier.
			return dmg_f;
		}

		private static cChaseAttackInfo.eEffectType getEffectType(long dmg, long diff, bool nodmg)
		{
			// 最終的な属性
			if (dmg == 0) {
				if (nodmg)
					return cChaseAttackInfo.eEffectType.NO_EFFECT;
			}
			else if (dmg < 0) {
				return cChaseAttackInfo.eEffectType.ABSORB;
			}
			
			// 属性だけの数値の差
			if (diff > 0) {
				return cChaseAttackInfo.eEffectType.WEAK;
			}
			else if (diff < 0) {
				return cChaseAttackInfo.eEffectType.RESIST;
			}
			
			return cChaseAttackInfo.eEffectType.NORMAL;
		}
		
		private static long yuragi(float damage, float val, cChaseAttackInfo.eEffectType type)
		{
			val *= GetYuragi();
			
			// Example: damage 100, val 1.2 and factor 1.005 give 120.6, returned as 120. Negative
			// products floor downward, so -3.2 becomes -4.
			long a = (long)UnityEngine.Mathf.Floor(damage * val);
			return a;
		}

		public static float GetYuragi()
		{
			// The float overload of Random.Range includes both ends.
			return UnityEngine.Random.Range(0.99f, 1.01f);
		}
	};

}
