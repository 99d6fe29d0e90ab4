/*
 * Gives read access to the static weapon table, an array of cWeaponData loaded once by deserialize
 * from a Unity Resources asset and indexed by (int)eWeapon. Each field has an instance getter that
 * uses the id passed to the constructor and a static getter that takes the id directly, and both
 * read the same shared array. deserialize must run before any getter, because every getter indexes
 * s_Data directly. getMateriaRatio turns the four per-pit ratio fields into one index-based
 * lookup.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.GM {
    public class   cWeaponDB
    {
        /// <summary>
        /// Id used by every instance getter; the field is public, so assigning it points the same
        /// object at another row.
        /// </summary>
        public      eWeapon       m_ID;

        /// <summary>
        /// One row of the table; the row for an id is the array element at (int)id, and the getters
        /// return its fields as stored, with no range checks.
        /// </summary>
        [System.Serializable]
        public  class   cWeaponData
        {
            public  string      Name;
            public  short     Rarity;
            /// <summary>
            /// cWeapon.calcAtk reaches GrownAttack at this level, and cWeapon.addLevel stops here.
            /// </summary>
            public  short       MaxLevel;
            /// <summary>
            /// A zero combo level is skipped by cWeapon.getMaxCombo, so that combo count is never
            /// reached.
            /// </summary>
            public  short       Combo2Level;
            public  short       Combo3Level;
            public  short       Combo4Level;
            public  int         InitialAttack;
            public  int         GrownAttack;
            public  short     DemoPattern;
            /// <summary>
            /// Open levels and ratios come in pairs, one pair per pit; cWeapon stops counting pits
            /// at the first zero open level, and getMaxPitNumber also stops at the first ratio that
            /// is not above zero.
            /// </summary>
            public  short       MateriaOpenLevel01;
            public  float       MateriaRatio01;
            public  short       MateriaOpenLevel02;
            public  float       MateriaRatio02;
            public  short       MateriaOpenLevel03;
            public  float       MateriaRatio03;
            public  short       MateriaOpenLevel04;
            public  float       MateriaRatio04;
            /// <summary>
            /// Cast straight to eMateriaConnect by getConnect.
            /// </summary>
            public  int         Connect;
        }

        /// <summary>
        /// Shared by every instance and static getter; null until deserialize runs.
        /// </summary>
        private  static cWeaponData[] s_Data;

        /// <summary>
        /// Asset path under Assets/Resources. DESERIALIZE_PATH names the same asset in the form
        /// Resources.Load expects: relative to the Resources folder and without an extension.
        /// </summary>
        public  const string    SERIALIZE_PATH   = "Assets/Resources/GameMaster/Weapon.bytes";
        public  const string    DESERIALIZE_PATH = "GameMaster/Weapon";

        public cWeaponDB( eWeapon id )
        {
            m_ID = id;
        }

        /// <summary>
        /// The instance getters mirror the static ones below, but read the row at m_ID.
        /// </summary>
        public string  getName()
        {
            return s_Data[ (int)m_ID ].Name;
        }
        public short getRarity()
        {
            return s_Data[ (int)m_ID ].Rarity;
        }
        public short getMaxLevel()
        {
            return s_Data[ (int)m_ID ].MaxLevel;
        }
        public short getCombo2Level()
        {
            return s_Data[ (int)m_ID ].Combo2Level;
        }
        public short getCombo3Level()
        {
            return s_Data[ (int)m_ID ].Combo3Level;
        }
        public short getCombo4Level()
        {
            return s_Data[ (int)m_ID ].Combo4Level;
        }
        public int getInitialAttack()
        {
            return s_Data[ (int)m_ID ].InitialAttack;
        }
        public int getGrownAttack()
        {
            return s_Data[ (int)m_ID ].GrownAttack;
        }
        public short getDemoPattern()
        {
            return s_Data[ (int)m_ID ].DemoPattern;
        }
        public short getMateriaOpenLevel01()
        {
            return s_Data[ (int)m_ID ].MateriaOpenLevel01;
        }
        public float getMateriaRatio01()
        {
            return s_Data[ (int)m_ID ].MateriaRatio01;
        }
        public short getMateriaOpenLevel02()
        {
            return s_Data[ (int)m_ID ].MateriaOpenLevel02;
        }
        public float getMateriaRatio02()
        {
            return s_Data[ (int)m_ID ].MateriaRatio02;
        }
        public short getMateriaOpenLevel03()
        {
            return s_Data[ (int)m_ID ].MateriaOpenLevel03;
        }
        public float getMateriaRatio03()
        {
            return s_Data[ (int)m_ID ].MateriaRatio03;
        }
        public short getMateriaOpenLevel04()
        {
            return s_Data[ (int)m_ID ].MateriaOpenLevel04;
        }
        public float getMateriaRatio04()
        {
            return s_Data[ (int)m_ID ].MateriaRatio04;
        }
        public eMateriaConnect getConnect()
        {
            return (eMateriaConnect)s_Data[ (int)m_ID ].Connect;
        }


        // ★static
        public static string  getName( eWeapon id )
        {
            return s_Data[ (int)id ].Name;
        }
        public static short getRarity( eWeapon id )
        {
            return s_Data[ (int)id ].Rarity;
        }
        public static short getMaxLevel( eWeapon id )
        {
            return s_Data[ (int)id ].MaxLevel;
        }
        public static short getCombo2Level( eWeapon id )
        {
            return s_Data[ (int)id ].Combo2Level;
        }
        public static short getCombo3Level( eWeapon id )
        {
            return s_Data[ (int)id ].Combo3Level;
        }
        public static short getCombo4Level( eWeapon id )
        {
            return s_Data[ (int)id ].Combo4Level;
        }
        public static int getInitialAttack( eWeapon id )
        {
            return s_Data[ (int)id ].InitialAttack;
        }
        public static int getGrownAttack( eWeapon id )
        {
            return s_Data[ (int)id ].GrownAttack;
        }

        public static short getDemoPattern( eWeapon id )
        {
            return s_Data[ (int)id ].DemoPattern;
        }

        public static short getMateriaOpenLevel01(eWeapon id)
        {
            return s_Data[ (int)id ].MateriaOpenLevel01;
        }
        public static float getMateriaRatio01(eWeapon id)
        {
            return s_Data[ (int)id ].MateriaRatio01;
        }
        public static short getMateriaOpenLevel02(eWeapon id)
        {
            return s_Data[ (int)id ].MateriaOpenLevel02;
        }
        public static float getMateriaRatio02(eWeapon id)
        {
            return s_Data[ (int)id ].MateriaRatio02;
        }
        public static short getMateriaOpenLevel03(eWeapon id)
        {
            return s_Data[ (int)id ].MateriaOpenLevel03;
        }
        public static float getMateriaRatio03(eWeapon id)
        {
            return s_Data[ (int)id ].MateriaRatio03;
        }
        public static short getMateriaOpenLevel04(eWeapon id)
        {
            return s_Data[ (int)id ].MateriaOpenLevel04;
        }
        public static float getMateriaRatio04(eWeapon id)
        {
            return s_Data[ (int)id ].MateriaRatio04;
        }
        public static eMateriaConnect getConnect(eWeapon id)
        {
            return (eMateriaConnect)s_Data[ (int)id ].Connect;
        }

        public static float getMateriaRatio( eWeapon id,int pit_index )
        {
            // Maps pit indices 0 to 3 onto the four ratio fields; any other index returns 0, which
            // cWeapon.getMaxPitNumber treats as the end of the pits.
            switch( pit_index ) {
            case 0:     return getMateriaRatio01( id );
            case 1:     return getMateriaRatio02( id );
            case 2:     return getMateriaRatio03( id );
            case 3:     return getMateriaRatio04( id );
            }
            return 0.0f;
        }

        public static void  deserialize()
        {
            // Loads the asset as a TextAsset and casts the deserialized object to cWeaponData[];
            // if the result is not of that type, the as cast leaves s_Data null.
            UnityEngine.TextAsset txt = UnityEngine.Resources.Load ( DESERIALIZE_PATH ) as TextAsset;
            s_Data = cSerializeUtil.Load( txt.bytes,false ) as cWeaponData[];
        }
    }
}
