/*
 * Groups attacker, defender, support, damage, element, effect type, a temporary damage and a skip
 * flag for one duel calculation.
 */
namespace Rebirth1.Duel
{
    public class cCalcData
    {
        public cBattler Attacker;
        public cBattler Defender;
        public cBattler Support;
        public int Damage;
        public GameEnum.Element Element;
        public cChaseAttackInfo.eEffectType EffectType;

        public int TempDamage;
        public bool IsSkip;

        public cCalcData()
        {

        }
    }
}
