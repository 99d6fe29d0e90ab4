/*
 * Holds boss attack-pattern settings as plain serializable data. Each cChaseBossEntry pairs an
 * HP-remaining threshold and an escape flag with a far branch and a near branch. Each branch has a
 * distance, a duration and a table of cChaseBossOne next-state candidates with rates. Both classes
 * copy deeply through their constructors, so an entry built from another entry, or from the static
 * _data table, owns its own arrays and candidate objects. The static _data array holds three
 * preset entries, and every reader shares the same objects until it copies them.
 */
using System;

/**
 * ボスの状態遷移の設定情報
 */
[System.Serializable]
public class cChaseBossOne {

    /** 次の状態 */
    public cChaseStageParam.eStageParamKind kind;
    /** 抽出確率 */
    public int rate;
    /** コンストラクタ */
    public cChaseBossOne(cChaseStageParam.eStageParamKind _kind, int _rate)
    {
        kind = _kind;
        rate = _rate;
    }
    /** コピーコンストラクタ */
    public cChaseBossOne(cChaseBossOne val)
    {
        // Reads both fields straight from val, so a null val throws NullReferenceException; the
        // table copies in cChaseBossEntry hit this for any null element.
        kind = val.kind;
        rate = val.rate;
    }
}

/**
 * ボスの攻撃パターン設定
 */
[System.Serializable]
public class cChaseBossEntry
{

    /** 発動するHP残量しきい値(0〜1.0)0.1なら10%以下になったら発動する */
    public float hpRate;

    /** 発動時に逃げに入るかどうか */
    public bool escape;

    //遠い場合
    /** 遠いと判定する距離 */
    public float farInterval;
    /** 遠いと判定されてからこの攻撃パターンを継続する時間 */
    public float farDuration;
    /** 遠いと判定されていて、前回の思考から farIntervalの時間が経過したとき */
    /** farTableの中から擾乱変数を使用して次の状態を決定する */
    public cChaseBossOne[] farTable;

    //近い場合
    /** 近いと判定する距離 */
    public float nearInterval;
    /** 近いと判定されてからこの攻撃パターンを継続する時間 */
    public float nearDuration;
    /** 近いと判定されていて、前回の思考から nearIntervalの時間が経過したとき */
    /** nearTableの中から擾乱変数を使用して次の状態を決定する */
    public cChaseBossOne[] nearTable;

    /// <summary>
    /// Builds an entry and deep-copies both tables, re-creating each candidate with the
    /// cChaseBossOne copy constructor, so later edits to the caller's arrays or candidates do not
    /// reach this entry. A null or zero-length table is stored as null, never as an empty array, so
    /// readers must test for null before using Length. For example, passing new cChaseBossOne[0] as
    /// _nearTable leaves nearTable == null.
    /// </summary>
    public cChaseBossEntry(float _hpRate, bool _escape,
        float _farInterval, float _farDuration, cChaseBossOne[] _farTable,
        float _nearInterval, float _nearDuration, cChaseBossOne[] _nearTable)
    {
        // hpRate is stored without a range check, so values outside 0 to 1.0 are kept as given.
        hpRate = _hpRate;
        escape = _escape;
        farInterval = _farInterval;
        farDuration = _farDuration;
        if (_farTable != null && _farTable.Length > 0)
        {
            farTable = new cChaseBossOne[_farTable.Length];
            for (int i = 0; i < _farTable.Length; i++)
            {
                farTable[i] = new cChaseBossOne(_farTable[i]);
            }
        }
        else
        {
            farTable = null;
        }
        nearInterval = _nearInterval;
        nearDuration = _nearDuration;
        if (_nearTable != null && _nearTable.Length > 0)
        {
            nearTable = new cChaseBossOne[_nearTable.Length];
            for (int i = 0; i < _nearTable.Length; i++)
            {
                nearTable[i] = new cChaseBossOne(_nearTable[i]);
            }
        }
        else
        {
            nearTable = null;
        }
    }

    /** コピーコンストラクタ */
    public cChaseBossEntry(cChaseBossEntry val)
    {
        // Uses the same deep copy and null-for-empty rule as the value constructor, reading from
        // val, which must not be null; the thresholds, intervals and durations are copied
        // unchanged.
        hpRate = val.hpRate;
        escape = val.escape;
        farInterval = val.farInterval;
        farDuration = val.farDuration;
        if (val.farTable != null && val.farTable.Length > 0)
        {
            farTable = new cChaseBossOne[val.farTable.Length];
            for (int i = 0; i < val.farTable.Length; i++)
            {
                farTable[i] = new cChaseBossOne(val.farTable[i]);
            }
        }
        else
        {
            farTable = null;
        }
        nearInterval = val.nearInterval;
        nearDuration = val.nearDuration;
        if (val.nearTable != null && val.nearTable.Length > 0)
        {
            nearTable = new cChaseBossOne[val.nearTable.Length];
            for (int i = 0; i < val.nearTable.Length; i++)
            {
                nearTable[i] = new cChaseBossOne(val.nearTable[i]);
            }
        }
        else
        {
            nearTable = null;
        }
    }

    /// <summary>
    /// Holds three preset entries with hpRate 0.75, 0.40 and 0, each giving far then near settings
    /// in constructor order: interval, duration, table. Entry 0 has one candidate per table, and
    /// entries 1 and 2 have 14 far and 6 near candidates, where the same kind can appear several
    /// times with different rates. The array and its entries are static and mutable, so a change to
    /// an element here is seen by every other reader; the copy constructor gives an independent
    /// entry.
    /// </summary>
    public static cChaseBossEntry[] _data = new cChaseBossEntry[]{
		//ボスエンティティ[0]
		new cChaseBossEntry
		(
		 0.75f, false,
		 3f, 20f, new cChaseBossOne[]{new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 100)},
		 3f, 30f, new cChaseBossOne[]{new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 100)}
		),
		//ボスエンティティ[1]
		new cChaseBossEntry
		(
		 0.40f, false,
         5f, 20f, new cChaseBossOne[]{
			 //B
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_B, 100), //1
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 10), //2
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_C, 10), //3
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, 30), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA, 20),  //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_B, 30), //4
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 10), //5
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_C, 10), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, 30), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_B, 30), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 10), //6
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_C, 10), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, 30), //7 
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA, 20) //無
			},

		 5f, 25f, new cChaseBossOne[]{
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA, 100), //1
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB, 50), //2
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, 10), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA, 50), //3
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB, 50), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, 10)  //4
			}
		),
		//ボスエンティティ[2]
		new cChaseBossEntry
		 (
		 0, false,
		 4f, 20f, new cChaseBossOne[]{
			 //C
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_C, 100), //1
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, 30), //2
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_B, 30), //3
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 10), //4
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA, 20), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_C, 30), //5
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, 30), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_B, 30), //6
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 10), //7
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_C, 30), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, 30), //無 
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_B, 30), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 10), //8
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA, 20) //無
			},

		 4f, 20f, new cChaseBossOne[]{
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA, 100), //1
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB, 50), //2
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 10), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA, 50), //3
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB, 50), //無
			 new cChaseBossOne(cChaseStageParam.eStageParamKind.BOSS_ATTACK_D, 10), //4
			}
	 	)
	};
}
