/*
 * Describes one reward entry: its kind (ItemType, mapped to eRewardType through Type), its ID and
 * count, and for materia, ingredients and weapons the object it carries. The setX methods fill
 * ItemType, ID, Number and the matching object together. setParam sets only type, ID, rarity and
 * count, and leaves the objects as they were. Naming, validity, equality and icon loading all
 * branch on Type; they use the carried object when one is present and otherwise fall back to the
 * ID.
 */
using Rebirth1.Duel;
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.GM
{
  public class cRewardItem
  {
    public cMateria Materia;
    public cIngredientDB Ingredient;
    public cWeapon Weapon;
    public int ID;
    public int Number;
    public string NameKey;
    public string Name;
    public int Level;
    public int CompositionCount;
    public bool IsAntiEnemy;

    public GameEnum.Item ItemType;
    public GameEnum.ItemUseType ItemUseType;
    public GameEnum.Rarity ItemRarity;
    public GameEnum.IconBackground IconBackground;

    public cRewardItem()
    {
    }

    public cRewardItem( eWeapon id )
    {
      setWeapon( id );
    }

    /// <summary>
    /// A shallow copy: the Materia, Ingredient and Weapon references are shared with the source,
    /// and NameKey and Name are not copied. A null source leaves every field at its default.
    /// </summary>
    public cRewardItem( cRewardItem item )
    {
      if ( item == null ) return;
      ID = item.ID;
      ItemRarity = item.ItemRarity;
      ItemType = item.ItemType;
      ItemUseType = item.ItemUseType;
      IconBackground = item.IconBackground;
      Materia = item.Materia;
      Ingredient = item.Ingredient;
      Number = item.Number;
      Weapon = item.Weapon;
      Level = item.Level;
      CompositionCount = item.CompositionCount;
      IsAntiEnemy = item.IsAntiEnemy;
    }

    /// <summary>
    /// Computed from ItemType on every read, so it changes whenever ItemType changes.
    /// </summary>
    public eRewardType Type
    {
      get
      {
        return GameEnumItem2RewardType( ItemType );
      }
    }

    /// <summary>
    /// Wraps a fresh unequipped materia; Number is fixed at 1.
    /// </summary>
    public void setMateria( Rebirth1.Duel.eMateria id )
    {
      cMateria materia = new cMateria();
      materia.initialize( id, -1 ); //装備していないマテリア
      setMateria( materia );
    }

    public void setMateria( cMateria materia )
    {
      ItemType = GameEnum.Item.Materia;
      ID = (int)materia.getID();
      Number = 1;
      Materia = materia;
    }

    /// <summary>
    /// Unlike materia and weapons, an ingredient reward carries a count: setIngredient(Iron, 50)
    /// makes one entry with Number 50. Ingredient holds a cIngredientDB built from the ID, not a
    /// cIngredient.
    /// </summary>
    public void setIngredient( eIngredient id, int num )
    {
      ItemType = GameEnum.Item.Material;
      ID = (int)id;
      Ingredient = new cIngredientDB( id );
      Number = num;
    }

    public void setWeapon( eWeapon id )
    {
      cWeapon weapon = new cWeapon();
      weapon.initialize( id, -1 ); //!装備していない武器として生成
      setWeapon( weapon );
    }

    public void setWeapon( cWeapon wp )
    {
      ItemType = GameEnum.Item.Weapon;
      ID = (int)wp.getID();
      Number = 1;
      Weapon = wp;
    }

    /// <summary>
    /// Sets only the summary fields. Materia, Ingredient and Weapon keep whatever they held, so
    /// getName can still report an object assigned earlier.
    /// </summary>
    public void setParam( GameEnum.Item type, int id, GameEnum.Rarity rarity, int num )
    {
      ItemType = type;
      ID = id;
      ItemRarity = rarity;
      Number = num;
    }

    /// <summary>
    /// A carried object takes precedence over Type. The Weapon-by-ID branch is reached only when no
    /// cWeapon is attached, for example after setParam. Any other type returns a placeholder
    /// string.
    /// </summary>
    public string getName()
    {
      if ( Materia != null ) return Materia.getName();
      if ( Ingredient != null ) return Ingredient.getName();
      if ( Weapon != null ) return Weapon.getName();
      if ( Type == eRewardType.Gil ) return Localization.Get( "Label_Filter_Item_Gil" );
      if ( Type == eRewardType.Gem ) return Localization.Get( "Label_Filter_Item_Gem" );
      if ( Type == eRewardType.Weapon ) return cWeapon.getName( ID );
      if ( Type == eRewardType.Bike ) return cBike.getName( ID );
      return "?????";
    }

    /// <summary>
    /// Only the six kinds listed are valid; Costume, Icon, Supporter, AchievementPoint and None are
    /// logged as errors. A valid kind still fails when Number is zero or negative.
    /// </summary>
    public bool checkValid()
    {
      switch ( Type )
      {
      case eRewardType.Materia:
      case eRewardType.Ingredient:
      case eRewardType.Bike:
      case eRewardType.Weapon:
      case eRewardType.Gil:
      case eRewardType.Gem:
        break;
      default:
        Logger.error(ToString());
        return false;
      }
      if ( Number <= 0 ) return false;
      return true;
    }

    /// <summary>
    /// For ingredients, materia and weapons the comparison reads the carried objects of both items,
    /// so both must have been filled by a setX call. Other kinds compare ID and Type.
    /// </summary>
    public bool checkSame( cRewardItem item )
    {
      if ( item == null ) return false;
      if ( Type != item.Type ) return false;
      switch ( Type )
      {
      case eRewardType.Ingredient:
        return Ingredient.getID() == item.Ingredient.getID();
      case eRewardType.Materia:
        return Materia.getID() == item.Materia.getID();
      case eRewardType.Weapon:
        return Weapon.getID() == item.Weapon.getID();
      default:
        return ID == item.ID && Type == item.Type;
      }
    }

    /// <summary>
    /// The type check and the null check make these return false for items built by setParam alone.
    /// </summary>
    public bool IS( eIngredient id )
    {
      return Type == eRewardType.Ingredient && Ingredient != null && (int)Ingredient.getID() == (int)id;
    }

    public bool IS( Rebirth1.Duel.eMateria id )
    {
      return Type == eRewardType.Materia && Materia != null && (int)Materia.getID() == (int)id;
    }

    public bool IS( eWeapon id )
    {
      return Type == eRewardType.Weapon && Weapon != null && (int)Weapon.getID() == (int)id;
    }

    //! 出る確率が少ないアイテムとマテリアかどうか
    public bool isRare
    {
      // Every materia counts as rare. Among ingredients, only the needle and the three Mako stones
      // listed count. No other type is rare.
      get
      {
        switch ( Type )
        {
        case eRewardType.Materia:
          return true;
        case eRewardType.Ingredient:
          {
            eIngredient id = Ingredient.getID();
            if ( id == eIngredient.NeedleOfCactuer ) return true;
            if ( id == eIngredient.PowerMakoStone01 ) return true;
            if ( id == eIngredient.MindMakoStone01 ) return true;
            if ( id == eIngredient.SpeedMakoStone01 ) return true;
          }
          break;
        }
        return false;
      }
    }
    /// <summary>
    /// Carried objects whose ID is 0 are skipped. Bike, Gem and Gil register an icon category
    /// together with the ID, and other types load nothing.
    /// </summary>
    public void loadIcon()
    {
      switch ( Type )
      {
      case eRewardType.Ingredient:
        if ( Ingredient != null && Ingredient.getID() != 0 ) cIconManager.RegistLoad( Ingredient.getID() );
        break;
      case eRewardType.Materia:
        if ( Materia != null && Materia.getID() != 0) cIconManager.RegistLoad( Materia.getID() );
        break;
      case eRewardType.Weapon:
        if ( Weapon != null && Weapon.getID() != 0 ) cIconManager.RegistLoad( Weapon.getID() );
        break;
      case eRewardType.Bike:
        cIconManager.RegistLoad( eIcon.BIKE, ID );
        break;
      case eRewardType.Gem:
        cIconManager.RegistLoad( eIcon.GEM, ID );
        break;
      case eRewardType.Gil:
        cIconManager.RegistLoad( eIcon.GIL, ID );
        break;
      }
    }

    /// <summary>
    /// Crystal maps to Gem and Material maps to Ingredient. Anything not listed becomes None, which
    /// checkValid rejects.
    /// </summary>
    public static eRewardType GameEnumItem2RewardType( GameEnum.Item id )
    {
      switch ( id )
      {
        case GameEnum.Item.Materia:     return eRewardType.Materia;
        case GameEnum.Item.Bike:        return eRewardType.Bike;
        case GameEnum.Item.Weapon:      return eRewardType.Weapon;
        case GameEnum.Item.Gil:         return eRewardType.Gil;
        case GameEnum.Item.Crystal:         return eRewardType.Gem;
        case GameEnum.Item.Costume:     return eRewardType.Costume;
        case GameEnum.Item.Icon:        return eRewardType.Icon;
        case GameEnum.Item.Material:    return eRewardType.Ingredient;	// this version's material is the ingredient (setIngredient)
        case GameEnum.Item.Supporter:   return eRewardType.Supporter;
        case GameEnum.Item.AchievementPoint: return eRewardType.AchievementPoint;
        default: break;
      }
      return eRewardType.None;
    }

  }
}
