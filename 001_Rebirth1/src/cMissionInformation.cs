/*
 * Holds one mission's setup: panel names, stamina, boss stats and weak points, goal, enemy list,
 * mission file, map, demo flag and skit id. The main constructor copies its arrays and starts
 * every mission uncleared and released. The copy constructor duplicates another instance field by
 * field, so the two never share arrays.
 */
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.Map;

public class cMissionInformation
{
	// 弱点の数、各パターン３つずつ
	public const int WEAK_POINT_NUM = 3;
	public const int TOLERANCE_NUM = 3;
	/// <summary>
	/// 3 × 2 = 6 entries, the length of m_WeakPoints.
	/// </summary>
	public const int WEAK_POINT_TOTAL = WEAK_POINT_NUM * 2;

	public string[] m_PanelName = new string[2];
	public int m_BossLevel;
	public string m_BossName;
	public long m_BossHP;
	public long m_BossMaxHP;
	public byte[] m_WeakPoints = new byte[WEAK_POINT_TOTAL];
	public eMissionGoal m_Goal;
	public int[] m_Enemies = null;
	public string m_MissionFile;
	public int	m_Stamina;
	public bool	m_Clear;
	public bool	m_Release;
	public eMap m_MapID;
	public eMissionDemoFlag m_DemoFlag;
	public int m_SkitID;

	// constructor
	public cMissionInformation(
	    string pn0,
		string pn1,
		int st,
		int _BossLevel,
		string _BossName,
		long hp,
		long maxhp,
		byte[] wp,
		eMissionGoal _goal,
		int []_enemies,
		string fileName,
		eMap _map,
		eMissionDemoFlag demo_flag,
		int skit_id
	)
	{
		m_PanelName[0] = pn0;
		m_PanelName[1] = pn1;
		m_Stamina = st;
		m_BossLevel = _BossLevel;
		m_BossName = _BossName;
		m_BossHP = hp;
		m_BossMaxHP = maxhp;
		// wp must hold at least WEAK_POINT_TOTAL (6) entries or this throws
		// IndexOutOfRangeException; extra entries are ignored.
		for (int i = 0; i < WEAK_POINT_TOTAL; i++)
		{
			m_WeakPoints[i] = wp[i];
		}
		m_Goal = _goal;
		// A null enemy list stays null; otherwise it is copied so later edits to the caller's
		// array don't reach this object.
		if (_enemies == null)
		{
			m_Enemies = null;
		}
		else
		{
			int num = _enemies.Length;
			m_Enemies = new int[num];
			for (int i = 0; i < num; i++)
			{
				m_Enemies[i] = _enemies[i];
			}
		}
		m_MissionFile = fileName;
		// New entries start uncleared and released; the copy constructor instead keeps the
		// source's flags.
		m_Clear = false;
		m_Release = true;
		m_MapID = _map;
		m_DemoFlag = demo_flag;
		m_SkitID = skit_id;
	}

	public cMissionInformation(cMissionInformation mi)
	{
		m_PanelName[0] = mi.m_PanelName[0];
		m_PanelName[1] = mi.m_PanelName[1];
		m_Stamina = mi.m_Stamina;
		m_BossLevel = mi.m_BossLevel;
		m_BossName = mi.m_BossName;
		m_BossHP = mi.m_BossHP;
		m_BossMaxHP = mi.m_BossMaxHP;
		for (int i = 0; i < WEAK_POINT_TOTAL; i++)
		{
			m_WeakPoints[i] = mi.m_WeakPoints[i];
		}
		m_Goal = mi.m_Goal;
		if (mi.m_Enemies == null)
		{
			m_Enemies = null;
		}
		else
		{
			int num = mi.m_Enemies.Length;
			m_Enemies = new int[num];
			for (int i = 0; i < num; i++)
			{
				m_Enemies[i] = mi.m_Enemies[i];
			}
		}
		m_MissionFile = mi.m_MissionFile;
		m_Clear = mi.m_Clear;
		m_Release = mi.m_Release;
		m_MapID = mi.m_MapID;
		m_DemoFlag = mi.m_DemoFlag;
		m_SkitID = mi.m_SkitID;
	}
}
