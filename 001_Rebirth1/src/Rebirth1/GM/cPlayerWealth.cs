/*
 * Holds the player's inventory and loadout in one lazily created singleton: the materia, weapon
 * and ingredient boxes, the current character, weapon and bike, and the supporter with the stat
 * multipliers its skills produce. setup deserializes the item databases first and then rebuilds
 * the starting loadout on Instance. debugAddItems fills the boxes with a fixed set of test items.
 * Supporter state is reset by initSupporter, which the constructor also calls, then set by
 * setSupporter, then folded into the ratio properties by setSupportSkill, which reads the
 * supporter ID chosen earlier. remove drops the singleton only when cDebugSetting.isCCSMenu is
 * true, so the next Instance read rebuilds the defaults.
 */
using Rebirth1.Duel;
using Rebirth1_Debug;
using Rebirth1.Model;
using System.Collections.Generic;
using UnityEngine;

namespace Rebirth1.GM
{
  public class cPlayerWealth
  {
    static cPlayerWealth s_Instance;

    cMateriaBox m_MateriaBox = new cMateriaBox();
    cWeaponBox M_WeaponBox = new cWeaponBox();
    eCharaId m_CurrentCharaID;
    cWeapon m_CurrentWeapon;
    cBike m_CurrentBike;
    cIngredientBox m_IngredientBox = new cIngredientBox();

    /// <summary>
    /// Private, so Instance is the only way to create one. It resets supporter state and equips a
    /// starting weapon and bike without adding either to a box. Assigning CurrentWeapon also raises
    /// that weapon's Equip flag.
    /// </summary>
    private cPlayerWealth()
    {
      initSupporter();

      //! 使用するキャラID取得
      CurrentCharaID = eCharaId.p001001;

      cWeapon weapon = new cWeapon();
      weapon.initialize(eWeapon.w001001, -1);
      CurrentWeapon = weapon;

      cBike bike = new cBike();
      bike.initialize(eBike.b001001, -1);
      CurrentBike = bike;
    }

    /// <summary>
    /// The databases load before any item is built. Reading Instance may construct the singleton,
    /// which has already equipped its own weapon. Assigning CurrentWeapon again clears that older
    /// weapon's Equip flag and sets it on this one. Unlike in the constructor, this weapon is also
    /// added to WeaponBox.
    /// </summary>
    public static void setup()
    {
      Rebirth1.Duel.cMateriaDB.deserialize();
      cWeaponDB.deserialize();
      cWeaponRecipeDB.deserialize();
      cIngredientDB.deserialize();
      cBikeDB.deserialize();
      cMateriaPrefabPathDB.deserialize();

      //! 使用するキャラID取得
      Instance.CurrentCharaID = eCharaId.p001001;

      //! 初期の武器取得
      cWeapon weapon = new cWeapon();
      weapon.initialize( eWeapon.w001001, -1 );

      // 装備武器に設定
      Instance.CurrentWeapon = weapon;

      // 武器ボックスに追加
      Instance.WeaponBox.addWeapon( weapon );

      cBike bike = new cBike();
      bike.initialize( eBike.b001001, -1 );

      // 装備バイクに設定
      Instance.CurrentBike = bike;

      // マテリア確保
      cMateria materiafire = new cMateria();
      cMateria materiablizard = new cMateria();
      cMateria materiathunder = new cMateria();
      materiafire.initialize( eMateria.Fire01, -1 );
      materiablizard.initialize( eMateria.Air01, -1 );
      materiathunder.initialize( eMateria.Thunder01, -1 );

      // マテリアを仮で付ける
      weapon.setMateria( materiafire, 0 );
      weapon.setMateria( materiablizard, 1 );
      weapon.setMateria( materiathunder, 2 );
    }

    /// <summary>
    /// The materia is always added to the box. When equip is true it also gets the Favorite flag
    /// with probability 0.25, because Random.Range(0f, 1f) returns a float between 0 and 1. Nothing
    /// is equipped here.
    /// </summary>
    static void debugAddMateria( cMateria mat, bool equip )
    {
      Instance.MateriaBox.addMateria( mat );

      if ( !equip ) return;

      //25%の確率でお気に入りフラグをたてる
      if ( Random.Range( 0f, 1f ) < 0.25f )
      {
        mat.setFlag(eMateriaFlag.Favorite, true);
      }
    }

    /// <summary>
    /// Creates num separate cIngredient objects, one per unit, rather than one stack. A num of zero
    /// or less adds nothing.
    /// </summary>
    static void debugAddIngredient(eIngredient id, int num)
    {
      for (int i = 0; i < num; i++ )
      {
        cIngredient item = new cIngredient();
        item.initialize(id);
        Instance.IngredientBox.add( item );
      }
    }

    /// <summary>
    /// Adds a new weapon of the given ID to the box without equipping it.
    /// </summary>
    static void debugAddWeapon(eWeapon id)
    {
      cWeapon weapon = new cWeapon();
      weapon.initialize(id, -1 );
      Instance.WeaponBox.addWeapon( weapon );
    }

    /// <summary>
    /// All six materia are passed with equip true, so each has a 25% chance of the Favorite flag.
    /// Two weapons follow, then 50 of each of nine ingredients, which makes 450 cIngredient objects
    /// in all.
    /// </summary>
    public static void debugAddItems()
    {
      debugAddMateria( cItemDeal.createMateria( eMateria.Fire01 ), true );
      debugAddMateria( cItemDeal.createMateria( eMateria.Blizzard01 ), true );
      debugAddMateria( cItemDeal.createMateria( eMateria.Thunder01 ), true );
      debugAddMateria( cItemDeal.createMateria( eMateria.Air01 ), true );
      debugAddMateria( cItemDeal.createMateria( eMateria.Allaize ), true );
      debugAddMateria( cItemDeal.createMateria( eMateria.Fire02 ), true );

      debugAddWeapon( eWeapon.w001007 );
      debugAddWeapon( eWeapon.w001013 );

      debugAddIngredient( eIngredient.Bronze, 50 );
      debugAddIngredient( eIngredient.SpeedMakoStone01, 50 );
      debugAddIngredient( eIngredient.PowerMakoStone01, 50 );
      debugAddIngredient( eIngredient.MindMakoStone01, 50 );
      debugAddIngredient( eIngredient.Iron, 50 );
      debugAddIngredient( eIngredient.Steel, 50 );
      debugAddIngredient( eIngredient.TentacleOfBloodTaste, 50 );
      debugAddIngredient( eIngredient.NeedleOfCactuer, 50 );
      debugAddIngredient( eIngredient.MagicStone, 50 );
    }

    /// <summary>
    /// The instance is created on first read. After remove, the next read builds a fresh instance
    /// with the default loadout and empty boxes.
    /// </summary>
    public static cPlayerWealth Instance
    {
      get
      {
        if ( s_Instance == null ) s_Instance = new cPlayerWealth();
        return s_Instance;
      }
    }

    public static void remove()
    {
      // Outside that debug setting the call does nothing and the existing inventory stays in
      // place.
      if ( !cDebugSetting.isCCSMenu ) return;
      s_Instance = null;
    }

    //! マテリアボックスのゲッター値
    public cMateriaBox MateriaBox
    {
      get { return m_MateriaBox; }
    }

    //! 武器ボックスゲッター値
    public cWeaponBox WeaponBox
    {
      get { return M_WeaponBox; }
    }

    //! 素材アイテムゲッター値
    public cIngredientBox IngredientBox
    {
      get { return m_IngredientBox; }
    }

    public eCharaId CurrentCharaID
    {
      get { return m_CurrentCharaID; }
      set { m_CurrentCharaID = value; }
    }

    /// <summary>
    /// The old weapon loses its Equip flag before the new one gains it, so a swap through this
    /// setter leaves only the new weapon flagged. Null is accepted on either side.
    /// </summary>
    public cWeapon CurrentWeapon
    {
      get { return m_CurrentWeapon; }
      set
      {
        if ( m_CurrentWeapon != null )
        {
          m_CurrentWeapon.setFlag( eMateriaFlag.Equip, false );
        }

        m_CurrentWeapon = value;

        if ( m_CurrentWeapon != null )
        {
          m_CurrentWeapon.setFlag( eMateriaFlag.Equip, true );
        }
      }
    }

    public cBike CurrentBike
    {
      get { return m_CurrentBike; }
      set { m_CurrentBike = value; }
    }

    /// <summary>
    /// These values keep their initSupporter defaults until setSupportSkill adds or subtracts the
    /// skill contributions.
    /// </summary>
    public cSupportSkill[] supportSkill { get; private set; }
    public float supportAttackRatio { get; private set; }
    public float supportDefenseRatio { get; private set; }
    public float supportMagicRatio { get; private set; }
    public float supportDamageRatio { get; private set; }
    public float supportChargeRatio { get; private set; }
    public eDuelPlayerUnion unisonCharacter { get; private set; }
    public float unisonDamageRatio { get; private set; }

    public string supporterName { get { return m_supporterName;} }
    public Supporter supporter { get { return m_supporter; } }

    Supporter m_supporter;
    string m_supporterName;
    eSupporter m_supporterId;

    /// <summary>
    /// Every multiplier starts at 1.0, which means no change, and unisonDamageRatio starts at 0.5.
    /// m_supporterName is not cleared here.
    /// </summary>
    public void initSupporter()
    {
      m_supporter = null;
      m_supporterId = eSupporter.None;
      supportSkill = null;
      supportAttackRatio = 1.0f;
      supportDefenseRatio = 1.0f;
      supportMagicRatio = 1.0f;
      supportDamageRatio = 1.0f;
      supportChargeRatio = 1.0f;
      unisonCharacter = eDuelPlayerUnion.None;
      unisonDamageRatio = 0.5f;
    }

    /// <summary>
    /// A null supporter is ignored and the previous state stays. The ID is parsed by cGM.intParse,
    /// which is given eSupporter.Tifa as its second argument.
    /// </summary>
    public void setSupporter( Supporter sup )
    {
      if ( sup == null ) return;
      m_supporter = sup;
      m_supporterId = cGM.intParse( sup.SupporterId, eSupporter.Tifa );
      m_supporterName = Localization.Get(sup.Name);
    }

    /// <summary>
    /// Adds onto the current ratios instead of resetting them, so initSupporter must run first; a
    /// second call adds every skill again. Attack, defense and magic grow, while damage and charge
    /// shrink. Example: a PowerUp of 1500 gives 0.15, taking supportAttackRatio from 1.0 to 1.15. A
    /// DamageCut of 2000 takes supportDamageRatio from 1.0 to 0.8.
    /// </summary>
    public void setSupportSkill( List<SupporterSkill> skills )
    {
      List<cSupportSkill> list = new List<cSupportSkill>();
      for ( int i = 0 ; i < skills.Count ; i++ )
      {
        cSupportSkill skill = new cSupportSkill( skills[ i ] );
        list.Add( skill );

        supportAttackRatio += skill.getAttackRatio();
        supportDefenseRatio += skill.getDefenseRatio();
        supportMagicRatio += skill.getMagicRatio();
        supportDamageRatio -= skill.getDamageRatio();
        supportChargeRatio -= skill.getChargeRatio();

        // A skill with a demo timing (UnisonLimitBreak or AutoRegene) sets the unison character
        // from the supporter chosen in setSupporter, so setSupporter must be called before this.
        if (cSupportSkill.getDemoTiming(skill.id) != eSupportDemoTiming.None)
        {
          unisonCharacter = getUnisonCharacter();
        }

        // Replaces the 0.5 default with value/10000, so 7000 gives 0.7. If the list holds more
        // than one such skill, the last one wins.
        if (skill.id == eSupportSkill.UnisonLimitBreak)
        {
          unisonDamageRatio = skill.getValue();
        }
      }

      // An empty list gives an empty array, not null.
      supportSkill = list.ToArray();
    }

    /// <summary>
    /// None, and any supporter not listed, falls to the default branch, which returns the same
    /// value as Tifa.
    /// </summary>
    eDuelPlayerUnion getUnisonCharacter()
    {
      switch (m_supporterId)
      {
      default:
      case eSupporter.Tifa:
        return eDuelPlayerUnion.up002001000000000000;
      case eSupporter.Aerith:
        return eDuelPlayerUnion.up003001000000000000;
      case eSupporter.Cid:
        return eDuelPlayerUnion.up004001000000000000;
      case eSupporter.Yuffie:
        return eDuelPlayerUnion.up005001000000000000;
      case eSupporter.Barret:
        return eDuelPlayerUnion.up006001000000000000;
      }
    }
  }
}
