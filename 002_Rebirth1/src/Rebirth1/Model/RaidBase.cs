/*
 * Shared data for a raid boss fight: boss identity, level, current and maximum hp, escape time,
 * point totals and ranking, the owning user, and a ranking list of users helping with the rescue.
 * The class is abstract and leaves table name, schema and serialization to subclasses. It never
 * creates RescueUserRankingList, so a subclass constructor must. RescueUser converts to and from a
 * plain dictionary so the list can be stored as JSON.
 */
using System;
using System.Collections.Generic;

using MiniJSON;

using UnityLibs;

namespace Rebirth1.Model
{
    public abstract class RaidBase : ModelBase , IAssetBundleIcon
    {
        /**
         * <summary>
         * 救助中ユーザー
         * </summary>
         */
        public class RescueUser : IAssetBundleIcon
        {
            /// <summary>
            /// RankingDiff is neither read by deserialize nor written by createTable, so it stays
            /// at -1 after a round trip.
            /// </summary>
            public RescueUser()
            {
                Name = string.Empty;
                Level = 0;
                Point = 0;
                PointRanking = 0;
                RankingDiff = -1;
                AssetName = string.Empty;
            }

            /**
             * <summary>
             * ユーザー名
             * </summary>
             */
            public string Name{get;set;}
            /**
             * <summary>
             * レベル
             * </summary>
             */
            public long Level{get;set;}
            /**
             * <summary>
             * 獲得ポイント
             * </summary>
             */
            public long Point{get;set;}
            /**
             * <summary>
             * ポイントランキング
             * </summary>
             */
            public long PointRanking{get;set;}
            /**
             * <summary>
             * ランキング差分
             * </summary>
             */
            public long RankingDiff{get;set;}
            
            public string AssetName {
                get;
                set;
            }

            /**
            * <summary>
            * Dictionaryからデータを展開
            * </summary>
            */
            public void deserialize(Dictionary<string, object> param)
            {
                // All five keys must be present: Dictionary throws KeyNotFoundException on a
                // missing one, and a null value throws on ToString.
                Name = param["user_name"].ToString();
                // Each number goes through ToString before long.Parse, so both a boxed long from
                // JSON and the text createTable writes are accepted; 7 and "7" both give 7.
                Level = long.Parse(param["level"].ToString());
                Point = long.Parse(param["point"].ToString());
                PointRanking = long.Parse(param["point_ranking"].ToString());
                AssetName = param["asset_bundle_name"].ToString();
            }

            /// <summary>
            /// Numbers are written as strings, under the same keys deserialize reads. This is what
            /// lets RescueRaid store the list as JSON and rebuild it.
            /// </summary>
            public Dictionary<string, object> createTable()
            {
                var data = new Dictionary<string, object>();
                data.Add("user_name",Name);
                data.Add("level",Level.ToString());
                data.Add("point",Point.ToString());
                data.Add("point_ranking",PointRanking.ToString());
                data.Add("asset_bundle_name",AssetName);
                return data;
            }
        }

        protected RaidBase() {}

        /**
         * <summary>
         * レイドID
         * </summary>
         */
        public string UserRaidId { get; set; }

        /**
         * <summary>
         * モンスターID
         * </summary>
         */
        public string MissionId { get; set; }

        /**
         * <summary>
         * Lv
         * </summary>
         */
        public long Level { get; set; }

        /**
         * <summary>
         * モンスター名
         * </summary>
         */
        public string Name { get; set; }

        /**
         * <summary>
         * モンスターの現在の体力
         * </summary>
         */
        public long NowHp { get; set;}

        /**
         * <summary>
         * モンスターの最大の体力
         * </summary>
         */
        public long MaxHp { get; set; }

        /**
         * <summary>
         * 逃げる予定日時
         * </summary>
         */
        public DateTime EscapeDateTime { get; set; }

        /**
         * <summary>
         * 救助人数
         * </summary>
         */
        public long RescueUserNum { get; set;}

        /**
         * <summary>
         * 獲得ポイント
         * </summary>
         */
        public long Point { get; set; }

        /**
         * <summary>
         * ポイントランキング
         * </summary>
         */
        public long PointRanking { get; set; }

        /**
         * <summary>
         * ランキング差
         * </summary>
         */
        private long m_RankingDiff = -1; 
        /// <summary>
        /// The backing field gives a default of -1 rather than 0; RescueRaid's serialize and
        /// deserialize do not include this value.
        /// </summary>
        public long RankingDiff
        {
            get { return m_RankingDiff; }
            set { m_RankingDiff = value; }
        }

        /**
         * <summary>
         * ユーザーID
         * </summary>
         */
        public string UserId { get; set; }

        /**
         * <summary>
         * ユーザー名
         * </summary>
         */
        public string UserName { get; set; }
        
        public string AssetName {
            get;
            set;
        }

        /**
         * <summary>
         * 救助中のユーザーリスト
         * </summary>
         */
        public List<RescueUser> RescueUserRankingList { get; set; }
    }
}
