/*
 * Turns the chase stage item list into timed enemy spawns. Setup reads the item list once into a
 * table of map-range groups (cChaseEnemyGroup2), each holding delayed waves (cChaseEnemyGroup1) of
 * cChaseEnemyOne entries, and preloads every enemy id found. Update follows the player's map
 * index; when the player enters a different range, it stops the running coroutine and starts
 * EntryGroup2. EntryGroup2 loops through the range's waves: it waits each wave's delay, spawns its
 * entries directly or through DelayEntryOne, then waits until that wave's enemies are gone or too
 * old. Every coroutine rechecks the shared m_Group2 to stop itself, and Update does nothing until
 * Setup has set m_MakeMap.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;

/// <summary>
/// A wave of enemies spawned together; delay is in hundredths of a second before the wave starts.
/// </summary>
public class cChaseEnemyGroup1
{
    public ArrayList m_Data;
    public int delay;

    public cChaseEnemyGroup1()
    {
        m_Data = new ArrayList();
    }
}

/// <summary>
/// Waves that are active while the player's map index lies within mapMin to mapMax, inclusive.
/// </summary>
public class cChaseEnemyGroup2
{
    public ArrayList m_Data;
    public int mapMin;
    public int mapMax;

    public cChaseEnemyGroup2()
    {
        m_Data = new ArrayList();
    }
}


public class mbChaseEnemyEntry : MonoBehaviour
{
    /// <summary>
    /// In CONVOY missions, delayed entries wait while this many enemies or more are alive.
    /// </summary>
    const int CONVOY_ENTRY_LIMIT = 5;
    /// <summary>
    /// Number of m_Var slots: four SET_VAR items of four values each.
    /// </summary>
    const int VAR_NUM = 16;
    cMakeMap m_MakeMap = null;
    ArrayList m_Table;
    public int m_MapIdx;
    public int m_Group1 = -1;
    public int m_Group2 = -1;
    public int m_Group2Count = 0;
    /// <summary>
    /// Values from SET_VAR items, copied into every enemy entry listed after them.
    /// </summary>
    private int[] m_Var;
    cChaseEnemyGroup1 m_Eg1 = null;
    cChaseEnemyGroup2 m_Eg2 = null;
    Coroutine m_EntryCo = null;
    /// <summary>
    /// Per-id count of enemies found in the item list for ids 1 to 40, used to preload only the ids
    /// in use.
    /// </summary>
    private int[] m_Exists;

    private List<Rebirth1.Network.StartMissionResponse.RarePop> m_RarePop = null;
    public List<Rebirth1.Network.StartMissionResponse.RarePop> RarePop { get { return m_RarePop; } }
    private List<Rebirth1.Network.StartMissionResponse.RareDrop> m_RareDrop = null;
    public List<Rebirth1.Network.StartMissionResponse.RareDrop> RareDrop { get { return m_RareDrop; } }
    private List<int> m_RareDropIndex;

    private int FindRarePopEntry(long index)
    {
        // Linear scan; returns the first entry whose EntryIndex matches, or -1.
        for (int cc = 0; cc < m_RarePop.Count; cc++)
        {
            if (m_RarePop[cc].EntryIndex == index)
            {
                return cc;
            }
        }
        return -1;
    }

    private int FindRareDropEntry(long index, long lap)
    {
        // Same scan, but the entry must also match the lap count.
        for (int cc = 0; cc < m_RareDrop.Count; cc++)
        {
            if (m_RareDrop[cc].EntryIndex == index && m_RareDrop[cc].LapCount == lap)
            {
                return cc;
            }
        }
        return -1;
    }

    void Start()
    {
    }

    void RareTestSetup()
    {
    }

    void RareDropSetup()
    {
        m_RareDropIndex = new List<int>();
    }

    public void Setup()
    {
        // SetupInit must run first, because it creates m_Table, m_Var and m_Exists, which the loop
        // uses.
        SetupInit();
        // cntId gives each ENEMY_ item a running index across the whole list; it is the key for
        // rare pop and rare drop lookups.
        int cntId = 0;
        int cntRareDrop = 0;
        cChaseItem.eEntryKind eKind = cChaseItem.eEntryKind.NORMAL;
        int len = cChaseItem.GetDataLength(eKind, 1);
        int i;
        // nEnemy counts the Group1 blocks opened in the current Group2, and nGroup2 counts Group2
        // blocks; together they form the group index stored with each enemy.
        int nEnemy = 0;
        int nGroup2 = 0;
        cChaseEnemyGroup1 eg1 = null;
        cChaseEnemyGroup2 eg2 = null;
        for (i = 0; i < len; i++)
        {
            cChaseItem item = cChaseItem.GetData(eKind, 1, i);
            cChaseItem.eItemKind k = item.m_ItemKind;
            int hundle = item.m_X / 100;
            int lane = item.m_X - (hundle * 100);
            switch (k)
            {
                case cChaseItem.eItemKind.GROUP1_START:
                    // A Group1 opens only inside an open Group2; its delay comes from the item's
                    // m_X.
                    if (eg2 != null)
                    {
                        eg1 = new cChaseEnemyGroup1();
                        eg1.delay = item.m_X;
                        nEnemy++;
                    }
                    break;

                case cChaseItem.eItemKind.GROUP1_END:
                    // A Group1 is attached to its Group2 only when both are open.
                    if ((eg2 != null) && (eg1 != null))
                    {
                        if (eg2.m_Data != null)
                        {
                            eg2.m_Data.Add(eg1);
                        }
                        eg1 = null;
                    }
                    break;

                case cChaseItem.eItemKind.GROUP2_START:
                    {
                        // Starting a Group2 resets nEnemy, so Group1 numbering restarts in each
                        // range.
                        eg2 = new cChaseEnemyGroup2();
                        eg2.mapMin = item.m_X;
                        eg2.mapMax = item.m_Z;
                        nGroup2++;
                        nEnemy = 0;
                    }
                    break;

                case cChaseItem.eItemKind.GROUP2_END:
                    if (eg2 != null)
                    {
                        // Empty ranges are dropped, so every table entry holds at least one wave.
                        if ((eg2.m_Data != null) && (eg2.m_Data.Count > 0))
                        {
                            m_Table.Add(eg2);
                        }
                        eg2 = null;
                    }
                    break;

                case cChaseItem.eItemKind.SET_VAR_000:
                case cChaseItem.eItemKind.SET_VAR_001:
                case cChaseItem.eItemKind.SET_VAR_002:
                case cChaseItem.eItemKind.SET_VAR_003:
                    {
                        string txt = k.ToString();
                        // The three digits after "SET_VAR_" pick the slot block: SET_VAR_002 gives
                        // 2 * 4 = 8, which fills m_Var[8] to m_Var[11].
                        int j = int.Parse(txt.Substring(8, 3)) * 4;
                        m_Var[j] = item.m_X;
                        m_Var[j + 1] = item.m_Z;
                        m_Var[j + 2] = item.m_Delay;
                        m_Var[j + 3] = item.m_Target;
                    }
                    break;

                default:
                    // Enemy items count only inside an open Group1; other items are ignored.
                    if (eg1 != null)
                    {
                        string txt = k.ToString();
                        int txLen = txt.Length;
                        if ((txLen >= 6) && (txt.Substring(0, 6) == ("ENEMY_")))
                        {
                            // vars holds the target followed by a snapshot of m_Var, so a later
                            // SET_VAR item affects only enemies listed after it.
                            int[] vars = new int[1 + VAR_NUM];
                            vars[0] = item.m_Target;
                            for (int jj = 0; jj < VAR_NUM; jj++)
                            {
                                vars[jj + 1] = m_Var[jj];
                            }
                            int index = FindRarePopEntry(cntId);
                            // popCount is -1 when no rare pop entry exists, 0 when one exists but
                            // IsEntry is false, and otherwise that entry's EntryLimitCount.
                            long popCount = -1;
                            if (index >= 0)
                            {
                                popCount = m_RarePop[index].IsEntry ? m_RarePop[index].EntryLimitCount : 0;
                            }
                            // The group index is (nGroup2 - 1) * 1000 + (nEnemy - 1), so the third
                            // wave of the second range gives 1002; all entries of one wave share
                            // it.
                            cChaseEnemyOne ce = new cChaseEnemyOne(k, item.m_X, item.m_Delay, vars, cntId, (nGroup2 - 1) * 1000 + (nEnemy - 1), (int)popCount);
                            cntId++;
                            eg1.m_Data.Add(ce);
                            // The three digits after "ENEMY_" are the enemy id; ids 1 to 40 are
                            // counted in m_Exists[id - 1].
                            int id = int.Parse(txt.Substring(6, 3));
                            if ((id > 0) && (id <= 40))
                            {
                                m_Exists[id - 1]++;
                            }
                        }
                    }
                    break;
            }
        }
        m_Group2Count = m_Table.Count;
        // Preloads each enemy id that appears at least once.
        for (int print = 0; print < 40; print++)
        {
            if (0 < m_Exists[print])
            {
                int num = print + 1;
                Rebirth1.Chase.cChaseEnemy.PreloadEnemy(num);
            }
        }
        SetupDebug();
    }

    public void SetupFromMasterDB()
    {
    }

    private void SetupInit()
    {
        // The map owner, table and group indices are set only on the first call, so a repeated
        // Setup appends to the same table; m_Var and m_Exists are reset on every call.
        if (m_MakeMap == null)
        {
            m_MakeMap = this.gameObject.GetComponent<cMakeMap>();
            m_Table = new ArrayList();
            m_Group1 = -1;
            m_Group2 = -1;
            m_Group2Count = 0;
        }
        m_Var = new int[VAR_NUM];
        for (int i = 0; i < VAR_NUM; i++)
        {
            m_Var[i] = 0;
        }
        m_Exists = new int[40];
        for (int i = 0; i < 40; i++)
        {
            m_Exists[i] = 0;
        }
        var startMissionRes = cMissionStartBridge.s_startMissionRes;
        // Rare lists come from the mission start response when it exists; otherwise empty lists
        // are used, so lookups find nothing.
        if (startMissionRes != null)
        {
            m_RarePop = startMissionRes.RarePops;
            m_RareDrop = startMissionRes.RareDrops;
        }
        else
        {
            m_RarePop = new List<Rebirth1.Network.StartMissionResponse.RarePop>();
            m_RareDrop = new List<Rebirth1.Network.StartMissionResponse.RareDrop>();
        }
        var boss = m_MakeMap.GetBoss();
        // When a boss exists, its rare drop parameter is passed with the rare drop list to
        // setupBossRareDropParam.
        if (boss != null)
        {
            var rareDrop = boss.m_RareDropParam;
            Rebirth1.Chase.cChaseDuelCalcAdapter.setupBossRareDropParam(rareDrop, m_RareDrop);
        }
    }

    void SetupDebug()
    {
    }

    int GetGroup2()
    {
        // Returns the first table entry whose inclusive range holds m_MapIdx, so with overlapping
        // ranges the earlier one wins; returns -1 when none does.
        for (int i = 0; i < m_Table.Count; i++)
        {
            cChaseEnemyGroup2 eg2 = m_Table[i] as cChaseEnemyGroup2;
            if (eg2.mapMin <= m_MapIdx && m_MapIdx <= eg2.mapMax)
            {
                return i;
            }
        }
        return -1;
    }

    void EntryOne(cChaseEnemyGroup1 eg1, int enemyIdx)
    {
        // Spawns nothing unless the race is running.
        if (m_MakeMap.IsRaceStatRace() == false)
        {
            return;
        }
        cChaseEnemyOne eo = eg1.m_Data[enemyIdx] as cChaseEnemyOne;
        int id = Rebirth1.Chase.cChaseItem.GetEnemyId(eo.kind);
        // Ex parameters are pushed before the enemy is created and popped at the end, bracketing
        // creation and entry.
        eo.pushExParam(m_MakeMap);
        Rebirth1.Chase.cChaseEnemy ce = Rebirth1.Chase.cChaseEnemy.CreateEnemy(id, this.gameObject, m_MakeMap.m_AlwaysHitLottery);
        if (ce != null)
        {
            // A non-negative popCount marks a rare spawn. Because EntryGroup2 decrements before
            // calling, a limit of 1 arrives here as 0 and still counts as rare.
            if (0 <= eo.popCount)
            {
                ce.m_RarePop = true;
                cChaseSe.PlaySlot(m_MakeMap.GetAC(cMakeMap.eACID.SE_SYS_RARE_POP), false);
            }
            else
            {
                ce.m_RarePop = false;
            }
            GameObject retObj = ce.EntryEnemy(this.transform, eo.kind, eo.lane, true, 0, eo.target);
            ce.DataIndex = eo.index;
            ce.GroupIndex = eo.group;
            {
                int setIdx = 0;
                // Copies up to two matching drops into slots 0 and 1 of the enemy's rare drop
                // parameter. A drop matches when it has this entry's index, the current lap, and a
                // Definite or Roulette type.
                for (var i = 0; i < m_RareDrop.Count; i++)
                {
                    var data = m_RareDrop[i];
                    if ((data.EntryIndex == eo.index) && (data.LapCount == eo.dropLap))
                    {
                        if ((data.DropType == GameEnum.DropType.Definite) || (data.DropType == GameEnum.DropType.Roulette))
                        {
                            Rebirth1.Chase.cRareDropParam rareDrop = ce.m_RareDropParam;
                            rareDrop.m_RareDrop[setIdx] = data.IsDrop;
                            rareDrop.m_RareDropIndex[setIdx] = (int)data.EntryIndex;
                            rareDrop.m_RareDropType[setIdx] = data.DropType;
                            rareDrop.m_RareDropLap[setIdx] = (int)data.LapCount;
                            setIdx++;
                            if (2 <= setIdx)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            // The lap advances for every created enemy, so the next spawn of the same entry uses
            // the next lap's drops.
            eo.dropLap++;
            // Only enemies whose EntryEnemy returned an object are registered with the map.
            if (retObj == null)
            {
                ce = null;
            }
            else
            {
                m_MakeMap.AddChaseEnemies(ce);
            }
        }
        eo.popExParam(m_MakeMap);
    }

    IEnumerator DelayEntryOne(int enemyIdx, int group2)
    {
        // Read on the coroutine's first step, which runs inside StartCoroutine, so it holds the
        // wave being spawned.
        cChaseEnemyGroup1 eg1 = m_Eg1;
        cChaseEnemyOne eo = eg1.m_Data[enemyIdx] as cChaseEnemyOne;
        if (0 < eo.delay)
        {
            // The delay is in hundredths of a second: 150 waits 1.5 seconds.
            yield return new WaitForSeconds((float)eo.delay * 0.01f);
        }
        // Stops if the player has moved to another range or left all ranges during the wait.
        if (group2 != m_Group2)
        {
            yield break;
        }
        if (cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.CONVOY)
        {
            // Convoy missions hold the entry, checking once a frame, until fewer than
            // CONVOY_ENTRY_LIMIT enemies are alive.
            while (CONVOY_ENTRY_LIMIT <= m_MakeMap.EnemyAlive)
            {
                yield return 0;
            }
        }
        EntryOne(eg1, enemyIdx);
        yield return 0;
    }

    IEnumerator EntryGroup2(int group2)
    {
        // Indices outside the table end the coroutine at once.
        if (group2 < 0)
        {
            yield break;
        }
        if (m_Table.Count <= group2)
        {
            yield break;
        }
        // Repeats the range's waves in order for as long as this range stays current.
        while (true)
        {
            m_Eg2 = m_Table[group2] as cChaseEnemyGroup2;
            for (int j = 0; j < m_Eg2.m_Data.Count; j++)
            {
                // A check like this follows each wait, so switching ranges ends this coroutine at
                // its next step.
                if (group2 != m_Group2)
                {
                    yield break;
                }
                m_Eg1 = m_Eg2.m_Data[j] as cChaseEnemyGroup1;
                m_Group1 = j;
                if (0 < m_Eg1.delay)
                {
                    yield return new WaitForSeconds((float)m_Eg1.delay * 0.01f);
                }
                if (group2 != m_Group2)
                {
                    yield break;
                }
                int lastGroup = 0;
                int maxDelay = 0;
                for (int i = 0; i < m_Eg1.m_Data.Count; i++)
                {
                    cChaseEnemyOne eo = m_Eg1.m_Data[i] as cChaseEnemyOne;
                    // lastGroup ends as the group index of the wave's last entry; with no entries
                    // it stays 0.
                    lastGroup = eo.group;
                    // An entry with popCount 0 is skipped. Positive counts drop by one per spawn,
                    // and -1 spawns on every pass.
                    if (0 != eo.popCount)
                    {
                        if (0 < eo.popCount)
                        {
                            eo.popCount--;
                        }
                        if (0 < eo.delay)
                        {
                            if (maxDelay < eo.delay)
                            {
                                maxDelay = eo.delay;
                            }
                            // Entries with a delay spawn from their own coroutine, tagged with the
                            // current m_Group2.
                            StartCoroutine(DelayEntryOne(i, m_Group2));
                        }
                        else
                        {
                            EntryOne(m_Eg1, i);
                        }
                    }
                }
                if (0 < maxDelay)
                {
                    // Waits maxDelay / 60 seconds: a delay of 120 gives 2 seconds here, while
                    // DelayEntryOne waits 1.2 seconds for the same entry.
                    yield return new WaitForSeconds((float)maxDelay / 60.0f);
                }
                yield return 0;
                while (true)
                {
                    // The wave counts as wiped out when no registered enemy remains that has a
                    // live object, the wave's group index and an age within ENEMY_LIFE_TIME.
                    bool wipedOut = true;
                    int enemyCount = m_MakeMap.ChaseEnemies.Count;
                    for (int i = 0; i < enemyCount; i++)
                    {
                        Rebirth1.Chase.cChaseEnemy enemy = m_MakeMap.ChaseEnemies[i] as Rebirth1.Chase.cChaseEnemy;
                        GameObject obj = enemy.GetObject();
                        if (obj == null)
                        {
                            continue;
                        }
                        if (enemy.GroupIndex != lastGroup)
                        {
                            continue;
                        }
                        if (enemy.ENEMY_LIFE_TIME < enemy.m_Age)
                        {
                            continue;
                        }
                        wipedOut = false;
                        break;
                    }
                    if (wipedOut)
                    {
                        break;
                    }
                    if (group2 != m_Group2)
                    {
                        yield break;
                    }
                    yield return 0;
                }
                if (group2 != m_Group2)
                {
                    yield break;
                }
                yield return 0;
            }
            // After the last wave, one frame passes and the loop starts again from the first wave.
            yield return 0;
        }
    }

    void Update()
    {
        if (m_MakeMap == null)
        {
            return;
        }
        // Follows the player's map index every frame.
        m_MapIdx = m_MakeMap.PlayerMapIdx;
        int newGroup2 = GetGroup2();
        if (0 <= newGroup2)
        {
            // A new coroutine starts only when the range changes, and the previous one is stopped
            // first.
            if (m_Group2 != newGroup2)
            {
                m_Group2 = newGroup2;
                if (m_EntryCo != null)
                {
                    StopCoroutine(m_EntryCo);
                }
                m_EntryCo = StartCoroutine(EntryGroup2(newGroup2));
            }
        }
        else
        {
            // Outside every range the indices go to -1. The running coroutine then exits at its
            // next check, and re-entering the same range restarts it.
            m_Group1 = -1;
            m_Group2 = -1;
        }
    }
}
