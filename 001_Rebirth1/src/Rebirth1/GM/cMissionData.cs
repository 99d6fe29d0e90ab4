/*
 * Holds the data for one chase mission in a single static instance, built from a server Mission, a
 * local cMissionInformation entry, or both. Create(Mission, info) runs init(Mission) first and
 * then init(info, true), so table values replace most server values but leave clearCount alone.
 * setConditions and analyzeEntry look up bosses and enemies in the lists that setMissionBoss and
 * setMissionEnemy fill, and analyzeEntry adds its own cBoss or cEnemy entries for any id it does
 * not find there. Clear rewards come from fixed tables picked by mission file name, and each rank
 * maps to one of four slots in them.
 */
using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.Duel;
using Rebirth1.Map;
using Rebirth1.Model;
using Rebirth1.Network;
using Rebirth1.Sys;
using Rebirth1_Debug;
using UnityEngine;
using Mission = Rebirth1.Model.Mission;

namespace Rebirth1.GM
{
    public class cMissionData
    {
        /// <summary>
        /// Shared instance returned by instance. Each Create overload replaces it, and Destroy sets
        /// it back to null.
        /// </summary>
        private static cMissionData s_inst = null;

        /// <summary>
        /// Root folder for chase assets. getStageNames appends the road mission subfolder and the
        /// file name to it.
        /// </summary>
        private const string CHASE = "Assets/ABResources/Chase/";
        /// <summary>
        /// Filled only by init(cMissionInformation). It stays null for an instance built from a
        /// server Mission alone.
        /// </summary>
        private GameEnum.Element[] m_wp; // Weak Points
        private GameEnum.Element[] m_sp; // Strong Points
        /// <summary>
        /// Loaded and cached on first read of stageNames, and never reloaded after that.
        /// </summary>
        private string[] m_stageNames;
        /// <summary>
        /// Chosen by mission file name in init(cMissionInformation). Both reward getters need it to
        /// be set.
        /// </summary>
        private cClearReward m_clearReward;
        /// <summary>
        /// Either built from the server conditions in setConditions or from the table pairs in
        /// init(cMissionInformation), whichever of the two runs last.
        /// </summary>
        private cChaseGoalEnemy[] m_chaseGoalEnemy;
        /// <summary>
        /// Server mission. getDemoFlag reads it before it falls back to m_info.
        /// </summary>
        private Mission m_mission;
        /// <summary>
        /// Local table entry. The boss, stamina and clear getters read it directly, so they need
        /// init(cMissionInformation) to have run.
        /// </summary>
        private cMissionInformation m_info;
        /// <summary>
        /// Lookup list for getMissionBoss. Entries are appended, never removed, and a lookup
        /// returns the first entry with a matching id.
        /// </summary>
        private List<cBoss> m_missionBoss;
        private List<cEnemy> m_missionEnemy;
        /// <summary>
        /// Set only when analyzeEntry resolves an escort from the boss kind, and null otherwise.
        /// </summary>
        private cEscort m_missionEscort;

        #region drop table
        /// <summary>
        /// Drop tables keyed by chase enemy or duel boss id, each with per-item rate and limit
        /// values. getDropTable picks one of them by mission name.
        /// </summary>
        private cDropTable[] m1 = new cDropTable[]
        {
			new cDropTable(eChaseEnemy.z003002, new cDropItem[]
			{
				new cDropItem(eIngredient.TentacleOfBloodTaste, 0.1f, 4),
				new cDropItem(eIngredient.PowerMakoStone01, 0.01f, 1),
			}),
			new cDropTable(eChaseEnemy.z003001, new cDropItem[]
			{
				new cDropItem(eIngredient.TentacleOfBloodTaste, 0.1f, 4),
				new cDropItem(eIngredient.PowerMakoStone01, 0.01f, 1),
			}),
			new cDropTable(eChaseEnemy.z001001, new cDropItem[]
			{
				new cDropItem(eIngredient.Iron, 0.3f, 4),
				new cDropItem(eIngredient.Bronze, 0.1f, 4),
				new cDropItem(eIngredient.SpeedMakoStone01, 0.01f, 1),
			}),
        };
        private cDropTable[] m2 = new cDropTable[]
        {
			new cDropTable(eChaseEnemy.z003002, new cDropItem[]
			{
				new cDropItem(eIngredient.TentacleOfBloodTaste, 0.1f, 4),
				new cDropItem(eIngredient.PowerMakoStone01, 0.01f, 1),
			}),
			new cDropTable(eChaseEnemy.z001001, new cDropItem[]
			{
				new cDropItem(eIngredient.Iron, 0.3f, 4),
				new cDropItem(eIngredient.Bronze, 0.1f, 4),
				new cDropItem(eIngredient.SpeedMakoStone01, 0.01f, 1),
			}),
			new cDropTable(eChaseEnemy.z006001, new cDropItem[]
			{
				new cDropItem(eIngredient.Iron, 0.1f, 4),
				new cDropItem(eIngredient.Bronze, 0.3f, 4),
			}),
        };
        private cDropTable[] m3 = new cDropTable[]
        {
            new cDropTable(eChaseEnemy.z003002, new cDropItem[]
            {
                new cDropItem(eIngredient.TentacleOfBloodTaste, 0.1f, 4),
                new cDropItem(eIngredient.PowerMakoStone01, 0.01f, 1),
            }),
            new cDropTable(eChaseEnemy.z001001, new cDropItem[]
            {
                new cDropItem(eIngredient.Iron, 0.3f, 4),
                new cDropItem(eIngredient.Bronze, 0.1f, 4),
                new cDropItem(eIngredient.SpeedMakoStone01, 0.01f, 1),
            }),
            new cDropTable(eChaseEnemy.z005001, new cDropItem[]
            {
                new cDropItem(eIngredient.MagicStone, 0.3f, 2),
                new cDropItem(eIngredient.MindMakoStone01, 0.01f, 1),
            }),
        };
        private cDropTable[] m4 = new cDropTable[]
        {
			new cDropTable(eChaseEnemy.z009001, new cDropItem[]
			{
				new cDropItem(eIngredient.MagicStone, 0.05f, 4),
				new cDropItem(eIngredient.PowerMakoStone01, 0.01f, 1),
			}),
        };
        /// <summary>
        /// The only table keyed by a duel boss, so its cDropTable has isBoss set to true.
        /// </summary>
        private cDropTable[] m5 = new cDropTable[]
        {
			new cDropTable(eDuelBoss.e005001, new cDropItem[]
			{
				new cDropItem(eIngredient.PowerMakoStone01, 0.34f, 1),
				new cDropItem(eIngredient.MindMakoStone01, 0.33f, 1),
				new cDropItem(eIngredient.SpeedMakoStone01, 1.33f, 1),
			})
        };
        #endregion

        #region reward
        /// <summary>
        /// Constructor order is gil, exp, first-clear items, usual items. The array index is the
        /// rank slot from rankIdx: 0 for S, 1 for A, 2 for B and 3 for any other rank. In every
        /// table shown, only slot 3 holds an item.
        /// </summary>
        private cClearReward r5 = new cClearReward
        (
            2500, 3800,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r6 = new cClearReward
        (
            1800, 1800,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r7 = new cClearReward
        (
            2000, 2000,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r8 = new cClearReward
        (
            2200, 2200,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eMateria.Allaize)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r9 = new cClearReward
        (
            2400, 2400,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r10 = new cClearReward
        (
            4500, 4500,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r11 = new cClearReward
        (
            2600, 2600,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r12 = new cClearReward
        (
            2800, 2800,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r13 = new cClearReward
        (
            3000, 3000,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r14 = new cClearReward
        (
            3200, 3200,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private cClearReward r15 = new cClearReward
        (
            6500, 6500,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.MagicStone, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
                new cAnyItem(eIngredient.Bronze, 1)
            }
        );

        /// <summary>
        /// r1 to r4 are static, unlike r5 to r15, so getFirstClearReward's lowering of firstLimit
        /// on them lasts across every cMissionData the process creates. r5 to r15 are rebuilt with
        /// each instance.
        /// </summary>
        private static cClearReward r1 = new cClearReward
        (
            1000, 1000,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(eMateria.Fire01)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(eIngredient.Iron, 1)
            }
        );
        private static cClearReward r2 = new cClearReward
        (
            1200, 1200,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(eMateria.Blizzard01)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        private static cClearReward r3 = new cClearReward
        (
            1400, 1400,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(eIngredient.TentacleOfBloodTaste, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(eIngredient.Iron, 1)
            }
        );
        private static cClearReward r4 = new cClearReward
        (
            1600, 1600,
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(eIngredient.TentacleOfBloodTaste, 1)
            },
            new cAnyItem[]
            {
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(),
				new cAnyItem(eIngredient.Bronze, 1)
            }
        );
        #endregion

        /// <summary>
        /// Sets defaults for an instance that has not yet been initialized. init(Mission)
        /// overwrites the limit points and rates. Nothing shown changes missionThresholdPoint after
        /// this.
        /// </summary>
        public cMissionData()
        {
            m_info = null;
            m_mission = null;
            chaseGoalEnemy = null;
            duelBoss = eDuelBoss.None;
            chaseEscort = eChaseEscort.None;
            enemyList = new List<eChaseEnemy>();
            mapID = eMap.None;
            bgmID = eBgmId.NONE;
            // Create(int) overwrites this id straight after construction.
            id = 1;
            recommendFromFirstReward = new Mission.RecommendItem();
            clearCount = 0;
            playCount = 0;
            m_missionBoss = new List<cBoss>();
            m_missionEnemy = new List<cEnemy>();
            m_missionEscort = null;
            m_stageNames = null;
            gimmickNiceLimitPoint = 1;
            gimmickCoolLimitPoint = 3;
            bossAttackNiceLimitPoint = 1;
            bossAttackCoolLimitPoint = 3;
            missionLimitRate = 1f;
            strongElementLimitRate = 3f;
            weakElementLimitRate = 0.5f;
            missionThresholdPoint = 100;
            raidBossParameters = null;
            raidEnemyParameters = null;
            raidBossNowHp = 0;
        }

        /// <summary>
        /// Triggers the lazy load. It returns null when m_info was never set, because getStageNames
        /// loads nothing in that case.
        /// </summary>
        public string[] stageNames
        {
            get
            {
                getStageNames();
                return m_stageNames;
            }
        }

        /// <summary>
        /// Comes from the server AssetName or the table's mission file, whichever init ran last.
        /// analyzeEntry passes it to cMakeMap.
        /// </summary>
        public string assetName { get; private set; }
        /// <summary>
        /// The set accessor is private and writes through to m_chaseGoalEnemy.
        /// </summary>
        public cChaseGoalEnemy[] chaseGoalEnemy { get { return m_chaseGoalEnemy; } private set { m_chaseGoalEnemy = value; } }
        /// <summary>
        /// setConditions writes this, and a later analyzeEntry overwrites it with the boss found in
        /// the entry file.
        /// </summary>
        public eDuelBoss duelBoss { get; private set; }
        public eChaseEscort chaseEscort { get; private set; }
        public List<eChaseEnemy> enemyList { get; private set; }
        public eMap mapID { get; private set; }
        public eBgmId bgmID { get; private set; }
        public eMissionGoal goal { get; private set; }
        public GameEnum.MissionCategory category { get; private set; }
        /// <summary>
        /// Parsed from the server string id with 0 as the fallback value.
        /// </summary>
        public int id { get; private set; }
        public Mission.RecommendItem recommendFromFirstReward { get; set; }
        /// <summary>
        /// These stay publicly writable so callers can update the counts after the mission is
        /// built.
        /// </summary>
        public int clearCount { get; set; }
        public int playCount { get; set; }
        public int gimmickNiceLimitPoint { get; private set; }
        public int gimmickCoolLimitPoint { get; private set; }
        public int bossAttackNiceLimitPoint { get; private set; }
        public int bossAttackCoolLimitPoint { get; private set; }
        public float missionLimitRate { get; private set; }
        public float strongElementLimitRate { get; private set; }
        public float weakElementLimitRate { get; private set; }
        public int missionThresholdPoint { get; private set; }
        /// <summary>
        /// Raid data that callers store here as-is. Nothing in this class reads these dictionaries.
        /// </summary>
        public Dictionary<string, object> raidBossParameters { get; set; }
        public Dictionary<string, object> raidEnemyParameters { get; set; }
        public long raidBossNowHp { get; set; }

        /// <summary>
        /// Copies the server mission's values into this instance. The numeric limits are cast to
        /// int, and map and BGM are both decoded from the single theme value.
        /// </summary>
        public void init( Rebirth1.Model.Mission mission )
        {
            m_mission = mission;

            assetName = mission.AssetName;
            // A theme value of 20015, for example, gives map value 15 here and BGM value 2 in
            // getBgmID.
            mapID = getMapID(mission.Theme);             
            bgmID = getBgmID(mission.Theme);             

            category = mission.Category;
            id = cMisc.intParse(mission.Id, 0);
            recommendFromFirstReward = mission.RecommendFromFirstReward;
            // The counts are cast to int from the server fields.
            clearCount = (int)mission.ClearCount;
            playCount = (int)mission.PlayCount;

            gimmickNiceLimitPoint = (int)mission.GimmickNiceLimitPoint;
            gimmickCoolLimitPoint = (int)mission.GimmickCoolLimitPoint;
            bossAttackNiceLimitPoint = (int)mission.BossAttackNiceLimitPoint;
            bossAttackCoolLimitPoint = (int)mission.BossAttackCoolLimitPoint;
            missionLimitRate = mission.MissionLimitRate;
            strongElementLimitRate = mission.StrongElementLimitRate;
            weakElementLimitRate = mission.WeakElementLimitRate;
        }

        /// <summary>
        /// Takes the low four decimal digits of the theme as the map. For example, 30101 % 10000
        /// gives 101.
        /// </summary>
        eMap getMapID(GameEnum.MissionTheme theme)
        {
            int value = (int)theme;
            var map = (eMap)(value % 10000);
            if (!cGM.isLegal(map))
            {
                // Fallback map used when the low digits do not name a legal eMap.
                map = eMap.m001003;
            }
            return map;
        }

        /// <summary>
        /// Takes the theme divided by 10000 (integer division) as the BGM. For example, 30101 /
        /// 10000 gives 3.
        /// </summary>
        eBgmId getBgmID(GameEnum.MissionTheme theme)
        {
            int value = (int)theme;
            var bgm = (eBgmId)(value / 10000);
            if (!cGM.isLegal(bgm))
            {
                bgm = eBgmId.NONE;
            }
            return bgm;
        }

        /// <summary>
        /// Derives goal from the server conditions in their list order. Enemy conditions collect
        /// targets, and the first condition of any other handled type sets goal and returns at
        /// once. In that case chaseGoalEnemy stays null even if enemy conditions came before it. A
        /// condition type the switch does not handle is skipped. An empty list, or one with no
        /// valid enemy targets, gives ARRIVAL.
        /// </summary>
        public void setConditions(List<StartMissionResponse.Condition> conditions)
        {
            // Cleared first so that an early return leaves no enemy targets from an earlier call.
            chaseGoalEnemy = null;
            var list = new List<cChaseGoalEnemy>();
            for (int i = 0; i < conditions.Count; i++)
            {
                var condition = conditions[i];
                switch (condition.Type)
                {
                    case GameEnum.MissionConditionType.Enemy:
                        // The target only counts if setMissionEnemy or addEnemyList has already
                        // put a matching cEnemy in m_missionEnemy.
                        var enemy = getMissionEnemy(condition.TargetId);
                        if (enemy != null && cGM.isLegal(enemy.id))
                        {
                            list.Add(new cChaseGoalEnemy((int)enemy.id, (int)condition.NeedValue));
                        }
                        break;
                    case GameEnum.MissionConditionType.Boss:
                        // duelBoss is set only when the boss is found in m_missionBoss and its id
                        // is legal, but goal becomes BOSS in every case.
                        var boss = getMissionBoss(condition.TargetId);
                        if (boss != null && cGM.isLegal(boss.id))
                        {
                            duelBoss = boss.id;
                        }
                        goal = eMissionGoal.BOSS;
                        return;
                    case GameEnum.MissionConditionType.Escort:
                        goal = eMissionGoal.CONVOY;
                        return;
                    case GameEnum.MissionConditionType.ClearTime:
                        goal = eMissionGoal.TIMELIMIT;
                        return;
                    case GameEnum.MissionConditionType.Range:
                        goal = eMissionGoal.SURVIVAL;
                        return;
                    case GameEnum.MissionConditionType.Sweep:
                        goal = eMissionGoal.ARRIVAL2;
                        return;
                }
            }
            // For example, two valid Enemy conditions and no other type give goal ENEMY with two
            // targets.
            if (list.Count == 0)
            {
                goal = eMissionGoal.ARRIVAL;
            }
            else
            {
                goal = eMissionGoal.ENEMY;
                chaseGoalEnemy = list.ToArray();
            }
        }

        /// <summary>
        /// Applies the local table entry. Pass overwrite as true when server data has already set
        /// clearCount, as Create(Mission, info) does. Goal, asset name and goal enemies are always
        /// replaced.
        /// </summary>
        public void init(cMissionInformation info, bool overwrite = false)
        {
            m_info = info;

            assetName = info.m_MissionFile;
            // Keeps a map already taken from the server theme, and uses the table's map only while
            // mapID is still zero.
            if (mapID == 0)
            {
                mapID = info.m_MapID;
            }
            goal = info.m_Goal;

            // Replaces any targets that setConditions built earlier, or sets them to null if the
            // table has no pairs.
            chaseGoalEnemy = getChaseGoalEnemy(info);

            if (overwrite == false)	// externalDataで上書きされていなければ
            {
                clearCount = info.m_Clear ? 1 : 0;
            }

            // evaluationTable
            {
                // Sorts each byte by its position: positions 0 to 2 go to weak points and position
                // 3 onward to strong points. A byte that casts to Element.None is dropped but
                // still uses up its position. For a five-byte array, bytes 0 to 2 are weak
                // candidates and bytes 3 to 4 are strong candidates.
                byte[] wp = m_info.m_WeakPoints;
                List<GameEnum.Element> list_wp = new List<GameEnum.Element>();
                List<GameEnum.Element> list_sp = new List<GameEnum.Element>();

                for (int i = 0; i < wp.Length; i++)
                {
                    var element = getElement(wp[i]);
                    if (element != GameEnum.Element.None)
                    {
                        if (i < 3)
                        {
                            list_wp.Add(element);
                        }
                        else
                        {
                            list_sp.Add(element);
                        }
                    }
                }
                m_wp = list_wp.ToArray();
                m_sp = list_sp.ToArray();
            }

            // ClearReward
            {
                // The reward lookup is by file name, and unknown names get r1.
                var missionName = m_info.m_MissionFile;
                m_clearReward = getClearReward(missionName);
            }
        }

        /// <summary>
        /// Reads m_Enemies as flat pairs of an enemy id followed by its needed value. An odd
        /// trailing element is ignored, because a length of 5 gives num = 2 and reads indexes 0 to
        /// 3.
        /// </summary>
        cChaseGoalEnemy[] getChaseGoalEnemy(cMissionInformation info)
        {
            if (info.m_Enemies != null)
            {
                int num = info.m_Enemies.Length / 2;
                if (num > 0)
                {
                    var ret = new cChaseGoalEnemy[num];
                    for (int i = 0; i < num; i++)
                    {
                        ret[i] = new cChaseGoalEnemy(info.m_Enemies[i * 2], info.m_Enemies[i * 2 + 1]);
                    }
                    return ret;
                }
            }
            return null;
        }

        /// <summary>
        /// Loads the mission binary once and caches its stage names. For file mission0003, the path
        /// is the CHASE root plus "MapParts/Road/Mission/mission0003.bytes".
        /// </summary>
        void getStageNames()
        {
            if (m_stageNames == null && m_info != null)
            {
                var name = m_info.m_MissionFile;
                var ta = cResources.Load(CHASE + "MapParts/Road/Mission/" + name + ".bytes") as TextAsset;
                cDebug.Assert(ta != null, "no mission file");
                // The second argument to cSerializeUtil.Load is false here. The result is cast
                // directly to cChaseMissionBinary.
                var cmb = (cChaseMissionBinary)cSerializeUtil.Load(ta.bytes, false);
                cDebug.Assert(cmb != null, "no ChaseMissionBinary");
                m_stageNames = cmb.m_StageNames;
            }
        }

        /// <summary>
        /// Records the clear only in the local mission table. An instance with no m_info does
        /// nothing here.
        /// </summary>
        public void clear()
        {
            if (m_info != null)
            {
                cMissionTable.ClearMission(m_info);
            }
        }

        /// <summary>
        /// These getters read m_info directly, so they need init(cMissionInformation) to have run
        /// first.
        /// </summary>
        public string bossName { get { return m_info.m_BossName; } }
        public int bossLevel { get { return m_info.m_BossLevel; } }
        public long bossHp { get { return m_info.m_BossHP; } }
        public long bossMaxHp { get { return m_info.m_BossMaxHP; } }
        /// <summary>
        /// Weak and strong point arrays, split by position in init(cMissionInformation).
        /// </summary>
        public GameEnum.Element[] weakPoints { get { return m_wp; } }
        public GameEnum.Element[] strongPoints { get { return m_sp; } }
        public int stamina { get { return m_info.m_Stamina; } }
        public bool isClear { get { return m_info.m_Clear; } }
        public eMissionDemoFlag demoFlag { get { return getDemoFlag(); } }
        /// <summary>
        /// Forces the lazy load of stage names, so it needs m_info.
        /// </summary>
        public int numOfStages { get { return stageNames.Length; } }

        /// <summary>
        /// A plain cast from the stored byte value with no range check.
        /// </summary>
        GameEnum.Element getElement(int x) { return (GameEnum.Element)x; }

        /// <summary>
        /// Maps a mission file name to a drop table, with m1 for any other name.
        /// </summary>
        cDropTable[] getDropTable(string missionName)
        {
            switch (missionName)
            {
                case "mission0001": return m1;
                case "mission0002": return m2;
                case "mission0003": return m3;
                case "mission0004": return m4;
                case "mission0005": return m5;
                default: return m1;
            }
        }

        /// <summary>
        /// Names mission0001 to mission0015 each get their own table, and any other name gets r1.
        /// </summary>
        cClearReward getClearReward(string missionName)
        {
            switch (missionName)
            {
                case "mission0001": return r1;
                case "mission0002": return r2;
                case "mission0003": return r3;
                case "mission0004": return r4;
                case "mission0005": return r5;
                case "mission0006": return r6;
                case "mission0007": return r7;
                case "mission0008": return r8;
                case "mission0009": return r9;
                case "mission0010": return r10;
                case "mission0011": return r11;
                case "mission0012": return r12;
                case "mission0013": return r13;
                case "mission0014": return r14;
                case "mission0015": return r15;
                default: return r1;
            }
        }

        /// <summary>
        /// Returns the first-clear items from the rank's slot up to firstLimit, then lowers
        /// firstLimit to that slot so that each slot pays out at most once. For example, a first C
        /// clear (slot 3) pays first[3] and sets the limit to 3. A later B clear (slot 2) then
        /// reads only first[2], which is empty in the shown tables, and sets the limit to 2. A
        /// first S clear reads slots 0 to 3 and sets the limit to 0, after which no rank gets
        /// anything.
        /// </summary>
        public cRewardItem[] getFirstClearReward(eMissionEvaluation rank)
        {
            List<cRewardItem> ret = new List<cRewardItem>();

            int idx = rankIdx(rank);
            // If the rank is no better than an earlier first clear, its index is at least
            // firstLimit and the result is an empty array.
            if (m_clearReward.firstLimit > idx)
            {
                for (int i = idx; i < m_clearReward.firstLimit; i++)
                {
                    var item = m_clearReward.first[i];
                    if (!item.isNone) ret.Add(item.getRewardItem());
                }
                m_clearReward.firstLimit = idx;
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Gives the usual item for the rank's slot, or one Iron when that slot is empty. With the
        /// shown tables, ranks S, A and B hit empty slots and get Iron, while any other rank gets
        /// slot 3, for example one Bronze for mission0002.
        /// </summary>
        public cRewardItem getUsualClearReward(eMissionEvaluation rank)
        {
            int idx = rankIdx(rank);
            var item = m_clearReward.usual[idx];
            if (!item.isNone) return item.getRewardItem();
            cRewardItem ret = new cRewardItem();
            ret.setIngredient(eIngredient.Iron, 1);
            return ret;
        }

        public long getClearGil() { return m_clearReward.gil; }
        public long getClearExp() { return m_clearReward.exp; }

        /// <summary>
        /// One reward entry: a materia (always count 1), an ingredient with a count, or None for an
        /// empty slot.
        /// </summary>
        private class cAnyItem
        {
            public eRewardType type;
            public int id;
            public int num;
            public cAnyItem(eMateria m)
            {
                type = eRewardType.Materia;
                id = (int)m;
                num = 1;
            }
            public cAnyItem(eIngredient i, int num = 1)
            {
                type = eRewardType.Ingredient;
                id = (int)i;
                this.num = num;
            }
            public cAnyItem()
            {
                type = eRewardType.None;
                id = 0;
                num = 0;
            }
            /// <summary>
            /// Converts the entry with the cRewardItem setter for its type. A None entry comes back
            /// as a cRewardItem on which no setter was called.
            /// </summary>
            public cRewardItem getRewardItem()
            {
                var ret = new cRewardItem();
                switch (type)
                {
                    case eRewardType.Materia: ret.setMateria((eMateria)id); break;
                    case eRewardType.Ingredient: ret.setIngredient((eIngredient)id, num); break;
                    case eRewardType.Bike: ret.setParam(GameEnum.Item.Bike, id, GameEnum.Rarity.N, num); break;
                }
                return ret;
            }
            public bool isNone { get { return type == eRewardType.None; } }
        }

        /// <summary>
        /// Drop entry that adds a rate and a limit to the item. The ingredient constructor fixes
        /// the base count at 1.
        /// </summary>
        private class cDropItem : cAnyItem
        {
            public float rate;
            public int limit;
            public cDropItem(eMateria m, float rate, int lim) : base(m) { this.rate = rate; limit = lim; }
            public cDropItem(eIngredient i, float rate, int lim) : base(i, 1) { this.rate = rate; limit = lim; }
        }

        /// <summary>
        /// A drop list for one enemy or boss. isBoss records which enum the id was cast from.
        /// </summary>
        private class cDropTable
        {
            public bool isBoss;
            public int id;
            public cDropItem[] items;
            public cDropTable(eDuelBoss boss, cDropItem[] items)
            {
                isBoss = true;
                id = (int)boss;
                this.items = items;
            }
            public cDropTable(eChaseEnemy enemy, cDropItem[] items)
            {
                isBoss = false;
                id = (int)enemy;
                this.items = items;
            }
        }

        /// <summary>
        /// Reward set for one mission: gil, exp, and two four-slot arrays indexed by rankIdx.
        /// </summary>
        private class cClearReward
        {
            public long gil;
            public long exp;
            public cAnyItem[] first;
            public cAnyItem[] usual;
            /// <summary>
            /// Upper bound on first-clear slots still to be paid out. It starts at 4 and only
            /// getFirstClearReward lowers it.
            /// </summary>
            public int firstLimit;
            public cClearReward(long gil, long exp, cAnyItem[] first, cAnyItem[] usual)
            {
                this.gil = gil;
                this.exp = exp;
                this.first = init(first);
                this.usual = init(usual);
                this.firstLimit = 4;
            }

            /// <summary>
            /// Normalizes the array to exactly four slots, filling null or missing entries with
            /// None and dropping any beyond the fourth.
            /// </summary>
            cAnyItem[] init(cAnyItem[] org)
            {
                var ret = new cAnyItem[4];
                for (int i = 0; i < 4; i++)
                {
                    if (org != null && i < org.Length && org[i] != null) ret[i] = org[i];
                    else ret[i] = new cAnyItem();
                }
                return ret;
            }
        }

        /// <summary>
        /// The slot for a rank: S is 0, A is 1, B is 2, and any other value is 3.
        /// </summary>
        int rankIdx(eMissionEvaluation rank)
        {
            switch (rank)
            {
                case eMissionEvaluation.RankS: return 0;
                case eMissionEvaluation.RankA: return 1;
                case eMissionEvaluation.RankB: return 2;
                default: return 3;
            }
        }

        /// <summary>
        /// チェイスの「Entryファイル」を使って解析する
        /// </summary>
        public void analyzeEntry()
        {
            // なかのオブジェクトがいらないんだけどエラーがでるので取り急ぎダミーのobjを作成
            var go = new GameObject();

            // cMakeMap is driven through static state: set the mission name, read the mission,
            // read stage 0, then read the entry. bossKind is read only after readEntry.
            cMakeMap.m_MissionName = assetName;
            cMakeMap.readMission(go);
            // Destroy only queues the GameObject for removal at the end of the frame.
            UnityEngine.Object.Destroy(go);
            cMakeMap.readStage(0);
            cMakeMap.readEntry();

            var bossKind = cMakeMap.bossKind;

            // Overwrites any duelBoss that setConditions set earlier.
            duelBoss = cChaseItem.GetDuelBoss(bossKind);
            // A boss missing from the server list gets a cBoss built from m_info, so an instance
            // without table data passes null here. If setMissionBoss runs afterwards, the list can
            // hold two entries for this id, and lookups return the one added here.
            if (duelBoss != eDuelBoss.None && getMissionBoss() == null)
            {
                Logger.warning("no " + duelBoss + "in missionBoss");
                m_missionBoss.Add(new cBoss(duelBoss, m_info));
            }

            // Resolved from the same bossKind. An escort object is created only when one matches.
            chaseEscort = cChaseItem.GetChaseEscort(bossKind);
            if (chaseEscort != eChaseEscort.None)
            {
                m_missionEscort = new cEscort(chaseEscort);
            }

            // Walks the item data at index 1 of cChaseItem._data and turns each kind that maps to
            // a chase enemy into an enemy entry.
            var itemDataList = cChaseItem._data[1];
            for (int i = 0; i < itemDataList.Length; i++)
            {
                var kind = itemDataList[i].m_ItemKind;
                var enemy = cChaseItem.GetChaseEnemy(kind);
                if (enemy != eChaseEnemy.None)
                {
                    addEnemyList(enemy);
                }
            }
            // These bosses each add one extra enemy that the entry file does not list.
            if (duelBoss == eDuelBoss.e001002)
            {
                addEnemyList(eChaseEnemy.z009001);	// サボテンダー銀
            }
            if (duelBoss == eDuelBoss.e004003)
            {
                addEnemyList(eChaseEnemy.z005006);	// 雑魚・ルチェラ戦車
            }
            if (duelBoss == eDuelBoss.e004004)
            {
                addEnemyList(eChaseEnemy.z005004);	// 雑魚・イスタ戦車
            }
            if (duelBoss == eDuelBoss.e017001)
            {
                addEnemyList(eChaseEnemy.z014003);	// シュモーク(貴族)
            }
        }

        /// <summary>
        /// Adds the id to enemyList once, and creates a fallback cEnemy when m_missionEnemy has
        /// none for it.
        /// </summary>
        void addEnemyList(eChaseEnemy id)
        {
            // Deduplicates enemyList only. The fallback cEnemy below is skipped when an entry for
            // the id already exists.
            if (enemyList.Contains(id) == false) enemyList.Add(id);

            if (getMissionEnemy(id) == null)
            {
                Logger.warning("no " + id + " in missionEnemy");
                m_missionEnemy.Add(new cEnemy(id));
            }
        }

        /// <summary>
        /// Appends one cBoss per server boss with no deduplication, so calling it twice doubles the
        /// entries.
        /// </summary>
        public void setMissionBoss(List<Model.Boss> bossList)
        {
            foreach (var item in bossList)
            {
                m_missionBoss.Add(new cBoss(item));
            }
        }

        public void setMissionEnemy(List<Model.Enemy> enemyList)
        {
            foreach (var item in enemyList)
            {
                m_missionEnemy.Add(new cEnemy(item));
            }
        }

        /// <summary>
        /// Looks up the current duelBoss. It returns null while duelBoss is None, unless a cBoss
        /// with id None exists in the list.
        /// </summary>
        public cBoss getMissionBoss()
        {
            return getMissionBoss(duelBoss);
        }

        /// <summary>
        /// Linear search that returns the first cBoss with a matching id.
        /// </summary>
        public cBoss getMissionBoss(eDuelBoss id)
        {
            if (m_missionBoss != null)
            {
                foreach (var item in m_missionBoss)
                {
                    if (item.id == id)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up a server target id, first as a boss enum value and then as a table id. The
        /// string is parsed with -1 as the fallback value.
        /// </summary>
        public cBoss getMissionBoss(string tableId)
        {
            // The same parsed number is used for both the enum cast and the tableId comparison.
            var tableId_i = cMisc.longParse(tableId, -1);
            var data_id = (eDuelBoss)tableId_i;
            if (cGM.isLegal(data_id))
            {
                foreach (var item in m_missionBoss)
                {
                    if (item.id == data_id)
                    {
                        return item;
                    }
                }
            }

            // Runs when the id is not a legal enum or no entry has that enum id. It compares
            // against each entry's tableId.
            foreach (var item in m_missionBoss)
            {
                if (item.tableId == tableId_i)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search that returns the first cEnemy with a matching id.
        /// </summary>
        public cEnemy getMissionEnemy( eChaseEnemy id )
        {
            if ( m_missionEnemy != null )
            {
                foreach ( var item in m_missionEnemy )
                {
                    if ( item.id == id )
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Enemy counterpart of getMissionBoss(string): it tries the enum id first, then falls back
        /// to tableId.
        /// </summary>
        public cEnemy getMissionEnemy(string tableId)
        {
            var tableId_i = cMisc.longParse( tableId, -1 );
            var data_id = ( eChaseEnemy )tableId_i;
            if ( cGM.isLegal( data_id ) )
            {
                foreach ( var item in m_missionEnemy )
                {
                    if ( item.id == data_id )
                    {
                        return item;
                    }
                }
            }

            foreach ( var item in m_missionEnemy )
            {
                if ( item.tableId == tableId_i )
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a new array copied from the list, so changes to the array do not touch
        /// m_missionEnemy.
        /// </summary>
        public cEnemy[] getMissionEnemyList()
        {
            if ( m_missionEnemy == null ) return null;
            return m_missionEnemy.ToArray();
        }

        /// <summary>
        /// Takes the flag from the server mission when it decodes to 1, 2 or 3, otherwise from the
        /// table entry, and otherwise returns None.
        /// </summary>
        eMissionDemoFlag getDemoFlag()
        {
            if (m_mission != null)
            {
                // Reads the third and fourth groups of four decimal digits counting from the
                // right. For example, 20000 / 10000 % 10000 gives 2, which is Final. A value below
                // 10000 gives 0 and falls through.
                int flag = (int)(m_mission.DemoOnStart / 10000 % 10000);
                switch (flag)
                {
                    case 1: return eMissionDemoFlag.MissionStart;
                    case 2: return eMissionDemoFlag.Final;
                    case 3: return eMissionDemoFlag.None;
                }
            }
            if (m_info != null)
            {
                return m_info.m_DemoFlag;
            }
            return eMissionDemoFlag.None;
        }

        public cEscort getMissionEscort()
        {
            return m_missionEscort;
        }

        /// <summary>
        /// Builds an empty instance on first access if none exists.
        /// </summary>
        public static cMissionData instance
        {
            get
            {
                if (s_inst == null)
                {
                    // Create(int) with id 0 only constructs and sets the id, so getters that read
                    // m_info or m_clearReward need a full Create first.
                    Create(0);
                }
                return s_inst;
            }
        }

        /// <summary>
        /// Drops the instance, and the next read of instance builds a fresh empty one.
        /// </summary>
        public static void Destroy()
        {
            s_inst = null;
        }

        /// <summary>
        /// Builds from a table entry. A null entry means the one currently selected in
        /// cMissionSelect is used.
        /// </summary>
        public static void Create(cMissionInformation info)
        {
            if (info == null)
            {
                var table = cMissionSelect.m_MissionTable;
                int i = cMissionSelect.m_SelectId;
                // Keeps the selection inside the table. For example, a selection of 7 with 5
                // entries reads entry 4.
                i = Mathf.Clamp(i, 0, table.Length - 1);
                info = table[i];
            }
            s_inst = new cMissionData();
            s_inst.init(info, false);
        }

        /// <summary>
        /// Builds from server data only, so stage names, rewards and weak points stay unset.
        /// </summary>
        public static void Create(Mission mission)
        {
            s_inst = new cMissionData();
            s_inst.init(mission);
        }

        /// <summary>
        /// Server data goes first, then the table. overwrite = true keeps the server clearCount,
        /// and mapID stays at the value from the server theme unless that is zero.
        /// </summary>
        public static void Create(Mission mission, cMissionInformation info)
        {
            s_inst = new cMissionData();
            s_inst.init(mission);
            // This call replaces assetName, goal and chaseGoalEnemy with the table's values.
            s_inst.init(info, true);
        }

        /// <summary>
        /// Creates an instance with the id set and no other initialization. instance uses it with
        /// 0.
        /// </summary>
        public static void Create(int id)
        {
            s_inst = new cMissionData();
            s_inst.id = id;
        }

    }
}
