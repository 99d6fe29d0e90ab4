/*
 * A raid the user is helping with, stored in the rescue_raid table and keyed by user_raid_id. It
 * can be built empty, copied from an EndRaid, or built from a server dictionary. toRecord first
 * reshapes that dictionary into a database-style row, so the same deserialize handles both
 * sources. The rescue ranking list is kept in one text column as a JSON array of RescueUser
 * dictionaries, and a Gasoline reward is added to the RaidBase data.
 */
using System;
using MiniJSON;

using System.Collections;
using System.Collections.Generic;

using UnityLibs;

namespace Rebirth1.Model
{
    public class RescueRaid : RaidBase
    {
        public RescueRaid()
        {
            // deserialize appends to this list rather than replacing it, so the list has to exist
            // before any row is read.
            RescueUserRankingList = new List<RescueUser>();
        }

        /// <summary>
        /// Gasoline and RankingDiff are not taken from endRaid, so they stay 0 and -1; the ranking
        /// list property is assigned from endRaid's.
        /// </summary>
        public RescueRaid(EndRaid endRaid)
        {
            UserRaidId = endRaid.UserRaidId;
            MissionId = endRaid.MissionId;
            Level = endRaid.Level;
            Name = endRaid.Name;
            NowHp = endRaid.NowHp;
            MaxHp = endRaid.MaxHp;
            EscapeDateTime = endRaid.EscapeDateTime;
            RescueUserNum = endRaid.RescueUserNum;
            Point = endRaid.Point;
            PointRanking = endRaid.PointRanking;
            UserId = endRaid.UserId;
            UserName = endRaid.UserName;
            AssetName = endRaid.AssetName;
            RescueUserRankingList = endRaid.RescueUserRankingList;
        }

        public override string TableName
        {
            get { return "rescue_raid"; }
        }

        /**
         * <summary>
         * 回収報酬のガソリン
         * </summary>
         */
        public long Gasoline { get; set; }

        /// <summary>
        /// Chains to the parameterless constructor so the list exists. toRecord turns, for example,
        /// a server level of 12 into "12" for the TEXT column and the rescue_user array into JSON
        /// text, matching the strings deserialize parses.
        /// </summary>
        public RescueRaid(Dictionary<string, object> param) : this()
        {
            deserialize(toRecord(param));
        }

        protected override void setSchema(List<Schema> param)
        {
            var s = new List<Schema>();
            s.Add(new Schema("TEXT", "user_raid_id", Schema.Attribute.Primary_Key));
            s.Add(new Schema("TEXT", "mission_id"));
            s.Add(new Schema("TEXT", "level"));
            s.Add(new Schema("TEXT", "name"));
            s.Add(new Schema("TEXT", "now_hp"));
            s.Add(new Schema("TEXT", "max_hp"));
            s.Add(new Schema("TEXT", "raid_boss_defense")); //端末内部では使ってないが、SQLで定義するのに必要。
            s.Add(new Schema("TEXT", "escape_date_time"));
            s.Add(new Schema("TEXT", "rescue_user_num"));
            s.Add(new Schema("TEXT", "point"));
            s.Add(new Schema("TEXT", "point_ranking"));
            s.Add(new Schema("TEXT", "user_id"));
            s.Add(new Schema("TEXT", "user_name"));
            s.Add(new Schema("TEXT", "asset_bundle_name"));
            s.Add(new Schema("TEXT", "rescue_user"));
            s.Add(new Schema("TEXT", "gasoline"));

            base.setSchema(s);
        }

        public override List<Column> serialize()
        {
            // Each RescueUser becomes a dictionary so MiniJSON can write the whole list as one
            // JSON array string.
            var arrays = new List<object>();
            foreach (var r in RescueUserRankingList)
            {
                arrays.Add(r.createTable());
            }


            var s = new List<Column>();
            s.Add(new Column("user_raid_id", UserRaidId));
            s.Add(new Column("mission_id", MissionId));
            s.Add(new Column("level", Level.ToString()));
            s.Add(new Column("name", Name));
            s.Add(new Column("now_hp", NowHp.ToString()));
            s.Add(new Column("max_hp", MaxHp.ToString()));
            s.Add(new Column("escape_date_time", EscapeDateTime.ToString()));
            s.Add(new Column("rescue_user_num", RescueUserNum.ToString()));
            s.Add(new Column("point", Point.ToString()));
            s.Add(new Column("point_ranking", PointRanking.ToString()));
            s.Add(new Column("user_id", UserId));
            s.Add(new Column("user_name", UserName));
            s.Add(new Column("asset_bundle_name", AssetName));
            s.Add(new Column("rescue_user", Json.Serialize(arrays)));
            s.Add(new Column("gasoline", Gasoline.ToString()));

            return serialize(s);
        }

        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            UserRaidId = (string) param["user_raid_id"];
            MissionId = (string) param["mission_id"];
            // Every numeric column must hold digit text; a missing key gives null, and long.Parse
            // throws.
            Level = long.Parse((string) param["level"]);
            Name = (string) param["name"];
            NowHp = long.Parse((string) param["now_hp"]);
            MaxHp = long.Parse((string) param["max_hp"]);
            EscapeDateTime = DateTime.Parse((string) param["escape_date_time"]);
            RescueUserNum = long.Parse((string) param["rescue_user_num"]);
            Point = long.Parse((string) param["point"]);
            PointRanking = long.Parse((string) param["point_ranking"]);
            UserId = (string) param["user_id"];
            UserName = (string) param["user_name"];
            AssetName = (string) param["asset_bundle_name"];

            // MiniJSON returns a JSON array as a List<object> of Dictionary<string, object>, which
            // RescueUser.deserialize reads using the keys createTable wrote.
            foreach (var r in Json.Deserialize((string) param["rescue_user"]) as List<object>)
            {
                var data = new RescueUser();
                data.deserialize(r as Dictionary<string, object>);
                RescueUserRankingList.Add(data);
            }

            Gasoline = long.Parse((string) param["gasoline"]);
        }
    }
}
