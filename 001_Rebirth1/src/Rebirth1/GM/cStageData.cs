/*
 * Loads per-stage parameters and uses them to override the stats of a mission's boss, escort and
 * enemies. The constructor reads the stage through cMakeMap, then each GetXParam calls the static
 * getters. Those getters look values up in cMakeMap.m_StageParam by eStageParamKind and report
 * whether a value was found, and only found values overwrite the unit. Enemy kinds are found by
 * formatting the enemy ID into an enum name. Array parameters hold 11 numbers; the entry at
 * ELEMENT_SIZE (10) is passed to setDefence and setAttack separately from the whole array.
 */
using UnityEngine;


namespace Rebirth1.GM
{
  public class cStageData
  {
    const int ELEMENT_SIZE = 10;
    private cMissionData m_missionData;
    private int m_stageNo;

    /// <summary>
    /// When cRouletteRestart.isRestart is set, the constructor stops after fetching the units. No
    /// stage is read and MiddleBackGroundOn keeps its default of false.
    /// </summary>
    public cStageData( cMissionData mission, int no )
    {
      m_missionData = mission;
      m_stageNo = no;
      Rebirth1_Debug.cDebug.Assert( mission != null , "no mission data" );

      cBoss boss = mission.getMissionBoss();
      cEscort escort = mission.getMissionEscort();
      cEnemy[] list = mission.getMissionEnemyList();

      //! 作業用
      if ( cRouletteRestart.isRestart ) return;

      //! ステージ単位のパラメータ読み込み
      int stageNo = no - 1;
      if ( stageNo < 0 ) stageNo = 0;
      cMakeMap.readStage( stageNo );

      // readStageParam gets a temporary GameObject, which is destroyed at the end of the
      // constructor.
      GameObject mission_ = new GameObject();
      cMakeMap.readStageParam( mission_ );

      //! 条件を満たせばオーバーライド
      if ( boss != null ) GetBossParam( boss );
      if ( escort != null ) GetEscortParam( escort );
      if ( list != null ) foreach ( var item in list ) GetEnemyParam( item );
      float flag;
      // The middle background is on only when MID_BG_OFF reads exactly 0.0.
      getStageParam( cChaseStageParam.eStageParamKind.MID_BG_OFF, out flag );
      MiddleBackGroundOn = flag == 0.0f;

      SetTimeLimit();
      GameObject.Destroy( mission_ );
    }

    /// <summary>
    /// cMakeMap.TimeLimit is overwritten only when the stage defines a time limit; otherwise the
    /// earlier value stays.
    /// </summary>
    void SetTimeLimit()
    {
      float timeLimit;
      if ( getStageParam( cChaseStageParam.eStageParamKind.STAGE_TIME_LIMIT, out timeLimit ) )
      {
        cMakeMap.TimeLimit = timeLimit;
      }
    }

    /// <summary>
    /// BOSS_HP goes through the double getter and is truncated to long. Each kind in
    /// cBoss.BOSS_ATTACK_ENUM is looked up in turn, and a found kind becomes attack slot i.
    /// </summary>
    void GetBossParam( cBoss p )
    {
      double hp;
      if ( getStageParamDouble( cChaseStageParam.eStageParamKind.BOSS_HP, out hp ) ) p.hp = (long)hp;
      long[] param = null;
      if ( getStageParamValues( cChaseStageParam.eStageParamKind.BOSS_DEFENSE, ref param ) ) p.setDefence( param[ ELEMENT_SIZE ], param );
      var bossAttack = cBoss.BOSS_ATTACK_ENUM;
      for ( int i = 0 ; i < bossAttack.Length ; i++ )
      {
        if ( getStageParamValues( bossAttack[i], ref param ) ) p.setAttack( i, param[ ELEMENT_SIZE ], param );
      }
      //! HP分割はオーバーライドしません
      float time;
      if ( getStageParam( cChaseStageParam.eStageParamKind.BOSS_LB_TIME, out time ) )
      {
        p.limitBreakTime = time;
      }
      p.hpDiv = null;
    }

    /// <summary>
    /// Reuses the boss HP and defense kinds for the escort, but reads HP through the float getter.
    /// The escort gets no attack override.
    /// </summary>
    void GetEscortParam( cEscort p )
    {
      float hp;
      if ( getStageParam( cChaseStageParam.eStageParamKind.BOSS_HP, out hp ) ) p.hp = (long)hp;
      long[] param = null;
      if ( getStageParamValues( cChaseStageParam.eStageParamKind.BOSS_DEFENSE, ref param ) ) p.setDefence( param[ ELEMENT_SIZE ], param );
    }

    /// <summary>
    /// Tries up to five attack slots named from the ID padded to three digits, so id 7, slot 1
    /// gives ENEMY_007_ATTACK1. The loop stops at the first slot whose name, or its _0 companion,
    /// is missing from the enum, and later slots are not checked. ENERGY is truncated to int and
    /// becomes the limit point.
    /// </summary>
    void GetEnemyParam( cEnemy p )
    {
      float hp;
      if ( getStageParamEnemyHp( p.id, out hp ) ) p.hp = (long)hp;
      long[] param = null;
      if ( getStageParamEnemyDef( p.id, ref param ) ) p.setDefence( param[ ELEMENT_SIZE ], param );
      for ( int i = 0 ; i < 5 ; ++i )
      {
        string str = string.Format( "ENEMY_{0:000}_ATTACK{1}", (int)p.id, i + 1 );
        cChaseStageParam.eStageParamKind kind = cGM.enumParse( str, cChaseStageParam.eStageParamKind.NONE );
        cChaseStageParam.eStageParamKind kind2 = cGM.enumParse( str + "_0", cChaseStageParam.eStageParamKind.NONE );
        if ( kind == cChaseStageParam.eStageParamKind.NONE || kind2 == cChaseStageParam.eStageParamKind.NONE )
        {
          Logger.warning( "not exist eStageParamKind." + str );
          break;
        }
        if ( getStageParamValues( kind, ref param ) ) p.setAttack( i, param[ ELEMENT_SIZE ], param );
      }
      float ep;
      if ( getStageParamEnemyEnergy( p.id, out ep ) ) p.setLimitPoint( (int)ep );
    }

    /// <summary>
    /// An ID with no matching enum name is looked up as NONE.
    /// </summary>
    public static bool getStageParamEnemyDef( eChaseEnemy id, ref long[] val )
    {
      string str = string.Format( "ENEMY_{0:000}_DEFENSE", (int)id );
      cChaseStageParam.eStageParamKind kind = cGM.enumParse( str, cChaseStageParam.eStageParamKind.NONE );
      return getStageParamValues( kind, ref val );
    }

    public static bool getStageParamEnemyHp( eChaseEnemy id, out float val )
    {
      string str = string.Format( "ENEMY_{0:000}_HP", (int)id );
      cChaseStageParam.eStageParamKind kind = cGM.enumParse( str, cChaseStageParam.eStageParamKind.NONE );
      return getStageParam( kind, out val );
    }

    public static bool getStageParamEnemyEnergy( eChaseEnemy id, out float val )
    {
      string str = string.Format( "ENEMY_{0:000}_ENERGY", (int)id );
      cChaseStageParam.eStageParamKind kind = cGM.enumParse( str, cChaseStageParam.eStageParamKind.NONE );
      return getStageParam( kind, out val );
    }

    /// <summary>
    /// The first 11 floats are converted to long by truncation, so 12.9 becomes 12. The source
    /// array must hold at least 11 entries. val is left untouched when the kind is not found.
    /// </summary>
    public static bool getStageParamValues( cChaseStageParam.eStageParamKind kind, ref long[] val )
    {
      if ( cMakeMap.m_StageParam == null ) return false;
      float[] f = null;
      bool ret = cMakeMap.m_StageParam.GetValues( kind, ref f );
      if ( ret )
      {
        val = new long[ 11 ];
        for ( int i = 0 ; i < 11 ; i++ ) val[ i ] = (long)f[ i ];
      }
      return ret;
    }

    /// <summary>
    /// val is 0 when no parameter table is loaded. Otherwise GetValue decides both the result and
    /// the value.
    /// </summary>
    public static bool getStageParam( cChaseStageParam.eStageParamKind kind, out float val )
    {
      val = 0.0f;
      if ( cMakeMap.m_StageParam == null ) return false;
      bool ret = cMakeMap.m_StageParam.GetValue( kind, out val );
      return ret;
    }

    public static bool getStageParamDouble( cChaseStageParam.eStageParamKind kind, out double val )
    {
      val = 0.0d;
      if ( cMakeMap.m_StageParam == null ) return false;
      bool ret = cMakeMap.m_StageParam.GetValueDouble( kind, out val );
      return ret;
    }

    /// <summary>
    /// Set only on the constructor's full path.
    /// </summary>
    public bool MiddleBackGroundOn { get; private set; }
  }
}
