/*
 * Holds the course layouts for chase play as static tables of cChaseItem rows, one table per
 * eEntryKind, and converts an item's eItemKind into a group or a numeric boss, escort or enemy id.
 * Each lookup method switches on eEntryKind to pick _data, _jumpData or _driftData, then indexes a
 * row and an item within it. The id helpers read the enum member's name as a string, so the
 * spelling of each eItemKind name carries its number and its group. The tables are public, static
 * and mutable, and VersionUp rewrites item kinds in place, so every reader of a row sees any
 * change made through GetData or VersionUp.
 */
using UnityEngine;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
    /// <summary>
    /// Each instance is one placed entry: a kind, integer grid coordinates m_X and m_Z, and two
    /// extra integers m_Delay and m_Target. This class stores m_Delay and m_Target as given and
    /// never reads them itself.
    /// </summary>
    public class cChaseItem
    {
        /// <summary>
        /// Selects which static table the lookup methods read: NORMAL reads _data, JUMP reads
        /// _jumpData and DRIFT reads _driftData. A value cast from outside these three makes
        /// GetLength, GetDataLength and GetMaxZ return 0 and makes GetData return _data[0][0].
        /// </summary>
        public enum eEntryKind
        {
            NORMAL = 0,
            JUMP,
            DRIFT,
        }

        /// <summary>
        /// Not readonly: VersionUp replaces legacy kinds here after construction.
        /// </summary>
        public cChaseItem.eItemKind m_ItemKind;
        /// <summary>
        /// Not read in this class. GetMaxZ reads only m_Z.
        /// </summary>
        public int m_X;
        public int m_Z;
		public int m_Delay;
        /// <summary>
        /// Set to -1 by the two shorter constructors, so -1 marks an entry built without an
        /// explicit target.
        /// </summary>
        public int m_Target;

        /// <summary>
        /// Fills m_Delay with 0 and m_Target with -1. For example, (ENERGY01, 0, 1) yields delay 0
        /// and target -1.
        /// </summary>
        public cChaseItem (cChaseItem.eItemKind _item, int _x, int _z)
        {
            m_ItemKind = _item;
            m_X = _x;
            m_Z = _z;
            m_Delay = 0;
            m_Target = -1;
        }

        /// <summary>
        /// Like the three-argument form, but it keeps the given delay. m_Target still defaults to
        /// -1.
        /// </summary>
        public cChaseItem (cChaseItem.eItemKind _item, int _x, int _z, int _delay)
        {
            m_ItemKind = _item;
            m_X = _x;
            m_Z = _z;
            m_Delay = _delay;
            m_Target = -1;
        }

        /// <summary>
        /// The only constructor that sets every field from its arguments. In _data, SET_VAR_000
        /// uses it with delay 500 and target 20.
        /// </summary>
        public cChaseItem (cChaseItem.eItemKind _item, int _x, int _z, int _delay, int _target)
        {
            m_ItemKind = _item;
            m_X = _x;
            m_Z = _z;
            m_Delay = _delay;
            m_Target = _target;
        }

        /// <summary>
        /// Row 0 holds a single NONE entry at x 2, z 20, which is the same as the only row of
        /// _jumpData. Row 1 starts with BOSS061, followed by a GROUP2_START/GROUP2_END pair. That
        /// pair encloses two GROUP1_START/GROUP1_END blocks, and each block holds SET_VAR_000,
        /// SET_VAR_001 and ENEMY_072_01. The start and end markers must stay paired and nested in
        /// this order when entries are added.
        /// </summary>
        public static cChaseItem[][] _data = new cChaseItem[][]{new cChaseItem[]{new cChaseItem(eItemKind.NONE, 2, 20)}, new cChaseItem[]{new cChaseItem(eItemKind.BOSS061, 0, 0, 0), new cChaseItem(eItemKind.GROUP2_START, 2, 50), new cChaseItem(eItemKind.GROUP1_START, 0, 0), new cChaseItem(eItemKind.SET_VAR_000, 300, 300, 500, 20), new cChaseItem(eItemKind.SET_VAR_001, 1000, 0), new cChaseItem(eItemKind.ENEMY_072_01, 0, 0, 0, 40), new cChaseItem(eItemKind.GROUP1_END, 0, 0), new cChaseItem(eItemKind.GROUP1_START, 0, 0), new cChaseItem(eItemKind.SET_VAR_000, 300, 300, 300, 30), new cChaseItem(eItemKind.SET_VAR_001, 1000, 0), new cChaseItem(eItemKind.ENEMY_072_01, 30, 0, 0, 80), new cChaseItem(eItemKind.GROUP1_END, 0, 0), new cChaseItem(eItemKind.GROUP2_END, 0, 0)}};

        /// <summary>
        /// One row holding one NONE entry, so GetLength(JUMP) is 1 and GetMaxZ(JUMP, 0) is 20.
        /// </summary>
        public static cChaseItem[][] _jumpData = new cChaseItem[][]{new cChaseItem[]{new cChaseItem(eItemKind.NONE, 2, 20)}};

        /// <summary>
        /// Two rows of 38 ENERGY01 entries each, two per z step for z 1 through 19. Row 0 places
        /// the two entries in fixed columns at x 0 and x 4. Row 1 places them at neighbouring x
        /// values that step from 0-1 up to 4-5 and back down, then repeat. Both rows end at z 19,
        /// which is the value GetMaxZ returns for them.
        /// </summary>
        public static cChaseItem[][] _driftData = new cChaseItem[][]{new cChaseItem[]{new cChaseItem(eItemKind.ENERGY01, 0, 1), new cChaseItem(eItemKind.ENERGY01, 4, 1), new cChaseItem(eItemKind.ENERGY01, 0, 2), new cChaseItem(eItemKind.ENERGY01, 4, 2), new cChaseItem(eItemKind.ENERGY01, 0, 3), new cChaseItem(eItemKind.ENERGY01, 4, 3), new cChaseItem(eItemKind.ENERGY01, 0, 4), new cChaseItem(eItemKind.ENERGY01, 4, 4), new cChaseItem(eItemKind.ENERGY01, 0, 5), new cChaseItem(eItemKind.ENERGY01, 4, 5), new cChaseItem(eItemKind.ENERGY01, 0, 6), new cChaseItem(eItemKind.ENERGY01, 4, 6), new cChaseItem(eItemKind.ENERGY01, 0, 7), new cChaseItem(eItemKind.ENERGY01, 4, 7), new cChaseItem(eItemKind.ENERGY01, 0, 8), new cChaseItem(eItemKind.ENERGY01, 4, 8), new cChaseItem(eItemKind.ENERGY01, 0, 9), new cChaseItem(eItemKind.ENERGY01, 4, 9), new cChaseItem(eItemKind.ENERGY01, 0, 10), new cChaseItem(eItemKind.ENERGY01, 4, 10), new cChaseItem(eItemKind.ENERGY01, 0, 11), new cChaseItem(eItemKind.ENERGY01, 4, 11), new cChaseItem(eItemKind.ENERGY01, 0, 12), new cChaseItem(eItemKind.ENERGY01, 4, 12), new cChaseItem(eItemKind.ENERGY01, 0, 13), new cChaseItem(eItemKind.ENERGY01, 4, 13), new cChaseItem(eItemKind.ENERGY01, 0, 14), new cChaseItem(eItemKind.ENERGY01, 4, 14), new cChaseItem(eItemKind.ENERGY01, 0, 15), new cChaseItem(eItemKind.ENERGY01, 4, 15), new cChaseItem(eItemKind.ENERGY01, 0, 16), new cChaseItem(eItemKind.ENERGY01, 4, 16), new cChaseItem(eItemKind.ENERGY01, 0, 17), new cChaseItem(eItemKind.ENERGY01, 4, 17), new cChaseItem(eItemKind.ENERGY01, 0, 18), new cChaseItem(eItemKind.ENERGY01, 4, 18), new cChaseItem(eItemKind.ENERGY01, 0, 19), new cChaseItem(eItemKind.ENERGY01, 4, 19)}, new cChaseItem[]{new cChaseItem(eItemKind.ENERGY01, 0, 1), new cChaseItem(eItemKind.ENERGY01, 1, 1), new cChaseItem(eItemKind.ENERGY01, 1, 2), new cChaseItem(eItemKind.ENERGY01, 2, 2), new cChaseItem(eItemKind.ENERGY01, 2, 3), new cChaseItem(eItemKind.ENERGY01, 3, 3), new cChaseItem(eItemKind.ENERGY01, 3, 4), new cChaseItem(eItemKind.ENERGY01, 4, 4), new cChaseItem(eItemKind.ENERGY01, 4, 5), new cChaseItem(eItemKind.ENERGY01, 5, 5), new cChaseItem(eItemKind.ENERGY01, 3, 6), new cChaseItem(eItemKind.ENERGY01, 4, 6), new cChaseItem(eItemKind.ENERGY01, 2, 7), new cChaseItem(eItemKind.ENERGY01, 3, 7), new cChaseItem(eItemKind.ENERGY01, 1, 8), new cChaseItem(eItemKind.ENERGY01, 2, 8), new cChaseItem(eItemKind.ENERGY01, 0, 9), new cChaseItem(eItemKind.ENERGY01, 1, 9), new cChaseItem(eItemKind.ENERGY01, 1, 10), new cChaseItem(eItemKind.ENERGY01, 2, 10), new cChaseItem(eItemKind.ENERGY01, 2, 11), new cChaseItem(eItemKind.ENERGY01, 3, 11), new cChaseItem(eItemKind.ENERGY01, 3, 12), new cChaseItem(eItemKind.ENERGY01, 4, 12), new cChaseItem(eItemKind.ENERGY01, 4, 13), new cChaseItem(eItemKind.ENERGY01, 5, 13), new cChaseItem(eItemKind.ENERGY01, 3, 14), new cChaseItem(eItemKind.ENERGY01, 4, 14), new cChaseItem(eItemKind.ENERGY01, 2, 15), new cChaseItem(eItemKind.ENERGY01, 3, 15), new cChaseItem(eItemKind.ENERGY01, 1, 16), new cChaseItem(eItemKind.ENERGY01, 2, 16), new cChaseItem(eItemKind.ENERGY01, 0, 17), new cChaseItem(eItemKind.ENERGY01, 1, 17), new cChaseItem(eItemKind.ENERGY01, 1, 18), new cChaseItem(eItemKind.ENERGY01, 2, 18), new cChaseItem(eItemKind.ENERGY01, 2, 19), new cChaseItem(eItemKind.ENERGY01, 3, 19)}};

        /// <summary>
        /// GetItemGroup reaches the ENEMY_nnn members by name through Enum.Parse, not by numeric
        /// value. Each of these names must therefore match the first nine characters of the
        /// corresponding eItemKind names exactly, and renaming one makes the parse fail for those
        /// kinds.
        /// </summary>
        public enum eItemGroup: int
        {
            NONE = 0,
            ENERGY,
            FEVERGEAR,
            ITEMBOX,
            ARTSCORE,
            FENCE,
            SET_VAR,
            ENEMY_001,
            ENEMY_002,
            ENEMY_003,
            ENEMY_004,
            ENEMY_005,
            ENEMY_006,
            ENEMY_007,
            ENEMY_008,
            ENEMY_009,
            ENEMY_010,
            ENEMY_011,
            ENEMY_012,
            ENEMY_013,
            ENEMY_014,
            ENEMY_015,
            ENEMY_016,
            ENEMY_017,
            ENEMY_018,
            ENEMY_019,
            ENEMY_020,
            ENEMY_021,
            ENEMY_022,
            ENEMY_023,
            ENEMY_024,
            ENEMY_025,
            ENEMY_026,
            ENEMY_027,
            ENEMY_028,
            ENEMY_029,
            ENEMY_030,
            ENEMY_031,
            ENEMY_032,
            ENEMY_033,
            ENEMY_034,
            ENEMY_035,
            ENEMY_036,
            ENEMY_037,
            ENEMY_038,
            ENEMY_039,
            ENEMY_040,
            ENEMY_041,
            ENEMY_042,
            ENEMY_043,
            ENEMY_044,
            ENEMY_045,
            ENEMY_046,
            ENEMY_047,
            ENEMY_048,
            ENEMY_049,
            ENEMY_050,
            ENEMY_051,
            ENEMY_052,
            ENEMY_053,
            ENEMY_054,
            ENEMY_055,
            ENEMY_056,
            ENEMY_057,
            ENEMY_058,
            ENEMY_059,
            ENEMY_060,
            ENEMY_061,
            ENEMY_062,
            ENEMY_063,
            ENEMY_064,
            ENEMY_065,
            ENEMY_066,
            ENEMY_067,
            ENEMY_068,
            ENEMY_069,
            ENEMY_070,
            ENEMY_071,
            ENEMY_072,
            ENEMY_073,
            ENEMY_074,
            ENEMY_075,
            ENEMY_076,
            ENEMY_077,
            ENEMY_078,
            ENEMY_079,
            ENEMY_080,
            ENEMY_081,
            ENEMY_082,
            ENEMY_083,
            ENEMY_084,
            ENEMY_085,
            ENEMY_086,
            ENEMY_087,
            ENEMY_088,
            ENEMY_089,
            ENEMY_090,
            ENEMY_091,
            /// <summary>
            /// Returned only for GROUP_START and GROUP_END. The numbered GROUP1 and GROUP2 markers
            /// fall through to NONE.
            /// </summary>
            GROUP,
            /// <summary>
            /// Returned for every kind whose name is exactly "BOSS" plus three digits, such as
            /// BOSS061.
            /// </summary>
            BOSS_APPEAR,
            BOSS_MOVE,
            BOSS_ATK,
            ESCORT_APPEAR,
        }

        /// <summary>
        /// Members take implicit sequential values from NONE = 0. Inserting a member anywhere but
        /// the end therefore changes the underlying value of every member after it. Three name
        /// patterns are parsed as text elsewhere in this class: BOSSnnn, ESCORTnnn and
        /// ENEMY_nnn_xx. The listed ids have gaps; for example, there are no ENEMY_066, ENEMY_067
        /// or BOSS016 kinds.
        /// </summary>
        public enum eItemKind : int
        {
            NONE = 0,
            /// <summary>
            /// ENERGY00, ENERGY01 and ENERGY01H are grouped as ENERGY. ENERGY02, ENERGY03 and
            /// ENERGY03H are grouped as FEVERGEAR.
            /// </summary>
            ENERGY00,
            ENERGY01,
            ENERGY02,
            ENERGY03,
            ENERGY01H,
            ENERGY03H,
            ITEMBOX01,
            ITEMBOX02,
            ITEMBOX03,
            ARTSCORE01,
            ARTSCORE02,
            ARTSCORE03,
            FENCE01,
            FENCE02,
            FENCE03,
            FENCE04,
            FENCE05,
            FENCE06,
            FENCE07,
            GOAL01,
            TEXT_BOX,
            TEXT_BOX_WAIT,
            FINGER_ICON,
            SET_VAR_000,
            SET_VAR_001,
            SET_VAR_002,
            SET_VAR_003,
            ENEMY_001_01,
            ENEMY_001_02,
            ENEMY_001_03,
            ENEMY_001_04,
            ENEMY_002_01,
            ENEMY_002_02,
            ENEMY_002_03,
            ENEMY_002_04,
            ENEMY_003_01,
            ENEMY_003_02,
            ENEMY_003_03,
            ENEMY_003_04,
            ENEMY_004_01,
            ENEMY_004_02,
            ENEMY_004_03,
            ENEMY_004_04,
            ENEMY_005_01,
            ENEMY_005_02,
            ENEMY_005_03,
            ENEMY_005_04,
            ENEMY_006_01,
            ENEMY_006_02,
            ENEMY_006_03,
            ENEMY_006_04,
            ENEMY_007_01,
            ENEMY_007_02,
            ENEMY_007_03,
            ENEMY_007_04,
            ENEMY_007_05,
            ENEMY_008_01,
            ENEMY_008_02,
            ENEMY_008_03,
            ENEMY_008_04,
            ENEMY_008_05,
            ENEMY_009_01,
            ENEMY_009_02,
            ENEMY_009_03,
            ENEMY_009_04,
            ENEMY_009_05,
            ENEMY_010_01,
            ENEMY_010_02,
            ENEMY_010_03,
            ENEMY_010_04,
            ENEMY_010_05,
            ENEMY_011_01,
            ENEMY_011_02,
            ENEMY_011_03,
            ENEMY_011_04,
            ENEMY_012_01,
            ENEMY_012_02,
            ENEMY_012_03,
            ENEMY_012_04,
            ENEMY_013_01,
            ENEMY_013_02,
            ENEMY_013_03,
            ENEMY_013_04,
            ENEMY_014_01,
            ENEMY_014_02,
            ENEMY_014_03,
            ENEMY_014_04,
            ENEMY_014_05,
            ENEMY_015_01,
            ENEMY_015_02,
            ENEMY_015_03,
            ENEMY_015_04,
            ENEMY_016_01,
            ENEMY_016_02,
            ENEMY_016_03,
            ENEMY_016_04,
            ENEMY_017_01,
            ENEMY_017_02,
            ENEMY_017_03,
            ENEMY_017_04,
            ENEMY_018_01,
            ENEMY_018_02,
            ENEMY_018_03,
            ENEMY_018_04,
            ENEMY_019_01,
            ENEMY_019_02,
            ENEMY_019_03,
            ENEMY_019_04,
            ENEMY_020_01,
            ENEMY_020_02,
            ENEMY_020_03,
            ENEMY_020_04,
            ENEMY_021_01,
            ENEMY_021_02,
            ENEMY_021_03,
            ENEMY_021_04,
            ENEMY_022_01,
            ENEMY_022_02,
            ENEMY_022_03,
            ENEMY_022_04,
            ENEMY_023_01,
            ENEMY_023_02,
            ENEMY_023_03,
            ENEMY_023_04,
            ENEMY_024_01,
            ENEMY_024_02,
            ENEMY_024_03,
            ENEMY_024_04,
            ENEMY_024_05,
            ENEMY_025_01,
            ENEMY_025_02,
            ENEMY_025_03,
            ENEMY_025_04,
            ENEMY_025_05,
            ENEMY_026_01,
            ENEMY_026_02,
            ENEMY_026_03,
            ENEMY_026_04,
            ENEMY_027_01,
            ENEMY_027_02,
            ENEMY_027_03,
            ENEMY_027_04,
            ENEMY_028_01,
            ENEMY_028_02,
            ENEMY_028_03,
            ENEMY_028_04,
            ENEMY_029_01,
            ENEMY_029_02,
            ENEMY_029_03,
            ENEMY_029_04,
            ENEMY_030_01,
            ENEMY_030_02,
            ENEMY_030_03,
            ENEMY_030_04,
            ENEMY_031_01,
            ENEMY_031_02,
            ENEMY_031_03,
            ENEMY_031_04,
            ENEMY_032_01,
            ENEMY_032_02,
            ENEMY_032_03,
            ENEMY_032_04,
            ENEMY_033_01,
            ENEMY_033_02,
            ENEMY_033_03,
            ENEMY_033_04,
            ENEMY_034_01,
            ENEMY_034_02,
            ENEMY_034_03,
            ENEMY_034_04,
            ENEMY_035_01,
            ENEMY_035_02,
            ENEMY_035_03,
            ENEMY_035_04,
            ENEMY_036_01,
            ENEMY_036_02,
            ENEMY_036_03,
            ENEMY_036_04,
            ENEMY_037_01,
            ENEMY_037_02,
            ENEMY_037_03,
            ENEMY_037_04,
            ENEMY_038_01,
            ENEMY_038_02,
            ENEMY_038_03,
            ENEMY_038_04,
            ENEMY_039_01,
            ENEMY_039_02,
            ENEMY_039_03,
            ENEMY_039_04,
            ENEMY_040_01,
            ENEMY_040_02,
            ENEMY_040_03,
            ENEMY_040_04,
            ENEMY_041_01,
            ENEMY_041_02,
            ENEMY_041_03,
            ENEMY_041_04,
            ENEMY_042_01,
            ENEMY_042_02,
            ENEMY_042_03,
            ENEMY_042_04,
            ENEMY_043_01,
            ENEMY_043_02,
            ENEMY_043_03,
            ENEMY_043_04,
            ENEMY_044_01,
            ENEMY_044_02,
            ENEMY_044_03,
            ENEMY_044_04,
            ENEMY_045_01,
            ENEMY_045_02,
            ENEMY_045_03,
            ENEMY_045_04,
            ENEMY_046_01,
            ENEMY_046_02,
            ENEMY_046_03,
            ENEMY_046_04,
            ENEMY_047_01,
            ENEMY_047_02,
            ENEMY_047_03,
            ENEMY_047_04,
            ENEMY_048_01,
            ENEMY_048_02,
            ENEMY_048_03,
            ENEMY_048_04,
            ENEMY_049_01,
            ENEMY_049_02,
            ENEMY_049_03,
            ENEMY_049_04,
            ENEMY_050_01,
            ENEMY_050_02,
            ENEMY_050_03,
            ENEMY_050_04,
            ENEMY_051_01,
            ENEMY_051_02,
            ENEMY_051_03,
            ENEMY_051_04,
            ENEMY_052_01,
            ENEMY_052_02,
            ENEMY_052_03,
            ENEMY_052_04,
            ENEMY_053_01,
            ENEMY_053_02,
            ENEMY_053_03,
            ENEMY_053_04,
            ENEMY_054_01,
            ENEMY_054_02,
            ENEMY_054_03,
            ENEMY_054_04,
            ENEMY_055_01,
            ENEMY_055_02,
            ENEMY_055_03,
            ENEMY_055_04,
            ENEMY_056_01,
            ENEMY_056_02,
            ENEMY_056_03,
            ENEMY_056_04,
            ENEMY_057_01,
            ENEMY_057_02,
            ENEMY_057_03,
            ENEMY_057_04,
            ENEMY_058_01,
            ENEMY_058_02,
            ENEMY_058_03,
            ENEMY_058_04,
            ENEMY_059_01,
            ENEMY_059_02,
            ENEMY_059_03,
            ENEMY_059_04,
            ENEMY_060_01,
            ENEMY_060_02,
            ENEMY_060_03,
            ENEMY_060_04,
            ENEMY_061_01,
            ENEMY_061_02,
            ENEMY_061_03,
            ENEMY_061_04,
            ENEMY_062_01,
            ENEMY_062_02,
            ENEMY_062_03,
            ENEMY_062_04,
            ENEMY_063_01,
            ENEMY_063_02,
            ENEMY_063_03,
            ENEMY_063_04,
            ENEMY_064_01,
            ENEMY_064_02,
            ENEMY_064_03,
            ENEMY_064_04,
            ENEMY_065_01,
            ENEMY_065_02,
            ENEMY_065_03,
            ENEMY_065_04,
            ENEMY_068_01,
            ENEMY_068_02,
            ENEMY_068_03,
            ENEMY_068_04,
            ENEMY_069_01,
            ENEMY_069_02,
            ENEMY_069_03,
            ENEMY_069_04,
            ENEMY_070_01,
            ENEMY_070_02,
            ENEMY_070_03,
            ENEMY_070_04,
            ENEMY_071_01,
            ENEMY_071_02,
            ENEMY_071_03,
            ENEMY_071_04,
            ENEMY_072_01,
            ENEMY_072_02,
            ENEMY_072_03,
            ENEMY_072_04,
            ENEMY_073_01,
            ENEMY_073_02,
            ENEMY_073_03,
            ENEMY_073_04,
            ENEMY_074_01,
            ENEMY_074_02,
            ENEMY_074_03,
            ENEMY_074_04,
            ENEMY_075_01,
            ENEMY_075_02,
            ENEMY_075_03,
            ENEMY_075_04,
            ENEMY_076_01,
            ENEMY_076_02,
            ENEMY_076_03,
            ENEMY_076_04,
            ENEMY_077_01,
            ENEMY_077_02,
            ENEMY_077_03,
            ENEMY_077_04,
            ENEMY_078_01,
            ENEMY_078_02,
            ENEMY_078_03,
            ENEMY_078_04,
            ENEMY_079_01,
            ENEMY_079_02,
            ENEMY_079_03,
            ENEMY_079_04,
            ENEMY_080_01,
            ENEMY_080_02,
            ENEMY_080_03,
            ENEMY_080_04,
            ENEMY_084_01,
            ENEMY_084_02,
            ENEMY_084_03,
            ENEMY_084_04,
            /// <summary>
            /// These two-digit names do not fit the three-digit pattern. GetItemKind maps
            /// ENEMY_02_xx to ENEMY_007_xx and ENEMY_03_xx to ENEMY_004_xx.
            /// </summary>
            ENEMY_02_01,
            ENEMY_02_02,
            ENEMY_02_03,
            ENEMY_02_04,
            ENEMY_02_05,
            ENEMY_03_01,
            ENEMY_03_02,
            ENEMY_03_03,
            ENEMY_03_04,
            /// <summary>
            /// Only GROUP_START and GROUP_END map to eItemGroup.GROUP.
            /// </summary>
            GROUP_START,
            GROUP_END,
            GROUP1_START,
            GROUP1_END,
            GROUP2_START,
            GROUP2_END,
            GIMIC_START,
            GIMIC_END,
            BOSS_MOVE_A,
            BOSS_MOVE_B,
            BOSS_MOVE_C,
            BOSS_MOVE_D,
            BOSS_MOVE_E,
            BOSS_COURSE_A,
            BOSS_COURSE_B,
            BOSS_ATK_A,
            BOSS_ATK_B,
            BOSS_ATK_C,
            BOSS_ATK_D,
            BOSS_ATK_E,
            BOSS_ATK_F,
            BOSS_NEAR_ATK_A,
            BOSS_NEAR_ATK_B,
            BOSS_NEAR_ATK_C,
            BOSS_RESTART,
            BOSS001,
            BOSS002,
            BOSS003,
            BOSS004,
            BOSS005,
            BOSS006,
            BOSS007,
            BOSS008,
            BOSS009,
            BOSS010,
            BOSS011,
            BOSS012,
            BOSS013,
            BOSS014,
            BOSS015,
            BOSS017,
            BOSS018,
            BOSS019,
            BOSS020,
            BOSS021,
            BOSS022,
            BOSS023,
            BOSS024,
            BOSS025,
            BOSS026,
            BOSS027,
            BOSS028,
            BOSS029,
            BOSS030,
            BOSS031,
            BOSS032,
            BOSS033,
            BOSS034,
            BOSS035,
            BOSS036,
            BOSS037,
            BOSS038,
            BOSS039,
            BOSS040,
            BOSS041,
            BOSS042,
            BOSS043,
            BOSS044,
            BOSS045,
            BOSS046,
            BOSS047,
            BOSS048,
            BOSS049,
            BOSS050,
            BOSS051,
            BOSS052,
            BOSS053,
            BOSS054,
            BOSS055,
            BOSS056,
            BOSS057,
            BOSS058,
            BOSS059,
            BOSS060,
            BOSS061,
            BOSS062,
            BOSS063,
            BOSS064,
            BOSS065,
            BOSS066,
            BOSS067,
            BOSS068,
            BOSS069,
            BOSS070,
            BOSS071,
            BOSS072,
            BOSS073,
            BOSS074,
            BOSS075,
            BOSS076,
            BOSS077,
            BOSS078,
            BOSS079,
            BOSS080,
            /// <summary>
            /// ESCORT001 and ESCORT002 are nine characters long, so GetEscortId returns 1 and 2 for
            /// them. The ESCORT001_0n names are twelve characters, so GetEscortId returns 0 for
            /// them, although GetItemGroup still puts them in ESCORT_APPEAR.
            /// </summary>
            ESCORT001,
            ESCORT001_01,
            ESCORT001_02,
            ESCORT001_03,
            ESCORT002,
            /// <summary>
            /// These names are six characters, so GetBossId returns 0 and GetItemGroup returns NONE
            /// for them until GetItemKind maps them to three-digit bosses.
            /// </summary>
            BOSS01,
            BOSS02,
            BOSS03,
            BOSS04,
            FENCE08,
            FENCE09,
            FENCE10,
            FENCE11,
            FENCE12,
            FENCE13,
            FENCE14,
            FENCE15,
            FENCE16,
            BOSS081,
            BOSS082,
            BOSS083,
            BOSS084,
            BOSS085,
            BOSS086,
            BOSS087,
            BOSS088,
            ENEMY_081_01,
            ENEMY_081_02,
            ENEMY_081_03,
            ENEMY_081_04,
            ENEMY_082_01,
            ENEMY_082_02,
            ENEMY_082_03,
            ENEMY_082_04,
            ENEMY_083_01,
            ENEMY_083_02,
            ENEMY_083_03,
            ENEMY_083_04,
            ENEMY_085_01,
            ENEMY_085_02,
            ENEMY_085_03,
            ENEMY_085_04,
            ENEMY_086_01,
            ENEMY_086_02,
            ENEMY_086_03,
            ENEMY_086_04,
            ENEMY_087_01,
            ENEMY_087_02,
            ENEMY_087_03,
            ENEMY_087_04,
            ENEMY_088_01,
            ENEMY_088_02,
            ENEMY_088_03,
            ENEMY_088_04,
            ENEMY_089_01,
            ENEMY_089_02,
            ENEMY_089_03,
            ENEMY_089_04,
            ENEMY_090_01,
            ENEMY_090_02,
            ENEMY_090_03,
            ENEMY_090_04,
            ENEMY_091_01,
            ENEMY_091_02,
            ENEMY_091_03,
            ENEMY_091_04,
            TUTORIAL_SWIPE_UP,
            TUTORIAL_SWIPE_DOWN,
            TUTORIAL_TAP,
        }

        /// <summary>
        /// Maps each two-digit legacy kind to its current kind and returns every other kind
        /// unchanged. The numbers are not simply padded: BOSS03 becomes BOSS012 and BOSS04 becomes
        /// BOSS019. No mapped result is itself a case in the switch, so applying this twice gives
        /// the same result as applying it once.
        /// </summary>
        public static cChaseItem.eItemKind GetItemKind(cChaseItem.eItemKind kind)
        {
            switch (kind)
            {
                case cChaseItem.eItemKind.ENEMY_02_01:
                    return cChaseItem.eItemKind.ENEMY_007_01;
                case cChaseItem.eItemKind.ENEMY_02_02:
                    return cChaseItem.eItemKind.ENEMY_007_02;
                case cChaseItem.eItemKind.ENEMY_02_03:
                    return cChaseItem.eItemKind.ENEMY_007_03;
                case cChaseItem.eItemKind.ENEMY_02_04:
                    return cChaseItem.eItemKind.ENEMY_007_04;
                case cChaseItem.eItemKind.ENEMY_02_05:
                    return cChaseItem.eItemKind.ENEMY_007_05;
                case cChaseItem.eItemKind.ENEMY_03_01:
                    return cChaseItem.eItemKind.ENEMY_004_01;
                case cChaseItem.eItemKind.ENEMY_03_02:
                    return cChaseItem.eItemKind.ENEMY_004_02;
                case cChaseItem.eItemKind.ENEMY_03_03:
                    return cChaseItem.eItemKind.ENEMY_004_03;
                case cChaseItem.eItemKind.ENEMY_03_04:
                    return cChaseItem.eItemKind.ENEMY_004_04;
                case cChaseItem.eItemKind.BOSS01:
                    return cChaseItem.eItemKind.BOSS001;
                case cChaseItem.eItemKind.BOSS02:
                    return cChaseItem.eItemKind.BOSS002;
                case cChaseItem.eItemKind.BOSS03:
                    return cChaseItem.eItemKind.BOSS012;
                case cChaseItem.eItemKind.BOSS04:
                    return cChaseItem.eItemKind.BOSS019;
            }

            return kind;
        }

        /// <summary>
        /// Replaces the kind of each element in place through GetItemKind. Because it changes the
        /// elements rather than the array, the caller's array reference stays the same. A null
        /// array is skipped silently, but a null element throws NullReferenceException. Running it
        /// again on an upgraded row changes nothing.
        /// </summary>
        public static void VersionUp(ref cChaseItem[] data)
        {
            if(data == null)
            {
                return;
            }

            // The length is read once. The loop only writes into existing elements, so the length
            // cannot change during it.
            for(int i = 0, imax = data.Length; i < imax; i++)
            {
                data[i].m_ItemKind = cChaseItem.GetItemKind(data[i].m_ItemKind);
            }
        }

        /// <summary>
        /// Reads the boss number from the enum name. A name qualifies only if it is exactly seven
        /// characters long and starts with "BOSS". Characters 4 to 6 are then parsed, so BOSS061
        /// gives "061" and 61. Names such as BOSS_ATK_A (10 characters) and BOSS01 (6 characters)
        /// fail the length test and return 0.
        /// </summary>
        public static int GetBossId(cChaseItem.eItemKind kind)
        {
            string str = kind.ToString();
            if(str.Length == 7 && str.Substring(0, 4) == "BOSS")
            {
                return int.Parse(str.Substring(4, 3));
            }

            return 0;
        }

        /// <summary>
        /// Uses the same approach as GetBossId, with a nine-character length and an "ESCORT"
        /// prefix. ESCORT002 gives "002" and 2, and any other name returns 0.
        /// </summary>
        public static int GetEscortId(cChaseItem.eItemKind kind)
        {
            string str = kind.ToString();
            if (str.Length == 9 && str.Substring(0, 6) == "ESCORT")
            {
                return int.Parse(str.Substring(6, 3));
            }
            
            return 0;
        }

        /// <summary>
        /// Expects a number from GetBossId. It returns true only for 15, 16, 17, 18 and 61. For
        /// example, BOSS061 gives 61 and true, while a non-boss kind gives 0 and false.
        /// </summary>
        public static bool IsRaidBoss(int id)
        {
            return (15 <= id && id <= 18) || id == 61;
        }

        /// <summary>
        /// The length check keeps Substring(0, 6) in range for shorter names such as NONE.
        /// ENEMY_072_01 parses "072" as 72. For the legacy ENEMY_02_xx and ENEMY_03_xx names,
        /// characters 6 to 8 are "02_" or "03_", and int.Parse rejects these with a
        /// FormatException. Only names that have been through GetItemKind are three-digit names.
        /// </summary>
        public static int GetEnemyId(cChaseItem.eItemKind kind)
        {
            string str = kind.ToString();
            if(6 <= str.Length && str.Substring(0, 6) == "ENEMY_")
            {
                return int.Parse(str.Substring(6, 3));
            }

            return 0;
        }

        public static cChaseItem.eItemGroup GetItemGroup(cChaseItem.eItemKind kind)
        {
            string str = kind.ToString();
            if(6 <= str.Length && str.Substring(0, 6) == "ENEMY_")
            {
                // The enemy group comes from the name prefix. ENEMY_072_01 is cut to "ENEMY_072",
                // which parses to eItemGroup.ENEMY_072. Enum.Parse here is case-sensitive and
                // throws ArgumentException when no member matches, as happens with a legacy
                // "ENEMY_02_" prefix.
                cChaseItem.eItemGroup itemGroup = (cChaseItem.eItemGroup)System.Enum.Parse(typeof(cChaseItem.eItemGroup), str.Substring(0, 9));
                return itemGroup;
            }
            else if(str.Length == 7 && str.Substring(0, 4) == "BOSS")
            {
                // Uses the same seven-character "BOSS" test as GetBossId, so only BOSSnnn names
                // reach this return. BOSS_MOVE, BOSS_ATK and BOSS_RESTART kinds are longer and
                // fall through to the switch below.
                return cChaseItem.eItemGroup.BOSS_APPEAR;
            }

            // Kinds not listed below return NONE. These include NONE itself, GOAL01, TEXT_BOX,
            // TEXT_BOX_WAIT, FINGER_ICON, the GROUP1, GROUP2 and GIMIC markers, the TUTORIAL kinds
            // and BOSS01 to BOSS04.
            switch(kind)
            {
                case cChaseItem.eItemKind.ENERGY00:
                case cChaseItem.eItemKind.ENERGY01:
                case cChaseItem.eItemKind.ENERGY01H:
                    return cChaseItem.eItemGroup.ENERGY;
                case cChaseItem.eItemKind.ENERGY02:
                case cChaseItem.eItemKind.ENERGY03:
                case cChaseItem.eItemKind.ENERGY03H:
                    return cChaseItem.eItemGroup.FEVERGEAR;
                case cChaseItem.eItemKind.ITEMBOX01:
                case cChaseItem.eItemKind.ITEMBOX02:
                case cChaseItem.eItemKind.ITEMBOX03:
                    return cChaseItem.eItemGroup.ITEMBOX;
                case cChaseItem.eItemKind.ARTSCORE01:
                case cChaseItem.eItemKind.ARTSCORE02:
                case cChaseItem.eItemKind.ARTSCORE03:
                    return cChaseItem.eItemGroup.ARTSCORE;
                case cChaseItem.eItemKind.FENCE01:
                case cChaseItem.eItemKind.FENCE02:
                case cChaseItem.eItemKind.FENCE03:
                case cChaseItem.eItemKind.FENCE04:
                case cChaseItem.eItemKind.FENCE05:
                case cChaseItem.eItemKind.FENCE06:
                case cChaseItem.eItemKind.FENCE07:
                case cChaseItem.eItemKind.FENCE08:
                case cChaseItem.eItemKind.FENCE09:
                case cChaseItem.eItemKind.FENCE10:
                case cChaseItem.eItemKind.FENCE11:
                case cChaseItem.eItemKind.FENCE12:
                case cChaseItem.eItemKind.FENCE13:
                case cChaseItem.eItemKind.FENCE14:
                case cChaseItem.eItemKind.FENCE15:
                case cChaseItem.eItemKind.FENCE16:
                    return cChaseItem.eItemGroup.FENCE;
                case cChaseItem.eItemKind.SET_VAR_000:
                case cChaseItem.eItemKind.SET_VAR_001:
                case cChaseItem.eItemKind.SET_VAR_002:
                case cChaseItem.eItemKind.SET_VAR_003:
                    return cChaseItem.eItemGroup.SET_VAR;
                case cChaseItem.eItemKind.GROUP_START:
                case cChaseItem.eItemKind.GROUP_END:
                    return cChaseItem.eItemGroup.GROUP;
                // BOSS_COURSE_A and BOSS_COURSE_B belong to BOSS_MOVE together with the BOSS_MOVE
                // kinds.
                case cChaseItem.eItemKind.BOSS_MOVE_A:
                case cChaseItem.eItemKind.BOSS_MOVE_B:
                case cChaseItem.eItemKind.BOSS_MOVE_C:
                case cChaseItem.eItemKind.BOSS_MOVE_D:
                case cChaseItem.eItemKind.BOSS_MOVE_E:
                case cChaseItem.eItemKind.BOSS_COURSE_A:
                case cChaseItem.eItemKind.BOSS_COURSE_B:
                    return cChaseItem.eItemGroup.BOSS_MOVE;
                // BOSS_NEAR_ATK kinds and BOSS_RESTART are grouped with the BOSS_ATK kinds as
                // BOSS_ATK.
                case cChaseItem.eItemKind.BOSS_ATK_A:
                case cChaseItem.eItemKind.BOSS_ATK_B:
                case cChaseItem.eItemKind.BOSS_ATK_C:
                case cChaseItem.eItemKind.BOSS_ATK_D:
                case cChaseItem.eItemKind.BOSS_ATK_E:
                case cChaseItem.eItemKind.BOSS_ATK_F:
                case cChaseItem.eItemKind.BOSS_NEAR_ATK_A:
                case cChaseItem.eItemKind.BOSS_NEAR_ATK_B:
                case cChaseItem.eItemKind.BOSS_NEAR_ATK_C:
                case cChaseItem.eItemKind.BOSS_RESTART:
                    return cChaseItem.eItemGroup.BOSS_ATK;
                case cChaseItem.eItemKind.ESCORT001:
                case cChaseItem.eItemKind.ESCORT001_01:
                case cChaseItem.eItemKind.ESCORT001_02:
                case cChaseItem.eItemKind.ESCORT001_03:
                case cChaseItem.eItemKind.ESCORT002:
                    return cChaseItem.eItemGroup.ESCORT_APPEAR;
            }

            return cChaseItem.eItemGroup.NONE;
        }

        /// <summary>
        /// Returns the number of rows in the table that kind selects. With the tables as written,
        /// this is 2 for NORMAL, 1 for JUMP and 2 for DRIFT.
        /// </summary>
        public static int GetLength(cChaseItem.eEntryKind kind)
        {
            switch (kind)
            {
                case cChaseItem.eEntryKind.NORMAL:
                    return cChaseItem._data.Length;
                case cChaseItem.eEntryKind.JUMP:
                    return cChaseItem._jumpData.Length;
                case cChaseItem.eEntryKind.DRIFT:
                    return cChaseItem._driftData.Length;
            }

            return 0;
        }

        /// <summary>
        /// Returns the number of entries in one row. idx is not range-checked, so a value outside 0
        /// to GetLength(kind) - 1 throws IndexOutOfRangeException. For example,
        /// GetDataLength(DRIFT, 1) is 38 and GetDataLength(NORMAL, 1) is 13.
        /// </summary>
        public static int GetDataLength(cChaseItem.eEntryKind kind, int idx)
        {
            switch (kind)
            {
                case cChaseItem.eEntryKind.NORMAL:
                    return cChaseItem._data[idx].Length;
                case cChaseItem.eEntryKind.JUMP:
                    return cChaseItem._jumpData[idx].Length;
                case cChaseItem.eEntryKind.DRIFT:
                    return cChaseItem._driftData[idx].Length;
            }

            return 0;
        }

        /// <summary>
        /// Returns the m_Z of the row's last entry without scanning the row. DRIFT row 0 ends at
        /// (4, 19), giving 19, and NORMAL row 0 gives 20. NORMAL row 1 ends with GROUP2_END at z 0,
        /// so the result there is 0 even though GROUP2_START has z 50. An empty row would index -1
        /// and throw.
        /// </summary>
        public static int GetMaxZ(cChaseItem.eEntryKind kind, int idx)
        {
            switch (kind)
            {
                case cChaseItem.eEntryKind.NORMAL:
                    return cChaseItem._data[idx][cChaseItem._data[idx].Length - 1].m_Z;
                case cChaseItem.eEntryKind.JUMP:
                    return cChaseItem._jumpData[idx][cChaseItem._jumpData[idx].Length - 1].m_Z;
                case cChaseItem.eEntryKind.DRIFT:
                    return cChaseItem._driftData[idx][cChaseItem._driftData[idx].Length - 1].m_Z;
            }

            return 0;
        }

        /// <summary>
        /// Returns the table's own instance, not a copy, so changes to its fields are seen by every
        /// later lookup. Out-of-range idx or id throws. Only an eEntryKind outside the three
        /// handled values reaches the _data[0][0] fallback.
        /// </summary>
        public static cChaseItem GetData(cChaseItem.eEntryKind kind, int idx, int id)
        {
            switch (kind)
            {
                case cChaseItem.eEntryKind.NORMAL:
                    return cChaseItem._data[idx][id];
                case cChaseItem.eEntryKind.JUMP:
                    return cChaseItem._jumpData[idx][id];
                case cChaseItem.eEntryKind.DRIFT:
                    return cChaseItem._driftData[idx][id];
            }

            return cChaseItem._data[0][0];
        }

        /// <summary>
        /// Casts the boss number directly to eDuelBoss, so BOSS061 becomes the eDuelBoss whose
        /// underlying value is 61. The cast is unchecked: any positive id yields a value even if
        /// eDuelBoss names no member for it. Non-boss kinds give 0 and return eDuelBoss.None.
        /// </summary>
        public static GM.eDuelBoss GetDuelBoss(cChaseItem.eItemKind kind)
        {
            int id = cChaseItem.GetBossId(kind);
            if (0 < id)
            {
                return (eDuelBoss)id;
            }

            return eDuelBoss.None;
        }

        /// <summary>
        /// Follows the same path as GetDuelBoss using GetEscortId. ESCORT001 becomes
        /// (eChaseEscort)1, while the twelve-character ESCORT001_0n kinds and non-escort kinds
        /// return eChaseEscort.None.
        /// </summary>
        public static GM.eChaseEscort GetChaseEscort(cChaseItem.eItemKind kind)
        {
            int id = cChaseItem.GetEscortId(kind);
            if (0 < id)
            {
                return (eChaseEscort)id;
            }

            return eChaseEscort.None;
        }

        /// <summary>
        /// Follows the same path using GetEnemyId, so ENEMY_072_01 becomes (eChaseEnemy)72. The
        /// legacy two-digit names throw inside GetEnemyId before the cast is reached.
        /// </summary>
        public static GM.eChaseEnemy GetChaseEnemy(cChaseItem.eItemKind kind)
        {
            int id = cChaseItem.GetEnemyId(kind);
            if (0 < id)
            {
                return (eChaseEnemy)id;
            }

            return eChaseEnemy.None;
        }
    }
}
