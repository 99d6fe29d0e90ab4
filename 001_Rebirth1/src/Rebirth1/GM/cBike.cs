/*
 * Holds the runtime stats of one equipped bike. The constructor sets neutral defaults: ratios of
 * 1, limitPoint 1, no anti-enemy items, and zeroed 10-element defence and attribute arrays. Then
 * one initialize overload fills it in. The eBike overload copies a cBikeDB master row and keeps
 * the given serial. The Model.Bike overload copies a server bike, sets the serial to -1 and still
 * reads cBikeDB for the Fenrir flag. Fields an overload does not assign keep their defaults or
 * earlier values. For example, the model overload leaves the three ratios at 1, and the master
 * overload leaves speedLimitRate null.
 */
using UnityEngine;
using GameEnum;

namespace Rebirth1.GM
{
    /// <summary>
    /// The equipped bike, built either from master data by id (cBikeDB) or from a server model bike.
    /// </summary>
    public class cBike
    {
        /// <summary>
        /// This is the length of the default elementDef and elementAtr arrays.
        /// </summary>
        private const int         ELEMENT_SIZE = 10;
        private       eBike       m_ID;
        private       int         m_SerialNumber;
        private       int         m_Handling;
        private       int         m_Speed;
        private       long        m_Hp;
        private       eBikeSkillFlag m_SkillFlag;
        /// <summary>
        /// Only the model overload sets this; while it is null, antiEnemyDescription returns null.
        /// </summary>
        private       Rebirth1.Model.Bike m_bike;
        public        int         limitPoint  { get; private set; }
        public        float       wallAttackRatio { get; private set; }
        public        float       limitPointCapacityRatio { get; private set; }
        public        float       materiaRecoveryTimeRatio { get; private set; }
        public        bool        isFenrirType { get; private set; }
        public        cAntiEnemies antiEnemies { get; private set; }
        public        long        physicDef { get; private set; }
        public        long[]      elementDef { get; private set; }
        public        ElementAttribute[] elementAtr { get; private set; }
        /// <summary> Only model-backed bikes carry speed limit rates; otherwise null. </summary>
        public        float[]     speedLimitRate { get; private set; }
        public string antiEnemyDescription
        {
            get { return m_bike != null ? m_bike.AntiEnemyDescription : null; }
        }

        public cBike()
        {
            wallAttackRatio = 1f;
            limitPointCapacityRatio = 1f;
            materiaRecoveryTimeRatio = 1f;
            limitPoint = 1;
            antiEnemies = new cAntiEnemies();
            elementDef = new long[ ELEMENT_SIZE ];
            elementAtr = new ElementAttribute[ ELEMENT_SIZE ];
        }

        public void initialize( eBike id, int serial )
        {
            // cBikeDB.deserialize must have run first, because s_Data is null until then and this
            // line would throw NullReferenceException.
            cBikeDB.cBikeData data = cBikeDB.getData( id );
            m_ID = id;
            m_SerialNumber = serial;
            m_Handling = data.Handling;
            m_Speed = data.Speed;
            m_Hp = data.Hp;
            physicDef = data.Defence;
            // Master data stores the skill flags as a plain int, and the cast keeps every bit, so
            // several skills can be set at once.
            m_SkillFlag = (eBikeSkillFlag)data.SkillFlag;
            limitPoint = data.LimitPoint;
            wallAttackRatio = data.WallAttackRatio;
            limitPointCapacityRatio = data.LimitPointCapacityRatio;
            materiaRecoveryTimeRatio = data.MateriaRecoveryTimeRatio;
            isFenrirType = data.FenrirType;
        }

        public void initialize( Rebirth1.Model.Bike bike )
        {
            m_bike = bike;
            // Model-backed bikes get serial -1, unlike master-data bikes, which keep the serial
            // passed in.
            m_SerialNumber = -1;
            // eBike.b001001 is passed to cGM.intParse as the fallback id.
            m_ID = cGM.intParse( bike.BikeId, eBike.b001001 );
            m_Handling = (int)bike.Handling;
            m_Speed = (int)bike.Acceleration;
            m_Hp = bike.HitPoint;
            physicDef = bike.Defence;
            // This assigns the model's array reference, so the bike and the model share one
            // defence array, and its length is whatever the model holds.
            elementDef = bike.DefenceElement;
            speedLimitRate = bike.SpeedLimitRate;
            // The skill type is an eBikeSkill number; its flag is 1 shifted left by that value.
            eBikeSkill skill = cGM.intParse( bike.SkillType, eBikeSkill.None );
            // For example, a skill number of 3 gives flag 1 << 3 = 8.
            m_SkillFlag = skill == eBikeSkill.None ? eBikeSkillFlag.None : (eBikeSkillFlag)( 1 << (int)skill );
            limitPoint = (int)bike.LimitPoint;
            // This still depends on cBikeDB being loaded and on m_ID naming an existing row,
            // including the fallback id.
            isFenrirType = cBikeDB.getData( m_ID ).FenrirType;
            // The anti-enemy items are rebuilt from the model's list together with its start and
            // end dates.
            antiEnemies = new cAntiEnemies( cAntiEnemies.getItems( bike.AntiEnemies ), bike.AntiEnemyStartDate, bike.AntiEnemyEndDate );
        }

        public eBike getID()           { return m_ID; }
        public int   getSerial()       { return m_SerialNumber; }
        public int   getHandling()     { return m_Handling; }
        public int   getSpeed()        { return m_Speed; }
        public long  getHp()           { return m_Hp; }
        public eBikeSkillFlag getSkillFlag() { return m_SkillFlag; }

        /// <summary>
        /// The int is cast straight to eBike, so it must be a valid row index of the master table.
        /// </summary>
        public static string getName( int id )
        {
            return cBikeDB.getName( (eBike)id );
        }
    }
}
