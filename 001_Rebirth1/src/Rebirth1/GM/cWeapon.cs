/*
 * Holds the state of one weapon, set up either from the static weapon table with
 * initialize(eWeapon, int) or from a Rebirth1.Model.Weapon with initialize(Model.Weapon). Most
 * getters branch on m_weapon: when it is non-null they return values cached from the model, and
 * otherwise they look up or derive the value from cWeaponDB using m_ID and the current level.
 * Attack, combo count and materia pit counts come from per-weapon level thresholds in the table,
 * and the materia in adjacent pits are checked against connect rules. The constructor fills
 * neutral defaults, so skill values read as 1.0 until a model weapon overrides them.
 */
using UnityEngine;
using GameEnum;

namespace Rebirth1.GM
{
    public class cWeapon
    {
        private       eWeapon     m_ID;
        private       int         m_SerialNumber;
        private       int         m_Level;
        private       float       m_Speed;
        /// <summary>
        /// Bonus added to each table-derived materia ratio by getMateriaRatio; the model path
        /// ignores it.
        /// </summary>
        private       float       m_MateriaAdditionPower = 0.0f;
        /// <summary>
        /// Attack on the table path; addLevel and addAttack change it by increments instead of
        /// recomputing it, so added bonuses survive level-ups.
        /// </summary>
        private       long        m_Attack;
        /// <summary>
        /// Bit set with one bit per eMateriaFlag value.
        /// </summary>
        private       int         m_Flags;
        private const int         ELEMENT_SIZE = 10;
        private const int         SKILL_VALUE_SIZE = 22;
        private const int         MATERIA_PIT_MAX = 4;
        /// <summary>
        /// Per-skill multipliers indexed by (int)eWeaponSkill; every slot starts at 1.0, and slots
        /// 19 to 21 back the artemaParam properties.
        /// </summary>
        private       float[]     m_skillValue;
        private       int         m_Rarity = 1;
        /// <summary>
        /// Fixed four materia slots; callers reach them through filterPitIndex, which clamps the
        /// index.
        /// </summary>
        private       cMateria[]  m_Materias = new cMateria[ MATERIA_PIT_MAX ];
        private static int        m_TempSerial = 0;
        /// <summary>
        /// Source model; when it is non-null, the getters take their model branch and getSerial
        /// reports -1.
        /// </summary>
        private       Rebirth1.Model.Weapon m_weapon;
        private       string      m_name;
        private       eMateriaConnect m_connect;
        private       int         m_demoPat;
        private       int         m_maxPitNum;
        /// <summary>
        /// Per-pit ratios copied from the model by wep2MateriaRation; the model branch of
        /// getMateriaRatio reads them.
        /// </summary>
        private       float[]     m_materiaRation;
        private       int         m_availPitNum;
        public        int         limitPoint  { get; private set; }
        public        cAntiEnemies antiEnemies { get; private set; }
        public        bool        isArtema { get; private set; }
        public        float       artemaParam1 { get { return m_skillValue[ 19 ]; } }
        public        float       artemaParam2 { get { return m_skillValue[ 20 ]; } }
        public        float       artemaParam3 { get { return m_skillValue[ 21 ]; } }
        public long physicAtk { get; private set; }
        public long[] elementAtk { get; private set; }
        public string antiEnemyDescription
        {
            get
            {
                string desc = null;
                if (m_weapon != null) { desc = m_weapon.AntiEnemyDescription; }
                return desc;
            }
        }

        private void setAttack(long physic, long[] element)
        {
            // A null element array is replaced with a zeroed array of ELEMENT_SIZE entries, so
            // elementAtk is never null after this call.
            if (element == null) element = new long[ ELEMENT_SIZE ];
            physicAtk = physic;
            elementAtk = element;
        }

        /// <summary>
        /// Sets up a table-based weapon at level 1 with speed 1.0; cWeaponDB.deserialize must have
        /// run first, since attack and rarity come from the static table.
        /// </summary>
        public void  initialize( eWeapon id, int serial )
        {
            m_ID = id;
            m_SerialNumber = serial;
            m_Level        = 1;
            m_Speed        = 1.0f;
            m_Attack       = cWeaponDB.getInitialAttack( id );
            m_Rarity       = cWeaponDB.getRarity( id );
        }

        public eWeapon getID()            { return m_ID; }
        public int   getSerial()          { if (m_weapon != null) return -1; return m_SerialNumber; }
        public int   getLevel()           { return m_Level; }
        public void  addSpeed( float sp ) { m_Speed += sp; }
        public float getSpeed()           { return m_Speed; }
        public void  addAttack( long at ) { m_Attack += at; }
        public long  getAttack()          { return m_Attack; }
        /// <summary>
        /// Walks the unlock levels for combos 2, 3 and 4 in order. A zero threshold is skipped, and
        /// each threshold the weapon has reached sets the result to that combo count. With
        /// thresholds {5, 0, 20}, level 10 gives 2, level 20 gives 4 and any level below 5 gives 1.
        /// </summary>
        public int getMaxCombo()
        {
            if (m_weapon != null) return (int)m_weapon.AttackingCount;
            int[] lv   = { cWeaponDB.getCombo2Level(m_ID),cWeaponDB.getCombo3Level(m_ID),cWeaponDB.getCombo4Level(m_ID) };
            int   ret = 1;
            for( int i = 0; i < lv.Length; i++ ) {
                if( lv[i] == 0 )      continue;
                if( m_Level >= lv[i] ) ret = i + 2;
            }
            return ret;
        }
        public bool  checkFlag( eMateriaFlag flag )   {  return ( ( m_Flags & ( 1 << (int)flag ) ) != 0 );}

        /// <summary>
        /// Sets or clears only the bit at the flag's position and leaves the other flags as they
        /// are.
        /// </summary>
        public void  setFlag( eMateriaFlag flag,bool sw )
        {
            if( sw ) m_Flags |= (  1 << ( (int)flag & 31 ) );
            else     m_Flags &= ~( 1 << ( (int)flag & 31 ) );
        }
        public int   getRarity() { return m_Rarity; }
        public void  setRarity( int rarity ) { m_Rarity = rarity; }

        /// <summary>
        /// Adds only the gap between the interpolated attack at the next level and at the current
        /// one, so amounts added through addAttack are kept; if calcAtk gives 100 at level 1 and
        /// 120 at level 2, m_Attack grows by 20. At max level nothing changes.
        /// </summary>
        public void  addLevel()
        {
            if( isMaxLevel() ) return;  // 既にレベルmax

            long old_atk = calcAtk( m_ID,m_Level );
            long new_atk = calcAtk( m_ID,m_Level+1);
            m_Attack += new_atk - old_atk;

            m_Level++;
        }

        public void  addMateriaPower( float add )
        {
            m_MateriaAdditionPower += add;
        }

        public bool  isMaxLevel() { return getMaxLevel() <= m_Level; }

        /// <summary>
        /// The index goes through filterPitIndex, so an out-of-range index logs an error and the
        /// nearest valid pit is used.
        /// </summary>
        public cMateria getMateria    (int pit_index) { return m_Materias[ filterPitIndex(pit_index) ]; }
        public void     setMateria    (cMateria materia,int pit_index) { pit_index = filterPitIndex(pit_index); m_Materias[ pit_index ] = materia; }
        /// <summary>
        /// A pit is usable only when its index is below both the max pit count, capped at
        /// MATERIA_PIT_MAX, and the unlocked pit count.
        /// </summary>
        public bool     checkPitAvailable(int pit_index) {
            int pitNum = getMaxPitNumber();

            if( pitNum > MATERIA_PIT_MAX ) pitNum = MATERIA_PIT_MAX;// 念のため
            if( pit_index < 0 || pit_index >= pitNum ) return false;

            if( checkPitLock( pit_index ) ) return false;

            return true;
        }
        public bool     checkPitLock ( int pit_index ) {
            // Any pit at or past the unlocked count counts as locked, including indices beyond the
            // max pit count.
            if( pit_index >= getAvailablePitNumber() ) return true;

            return false;
        }

        /// <summary>
        /// Clamps the index into 0 to getMaxPitNumber()-1 and logs each correction; for example,
        /// index 5 on a weapon with three pits returns 2.
        /// </summary>
        public  int     filterPitIndex( int pit_index )
        {
            if( pit_index < 0 )                  { Logger.error("pit_index under:" + pit_index ); return 0; }
            if( pit_index >= getMaxPitNumber() ) { Logger.error("pit_index over:"  + pit_index ); return getMaxPitNumber()-1; }

            return pit_index;
        }

        public string  getName()
        {
            // Model weapons return the name localized in initialize; otherwise the localized key
            // from getName(int) is tried first, and the table name is the fallback when that
            // yields "?".
            if (m_weapon != null) return m_name;
            string nameKey = getName((int)m_ID);
            if (nameKey != "?") return nameKey;
            return cWeaponDB.getName(m_ID);
        }

        public static string getName(int id)
        {
            // Builds the key from the prefix "10", the id padded to three digits and the suffix
            // "01", so id 5 gives "1000501". A lookup result equal to the key is treated as
            // missing and becomes "?".
            string nameKey = "10" + id.ToString("d3") + "01";
            string name = Localization.Get(nameKey);
            if (nameKey != name) return name;
            return "?";
        }

        public short   getMaxLevel()
        { 
            if (m_weapon != null) return (short)m_weapon.LimitLevel;
            return cWeaponDB.getMaxLevel(m_ID);
        }
        public int     getInitialAttack()
        {
            return cWeaponDB.getInitialAttack( m_ID );
        }

        public int     getGrownAttack()
        {
            return cWeaponDB.getGrownAttack( m_ID );
        }

        public eMateriaConnect getConnect()
        {
            if (m_weapon != null) { return m_connect; };
            return cWeaponDB.getConnect( m_ID );
        }

        public int  getLimitBreakPattern()
        {
            // Model weapons use the pattern parsed from LimitBreakName by wep2DemoPat.
            if (m_weapon != null) { return m_demoPat; }
            return cWeaponDB.getDemoPattern( m_ID );
        }

        public string getLimitBreakNameKey()
        {
            // Table weapons build the key in the same padded form as getName(int), so pattern 2
            // gives "2000201"; model weapons return LimitBreakName as stored.
            if (m_weapon == null) { 
                string nameKey = "20" + getLimitBreakPattern().ToString("d3") + "01";
                return nameKey;
            }
            return m_weapon.LimitBreakName;
        }

        public int getAvailablePitNumber()
        {
            if (m_weapon != null){ return m_availPitNum; }
            // Counts the pits whose open level has been reached. Unlike getMaxCombo, a zero open
            // level stops the scan, so the pits after it are ignored. With open levels {1, 10, 0,
            // 30} at level 40, the result is 2.
            int[] lv   = { cWeaponDB.getMateriaOpenLevel01(m_ID),cWeaponDB.getMateriaOpenLevel02(m_ID),cWeaponDB.getMateriaOpenLevel03(m_ID),cWeaponDB.getMateriaOpenLevel04(m_ID) };
            int   ret = 0;
            for( int i = 0; i < lv.Length; i++ ) {
                if( lv[i] == 0 )      break;
                if( m_Level >= lv[i] ) ret = i + 1;
            }
            return ret;
        }

        public int getMaxPitNumber()
        {
            if (m_weapon != null) { return m_maxPitNum; }
            // Counts the leading pits that have a nonzero open level and a positive table ratio,
            // stopping at the first pit that lacks either; the current level plays no part.
            int[] lv   = { cWeaponDB.getMateriaOpenLevel01(m_ID),cWeaponDB.getMateriaOpenLevel02(m_ID),cWeaponDB.getMateriaOpenLevel03(m_ID),cWeaponDB.getMateriaOpenLevel04(m_ID) };
            int   ret = 0;
            for( int i=0; i < MATERIA_PIT_MAX;i++ ) {
                if( lv[i] == 0 )                     break;
                float  rate = cWeaponDB.getMateriaRatio( m_ID,i );
                if( rate <= 0.0f )                   break;
                ret++;
            }
            return ret;
        }

        public float getMateriaRatio(int index) {
            // Model weapons read the cached ratio and give 0 for an index outside it. Table
            // weapons add m_MateriaAdditionPower to the table ratio, and the table ratio is 0 for
            // indices outside 0 to 3.
            if (m_weapon != null)
            {
                if (index < 0 || index >= m_materiaRation.Length){ return 0.0f; }
                return m_materiaRation[index];
            }
            return cWeaponDB.getMateriaRatio(m_ID,index) + m_MateriaAdditionPower;     
        }

        public bool isAvailMateriaConnectA()
        {
            // Pair A is pits 0 and 1. The connect type must be OnePairA or TwoPairs, and at least
            // two pits must be unlocked, before the materia themselves are checked.
            switch( getConnect() ) {
            case eMateriaConnect.OnePairA:
            case eMateriaConnect.TwoPairs:
                break;
            default:
                return false;
            }

            if( getAvailablePitNumber() < 2 ) return false;

            return isAvailMateriaConnect( 0 );
        }

        public bool isAvailMateriaConnectB()
        {
            // Pair B is pits 2 and 3, so the connect type must be OnePairB or TwoPairs and all
            // four pits must be unlocked.
            switch( getConnect() ) {
            case eMateriaConnect.OnePairB:
            case eMateriaConnect.TwoPairs:
                break;
            default:
                return false;
            }

            if( getAvailablePitNumber() < 4 ) return false;

            return isAvailMateriaConnect( 2 );
        }

        private bool isAvailMateriaConnect( int idx )
        {
            // Both pits idx and idx+1 must hold materia. QUAKE and ALLAIZE may not be paired in
            // either order, and one side must be of kind CONNECT while the other is ATTACK_CURE.
            cMateria m1 = getMateria( idx );
            if( m1 == null ) return false;

            cMateria m2 = getMateria( idx+1 );
            if( m2 == null ) return false;

            eMateriaActionKind ak1 = m1.getMateriaActionKind();
            eMateriaActionKind ak2 = m2.getMateriaActionKind();

            eMateriaAction     a1  = m1.getMateriaAction();
            eMateriaAction     a2  = m2.getMateriaAction();
            if( a1 == eMateriaAction.QUAKE && a2 == eMateriaAction.ALLAIZE )     return false;
            if( a2 == eMateriaAction.QUAKE && a1 == eMateriaAction.ALLAIZE )     return false;

            if( ak1 == eMateriaActionKind.CONNECT && ak2 == eMateriaActionKind.ATTACK_CURE ) return true;
            if( ak2 == eMateriaActionKind.CONNECT && ak1 == eMateriaActionKind.ATTACK_CURE ) return true;

            return false;
        }

        public static long calcAtk( eWeapon id,int level )
        {
            // Interpolates linearly from the initial attack at level 1 to the grown attack at the
            // max level. With initial 100, grown 300 and max level 11, level 6 gives 200*5/10+100
            // = 200.
            long init_atk = cWeaponDB.getInitialAttack( id );
            long max_atk  = cWeaponDB.getGrownAttack  ( id );
            long sub      = max_atk - init_atk;
            long max_lv   = cWeaponDB.getMaxLevel( id ) - 1;
            long atk      = sub * ( level - 1 );

            // Dividing after the multiplication truncates only once; dividing the per-level step
            // first would lose the fraction at every level.
            atk  /= max_lv;
            atk  += init_atk;

            return atk;
        }

        public float getSkillValue( eWeaponSkill skill )
        {
            int idx = (int)skill;
            // An index outside the array returns 1.0, the same neutral value that unset slots
            // hold.
            if( idx < 0 || idx >= SKILL_VALUE_SIZE ) return 1.0f;
            return m_skillValue[ idx ];
        }

        public static eWeaponSkill getMateriaAttackSkill( Element element )
        {
            // Elements not listed here map to eWeaponSkill.None.
            switch( element ) {
            case Element.Fire:     return eWeaponSkill.FireMateriaAtkUp;
            case Element.Thunder:  return eWeaponSkill.ThunderMateriaAtkUp;
            case Element.Freeze:   return eWeaponSkill.FreezeMateriaAtkUp;
            case Element.Earth:    return eWeaponSkill.EarthMateriaAtkUp;
            case Element.Poison:   return eWeaponSkill.PoisonMateriaAtkUp;
            case Element.Gravity:  return eWeaponSkill.GravityMateriaAtkUp;
            case Element.Water:    return eWeaponSkill.WaterMateriaAtkUp;
            case Element.Air:      return eWeaponSkill.AirMateriaAtkUp;
            case Element.Holy:     return eWeaponSkill.HolyMateriaAtkUp;
            case Element.None:     return eWeaponSkill.NoneMateriaAtkUp;
            }
            return eWeaponSkill.None;
        }

        public cWeapon()
        {
            m_weapon = null;
            
            // Every skill multiplier is set to 1.0, the limit point to 1 and physical attack to
            // 100, with a zeroed element array, so the getters work before either initialize is
            // called.
            m_skillValue = new float[SKILL_VALUE_SIZE];
            for (int i = 0; i < SKILL_VALUE_SIZE; i++){ m_skillValue[i] = 1f; };
            isArtema   = false;
            limitPoint = 1;
            setAttack(100L, null);
            this.antiEnemies = new cAntiEnemies();
        }

        /// <summary>
        /// Copies the model into cached fields; from then on, every getter with an m_weapon branch
        /// returns these values instead of table lookups.
        /// </summary>
        public void initialize(Rebirth1.Model.Weapon wep)
        {
            Rebirth1_Debug.cDebug.Assert(wep != null);

            // m_weapon must be assigned before wep2DemoPat runs, because that method reads
            // LimitBreakName from m_weapon rather than from its parameter.
            m_weapon = wep;
            m_SerialNumber = -1;
            m_ID = wep2ID(wep);
            m_name = Localization.Get(wep.Name);
            m_Level = (int)wep.Level;
            m_Rarity = (int)wep.Rarity;
            m_connect = wep2Connect(wep);
            m_demoPat = wep2DemoPat(wep);
            m_maxPitNum = wep2MaxPitNum(wep);
            m_materiaRation = wep2MateriaRation(wep);
            m_availPitNum = (int)wep.UnlockMateriaSlotNum;
            // Divided by 100, so an AttackingSpeed of 120 becomes 1.2.
            m_Speed = wep.AttackingSpeed / 100f;
            // 武器のスキルを設定する。
            foreach (Rebirth1.Model.Weapon.WeaponSkill skill in wep.WeaponSkills)
            {
                this.setSkill(skill);
            }
            // 限界突破ポイントを設定する。
            this.limitPoint = (int)wep.LimitPoint;
            this.setAttack(wep.AttackPower, wep.AttackElement);
            // アンチエネミーを設定する。
            cAntiEnemies.cItem[] items = cAntiEnemies.getItems(wep.AntiEnemies);
            // The anti-enemy items are paired with the model's start and end values.
            this.antiEnemies = new cAntiEnemies(items, wep.AntiEnemyStartDate, wep.AntiEnemyEndDate);
        }

        // 武器のスキル一つを設定する。
        private void setSkill(Rebirth1.Model.Weapon.WeaponSkill skill)
        {
            // The stored value is SkillValue divided by 100, so 150 becomes 1.5. Type 0 and types
            // at or past SKILL_VALUE_SIZE are not stored, and any of the three ArtemaParam types
            // marks the weapon as Artema.
            int type = (int)skill.Type;
            float value = skill.SkillValue / 100.0f;
            if ((type > 0) && (type < SKILL_VALUE_SIZE))
            {
                m_skillValue[type] = value;
            }
            switch ((eWeaponSkill)type)
            {
                case eWeaponSkill.ArtemaParam1:
                case eWeaponSkill.ArtemaParam2:
                case eWeaponSkill.ArtemaParam3:
                    this.isArtema = true;
                    break;
            }
        }

        public static eWeapon wep2ID(Rebirth1.Model.Weapon wep)
        {
            // A null model yields w001001, the same value that is passed to cGM.intParse as its
            // default.
            eWeapon kind = eWeapon.w001001;
            if (wep == null) return kind;
            return cGM.intParse(wep.WeaponId, kind);
        }

        private eMateriaConnect wep2Connect(Rebirth1.Model.Weapon wep)
        {
            // IsJoin1 adds 1 and IsJoin3 adds 2, so both set gives connect value 3 and neither
            // gives 0.
            int connect = 0;
            if (wep.IsJoin1){ connect++; };
            if(wep.IsJoin3) {connect+=2;};
            return (eMateriaConnect)connect;
        }


        private int wep2DemoPat(Rebirth1.Model.Weapon wep)
        {
            // Takes the third character from the end of LimitBreakName, finds it in "0123" and
            // clamps the position into 1 to 3. "2000201" gives 2, while '0' or a character outside
            // the set (-1) gives 1.
            string a = m_weapon.LimitBreakName;
            string n = a.Substring(a.Length-3, 1);
            string t = "0123";
            int p =  t.IndexOf(n);
            return Mathf.Clamp(p,1,3);
        }

        private int wep2MaxPitNum(Rebirth1.Model.Weapon wep)
        {
            // The count is the number of leading nonzero MateriaPerformance values; a zero in slot
            // 2 gives 1 even when slots 3 and 4 are set.
            if (wep.MateriaPerformance1 == 0L) return 0;
            if (wep.MateriaPerformance2 == 0L) return 1;
            if (wep.MateriaPerformance3 == 0L) return 2;
            if (wep.MateriaPerformance4 == 0L) return 3;
            return 4;
        }

        private float[] wep2MateriaRation(Rebirth1.Model.Weapon wep)
        {
            // Each performance value is divided by 100, so 150 becomes 1.5; all four entries are
            // filled even when wep2MaxPitNum counts fewer.
            float[] ph = new float[4];
            ph[0] = wep.MateriaPerformance1 / 100.0f;
            ph[1] = wep.MateriaPerformance2 / 100.0f;
            ph[2] = wep.MateriaPerformance3 / 100.0f;
            ph[3] = wep.MateriaPerformance4 / 100.0f;
            return ph;
        }
    }
}
