/*
 * Holds the bike master table loaded from a Resources asset, indexed by eBike value. deserialize
 * must run before getData or getName, since s_Data stays null until then. Neither getter checks
 * the range.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.GM {
    /// <summary>
    /// Wraps the bike master table that deserialize loads; getters index s_Data by the eBike value.
    /// </summary>
    public class   cBikeDB
    {
        [System.Serializable]
        public  class   cBikeData
        {
            public  string      Name;
            public  int         Handling;
            public  int         Speed;
            public  long        Hp;
            public  long        Defence;
            public  int         LimitPoint;
            public  float       WallAttackRatio;
            public  float       LimitPointCapacityRatio;
            public  float       MateriaRecoveryTimeRatio;
            public  int         SkillFlag;
            public  bool        FenrirType;
        }

        private  static cBikeData[] s_Data;

        public  const string    SERIALIZE_PATH   = "Assets/Resources/GameMaster/Bike.bytes";
        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder and without its extension, so
        /// this names the same asset as SERIALIZE_PATH.
        /// </summary>
        public  const string    DESERIALIZE_PATH = "GameMaster/Bike";

        public static cBikeData getData( eBike id )
        {
            return s_Data[ (int)id ];
        }
        public static string  getName( eBike id )
        {
            return s_Data[ (int)id ].Name;
        }
        public static void  deserialize()
        {
            UnityEngine.TextAsset txt = UnityEngine.Resources.Load ( DESERIALIZE_PATH ) as TextAsset;
            // If the asset is absent, txt is null and txt.bytes throws. If the loaded object is
            // not a cBikeData[], the as-cast leaves s_Data null.
            s_Data = cSerializeUtil.Load( txt.bytes,false ) as cBikeData[];
        }
    }
}
