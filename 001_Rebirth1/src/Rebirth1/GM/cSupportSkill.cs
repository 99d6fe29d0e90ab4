/*
 * Wraps a SupporterSkill, localizes its name and exposes its effect value as a ratio: the raw
 * value is multiplied by 0.0001, so 1500 means 0.15. Each stat getter returns that ratio only for
 * its own skill type and 0.0 otherwise. This lets cPlayerWealth.setSupportSkill call every getter
 * on every skill. getInstruction picks a localization key by type, and getDemoTiming names the
 * skills that trigger a demo.
 */
using Rebirth1.Model;

namespace Rebirth1.GM
{
  public class cSupportSkill
  {
    SupporterSkill m_supporterSkill;

    public eSupportSkill id { get; private set; }
    public long value { get; private set; }
    public string name { get; private set; }
    public string assetName { get; private set; }
    public long[] m_values;
    public long[] values { get { return m_values; } }
    public cSupportSkill( SupporterSkill sk )
    {
      m_supporterSkill = sk;
      id = (eSupportSkill)sk.SkillType;
      value = sk.EffectValue;
      name = Localization.Get(sk.Name);
      assetName = sk.AssetName;
      // The four raw effect values are copied in order. values returns this same array, so a
      // change made through either one is seen by both.
      m_values = new long[ 4 ];
      m_values[ 0 ] = sk.EffectValue;  //defaultValue
      m_values[ 1 ] = sk.EffectValue2; //minValue
      m_values[ 2 ] = sk.EffectValue3; //maxValue
      m_values[ 3 ] = sk.EffectValue4; //type
    }

    /// <summary>
    /// Converts the value with no type check; it is used for UnisonLimitBreak, where 7000 gives
    /// 0.7.
    /// </summary>
    public float getValue()
    {
      return value * 0.0001f;
    }

    //! 攻撃力
    public float getAttackRatio()
    {
      if ( id == eSupportSkill.PowerUp )
      {
        return value * 0.0001f;
      }
      return 0.0f;
    }

    //! 防御力
    public float getDefenseRatio()
    {
      if ( id == eSupportSkill.GuardUp )
      {
        return value * 0.0001f;
      }
      return 0.0f;
    }

    //! 魔力
    public float getMagicRatio()
    {
      if ( id == eSupportSkill.MagicUp )
      {
        return value * 0.0001f;
      }
      return 0.0f;
    }

    //! ダメージ量
    public float getDamageRatio()
    {
      if ( id == eSupportSkill.DamageCut )
      {
        return value * 0.0001f;
      }
      return 0.0f;
    }

    //! ゲージ速度
    public float getChargeRatio()
    {
      if ( id == eSupportSkill.ChargeBoost )
      {
        return value * 0.0001f;
      }
      return 0.0f;
    }

    /// <summary>
    /// value/100L is integer division, so 1550 is shown as 15. Skill types not listed return an
    /// error text with the numeric ID instead of a localized string.
    /// </summary>
    public string getInstruction()
    {
      string str = null;
      switch ( id )
      {
      case eSupportSkill.UnisonLimitBreak: str = "Text_On_Mission_SupportSkill_UnisonLimitBreak"; break;
      case eSupportSkill.PowerUp:          str = "Text_On_Mission_SupportSkill_AttackUp"; break;
      case eSupportSkill.GuardUp:          str = "Text_On_Mission_SupportSkill_DefenceUp"; break;
      case eSupportSkill.MagicUp:          str = "Text_On_Mission_SupportSkill_MateriaPowerUp";break;
      case eSupportSkill.GilUp:            str = "Text_On_Mission_SupportSkill_GilUp";break;
      case eSupportSkill.PlayerExpUp:      str = "Text_On_Mission_SupportSkill_ExpUp"; break;
      case eSupportSkill.DamageCut:        str = "Text_On_Mission_SupportSkill_DamageCut"; break;
      case eSupportSkill.MateriaExpUp:     str = "Text_On_Mission_SupportSkill_MateriaExpUp"; break;
      case eSupportSkill.AutoRegene:       str = "Text_On_Mission_SupportSkill_AutoRegene"; break;
      case eSupportSkill.ChargeBoost:      str = "Text_On_Mission_SupportSkill_ChargeBoost"; break;
      default: return "error:" + (int)id;
      }
      string fm = Localization.Get( str ); //value/10000.0f*100.0f
      return string.Format( fm, value/100L );
    }

    /// <summary>
    /// Only UnisonLimitBreak and AutoRegene have a timing; cPlayerWealth treats any result other
    /// than None as needing a unison character.
    /// </summary>
    public static eSupportDemoTiming getDemoTiming( eSupportSkill skill )
    {
      switch ( skill )
      {
      case eSupportSkill.UnisonLimitBreak: return eSupportDemoTiming.AfterPlayerAttack;
      case eSupportSkill.AutoRegene: return eSupportDemoTiming.AfterPlayerMissionStart;
      default: return eSupportDemoTiming.None;
      }
    }
  }
}
