/*
 * Pairs one or two equipped materia into a single action, fixing its charge speed and scaled
 * strength once, in the constructor. When one materia is an attack or cure kind and the other a
 * connect kind, the attack or cure one becomes the main materia and the connect one boosts it;
 * otherwise only the first materia is used. Callers then feed elapsed time to addCharge, poll
 * isFullCharge, and read attack, attackParam and the other getters, which answer from the main
 * materia or from values fixed at construction.
 */
using UnityEngine;

using Rebirth1.Duel;

namespace Rebirth1.GM
{
	public class cMateriaAction
	{
		private eMateriaAction m_action1, m_action2;

		public long effectValue = 1;		// アクションの数値
		private float effectValue3 = 1f;	// アクションの数値

		private bool m_isConnect;

		private cMateria m_materia1, m_materia2;

		/// <summary>
		/// Slot rate of the main materia: rate1 or rate2, whichever argument belongs to the materia
		/// that ended up in m_materia1.
		/// </summary>
		private float m_rate;

		private float m_wepSkillVal, m_connectVal, m_supportVal;

		private float m_charge;
		private const float chargePerSec = 1f / 6f;

		private int m_index;

		public cMateriaAction(cMateria m1, cMateria m2, float rate1, float rate2, int idx)
		{
			eMateriaActionKind kind1 = getMateriaActionKind(m1);
			eMateriaActionKind kind2 = getMateriaActionKind(m2);
			
			// Slot order does not matter: whichever materia is ATTACK_CURE becomes m_materia1 with
			// its own rate, so the connect materia always sits in m_materia2.
			if (kind1 == eMateriaActionKind.ATTACK_CURE && kind2 == eMateriaActionKind.CONNECT)
			{
				m_action1		= getMateriaAction(m1);
				m_action2		= getMateriaAction(m2);
				m_materia1		= m1;
				m_materia2		= m2;
				m_rate			= rate1;
				m_isConnect		= true;
			}
			else
			if (kind2 == eMateriaActionKind.ATTACK_CURE && kind1 == eMateriaActionKind.CONNECT)
			{
				m_action1		= getMateriaAction(m2);
				m_action2		= getMateriaAction(m1);
				m_materia1		= m2;
				m_materia2		= m1;
				m_rate			= rate2;
				m_isConnect		= true;
			}
			else
			{
				// No attack and connect pair, so only m1 counts and m2 is dropped, even if m2 is
				// itself an attack or cure materia.
				m_action1		= getMateriaAction(m1);
				m_action2		= eMateriaAction.NONE;
				m_materia1		= m1;
				m_materia2		= null;
				m_rate			= rate1;
				m_isConnect		= false;
			}
			

			// An action starts fully charged if it has something to fire, and at zero otherwise.
			m_charge		= isAvail() ? 1 : 0;

			m_index			= idx;

			if (m_materia1 != null)
			{
				// チャージ時間は発動したマテリアの厚さで計算
				float rectime = m_materia1.getRecoveryTime();
				if(m_materia2 != null)
				{
					rectime += m_materia2.getRecoveryTime();
				}
				rectime *= cBattleParam.getBikeMateriaRecoveryTimeRatio();
				rectime *= cBattleParam.getSupportChargeRatio();

				// Example: recovery times 3 and 2 with both ratios at 1 give rectime 5, so charge
				// rises by 0.2 per second and fills from 0 in 5 seconds.
				m_chargePerSec = 1.0f / rectime;
			}

			m_wepSkillVal		= 1f;
			// Tests the kind of m_materia1, so the main gem gets the weapon skill bonus whichever
			// slot it came from.
			if (getMateriaActionKind(m_materia1) == eMateriaActionKind.ATTACK_CURE)
			{
				eWeaponSkill wepSkill = getWeaponSkill(m_action1, m_materia1);
				if (wepSkill != eWeaponSkill.None)
				{
					m_wepSkillVal = cBattleParam.getWeaponSkillValue(wepSkill);
				}
			}

			m_supportVal		= cBattleParam.getSupportMagicRatio();

			m_connectVal		= 1;
			if (m_isConnect)
			{
				// The connect materia's attack is read as a percentage: an attack of 150 gives a
				// multiplier of 1.5, clamped to 0..100.
				float ff = (float) m_materia2.getAttack() / 100f;
				m_connectVal = Mathf.Clamp(ff, 0f, 100f);
			}
			if (m_materia1 != null)
			{
				// Multiplier is weapon skill × slot rate × connect × support; e.g. 1.5 × 0.5 × 2 ×
				// 1 = 1.5, so a main attack of 201 gives effectValue 301 after the long cast
				// truncates 301.5.
				float rate = m_wepSkillVal;
				rate *= m_rate;
				rate *= m_connectVal;
				rate *= m_supportVal;

				// attackParam is assigned only here, so it stays null when there is no main
				// materia.
				attackParam = new cAttackParam(m_materia1.physicAtk, m_materia1.elementAtk, 1.0f);
				attackParam.mul(rate);

				effectValue = (long) (m_materia1.getAttack() * rate);

				// Value3 returns this scaled figure, while Probability, Duration and Value2 pass
				// the main materia's values through unscaled.
				effectValue3 = m_materia1.Value3  * rate ;
				
			}
		}
		
		public cAttackParam attackParam { get; private set; }

		private eMateriaActionKind getMateriaActionKind(cMateria m)
		{
			if (m == null)
			{
				return eMateriaActionKind.NONE;
			}
			else
			{
				return m.getMateriaActionKind();
			}
		}

		private eMateriaAction getMateriaAction(cMateria m)
		{
			if (m == null)
			{
				return eMateriaAction.NONE;
			}
			else
			{
				return m.getMateriaAction();
			}
		}

		public int index
		{
			get
			{
				return m_index;
			}
		}

		public float charge
		{
			get
			{
				return m_charge;
			}
			set
			{ m_charge = value; }
		}

		public bool isFullCharge()
		{
			// An action with nothing to fire never reports full charge, even if charge was set to
			// 1 through the setter.
			if (!isAvail())
			{
				return false;
			}

			return m_charge >= 1f;
		}

		/// <summary>
		/// The one-sixth-per-second default (six seconds to fill) is kept only when the constructor
		/// found no main materia; otherwise the constructor overwrites it from the recovery times.
		/// </summary>
		private float m_chargePerSec = chargePerSec;

		public void addCharge(float sec)
		{
			// Growth stops at 1, and the clamp keeps one large time step from pushing charge past
			// 1.
			if (m_charge < 1f && isAvail())
			{
				m_charge = Mathf.Clamp01(m_charge + (sec * m_chargePerSec));
			}
		}

		public bool isAvail()
		{
			
			return m_action1 != eMateriaAction.NONE;
		}

		public bool isConnect
		{
			get
			{
				return m_isConnect;
			}
		}

		public eMateriaAction action1
		{
			get
			{
				return m_action1;
			}
		}

		public eMateriaAction action2
		{
			get
			{
				return m_action2;
			}
		}

		public GameEnum.Element element
		{
			get
			{
				if (m_materia1 != null)
				{
					return m_materia1.element;
				}
				else
				{
					return 0;
				}
			}
		}

		public long attack
		{
			get
			{
				return this.effectValue;
			}
		}

		public bool isBurst()
		{
			if (m_materia1 != null)
			{
				return m_materia1.isBurst();
			}
			return false;
		}

		public eMateria action1ID
		{
			get
			{
				return m_materia1.getID();
			}
		}

		private eWeaponSkill getWeaponSkill(eMateriaAction action, cMateria materia)
		{
			// Damage spells map through the materia's element to an attack skill, the three cure
			// spells map to MateriaHealUp, and any other action gets None, which leaves the
			// multiplier at 1.
			switch (action)
			{
				case eMateriaAction.AERO:
				case eMateriaAction.AERORA:
				case eMateriaAction.AEROGA:
				case eMateriaAction.GRAVITY:
				case eMateriaAction.THUNDER:
				case eMateriaAction.THUNDARA:
				case eMateriaAction.THUNDAGA:
				case eMateriaAction.FIRE:
				case eMateriaAction.FIRA:
				case eMateriaAction.FIRAGA:
				case eMateriaAction.BLIZZARD:
				case eMateriaAction.BLIZZARA:
				case eMateriaAction.BLIZZAGA:
				case eMateriaAction.DRAIN:
				case eMateriaAction.POISON:
				case eMateriaAction.COMET:
				case eMateriaAction.COMETEOR:
				case eMateriaAction.QUAKE:
                case eMateriaAction.BIO:
					GameEnum.Element value = materia.getElement();
					
					return cWeapon.getMateriaAttackSkill(value);

				case eMateriaAction.CURE:
				case eMateriaAction.CURA:
				case eMateriaAction.CURAGA:
					return eWeaponSkill.MateriaHealUp;

				default:
					return eWeaponSkill.None;
			}
		}

		public float GetLimitPoint(cChaseAttackInfo.eEffectType type)
		{
			if (m_materia1 == null)
			{
				return 0f;
			}

			// Index 0 is the normal case, 1 resistant and 2 weak, so the array needs at least
			// three entries.
			float[] limitPoints = m_materia1.limitPointOfDamage;
			switch (type)
			{
				case cChaseAttackInfo.eEffectType.WEAK:
					return limitPoints[2];
				case cChaseAttackInfo.eEffectType.RESIST:
					return limitPoints[1];
				default:
					return limitPoints[0];
			}
		}

		/// <summary>
		/// 魔法属性攻撃の発生率
		/// </summary>
		public float Probability
		{
			get
			{
				if (m_materia1 == null)
				{
					return 0f;
				}
				else
				{
					return m_materia1.Probability;
				}
			}
		}

		/// <summary>
		/// バステ回復の必要クリック数
		/// </summary>
		public float Duration
		{
			get
			{
				if (m_materia1 == null)
				{
					return 0f;
				}
				else
				{
					return m_materia1.Duration;
				}
			}
		}

		/// <summary>
		/// 回復魔法の自動回復発動率
		/// </summary>
		public float Value2
		{
			get
			{
				if (m_materia1 == null)
				{
					return 0f;
				}
				else
				{
					return m_materia1.Value2;
				}
			}
		}

		/// <summary>
		/// 回復魔法の自動回復数値
		/// </summary>
		public float Value3
		{
			get
			{
				if (m_materia1 == null)
				{
					return 0f;
				}
				else
				{
					return effectValue3;
				}
			}
		}
	}
}
