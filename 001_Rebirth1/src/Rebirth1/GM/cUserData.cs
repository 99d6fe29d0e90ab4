/*
 * Holds the player's profile values behind a lazily created singleton. The constructor seeds
 * placeholder values. When cDebugSetting.isCCSMenu is true, every profile getter except userId
 * returns live values from UniqueComponent<gv>.Instance.My; otherwise it returns the local field.
 * Setters always write the local field and clamp some values. In that debug mode, writes therefore
 * do not show through the getters.
 */
using UnityEngine;        // For Mathf
using Rebirth1.Sys;
using Rebirth1_Debug;

namespace Rebirth1.GM
{
  public class cUserData
  {
    static cUserData s_inst = null;

    string m_id;
    string m_userId;
    string m_name;
    int m_crystal;
    long m_exp;
    long m_nextExp;
    int m_level;
    int m_stamina;
    int m_staminaMax;
    long m_gil;
    bool m_isReady = false;

    /// <summary>
    /// The defaults give level 1, stamina 10 of 10, 0 exp toward a next level at 100, 4500 crystals
    /// and 1000 gil.
    /// </summary>
    public cUserData()
    {
      m_userId = "123456789";
      m_name = "テストユーザ１";
      m_crystal = 4500;
      m_exp = 0;
      m_nextExp = 100;
      m_level = 1;
      m_stamina = 10;
      m_staminaMax = 10;

      m_gil = 1000;
    }

    public int crystal
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return (int)UniqueComponent<gv>.Instance.My.Crystal;
        }
        return m_crystal;
      }
      // Stored values are clamped to a minimum of 0.
      set { m_crystal = Mathf.Max( value, 0 ); }
    }

    public long exp
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return UniqueComponent<gv>.Instance.My.Exp;
        }
        return m_exp;
      }
      set { m_exp = value; }
    }

    public long nextExp
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return UniqueComponent<gv>.Instance.My.NextExp;
        }
        return m_nextExp;
      }
      set { m_nextExp = value; }
    }

    public int level
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return UniqueComponent<gv>.Instance.My.Level;
        }
        return m_level;
      }
      // Level is kept within 1 to 999, so 0 becomes 1 and 1200 becomes 999.
      set { m_level = Mathf.Clamp( value, 1, 999 ); }
    }

    public int stamina
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return (int)UniqueComponent<gv>.Instance.My.Gasoline;
        }
        return m_stamina;
      }
      // Clamped against the local m_staminaMax, not the value the getter may return, so staminaMax
      // should be set first. With a maximum of 10, setting 15 stores 10.
      set { m_stamina = Mathf.Clamp( value, 0, m_staminaMax ); }
    }
 
    public int staminaMax
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return (int)UniqueComponent<gv>.Instance.My.MaxGasoline;
        }
        return m_staminaMax;
      }
      // The stamina maximum is kept within 0 to 999. Lowering it does not reduce a stamina value
      // that is already stored.
      set { m_staminaMax = Mathf.Clamp( value, 0, 999 ); }
    }

    public long gil
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return UniqueComponent<gv>.Instance.My.Gil;
        }
        return m_gil;
      }
      set { m_gil = value; }
    }

    public string name
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return UniqueComponent<gv>.Instance.My.Name;
        }
        return m_name;
      }
      set { m_name = value; }
    }

    public string userId
    {
      get { return m_userId; }
      set { m_userId = value; }
    }

    public string userIconAsset
    {
      get
      {
        if ( cDebugSetting.isCCSMenu )
        {
          return UniqueComponent<gv>.Instance.My.UserIcon.AssetName;
        }
        // Outside the debug setting this is always the USERICON asset name for ID 1.
        return cIconManager.getName( eIcon.USERICON, 1, false );
      }
    }

    /// <summary>
    /// Created on first read and never cleared anywhere in this class.
    /// </summary>
    public static cUserData instance
    {
      get
      {
        if ( s_inst == null ) s_inst = new cUserData();
        return s_inst;
      }
    }

  }
}
