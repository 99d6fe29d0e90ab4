/*
 * RunningRaid is a raid in progress, mapped to the single-key "running_raid" table on top of the
 * fields it gets from RaidBase. It can be built empty, copied from an EndRaid, or loaded from a
 * dictionary through toRecord and deserialize. The list of rescue users is stored as one JSON
 * string. serialize builds that string from each RescueUser's createTable, and deserialize parses
 * it back into RescueUser objects appended to RescueUserRankingList.
 */
namespace Rebirth1.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using UnityLibs;

    public class RunningRaid : RaidBase
    {
        public override string TableName
        {
            get
            {
                return "running_raid";
            }
        }

        /// <summary>
        /// Read as 0 when the stored record has no gasoline key.
        /// </summary>
        public long Gasoline { get; set; }

        public bool IsRescueRequest { get; set; }

        /// <summary>
        /// The list is created here so that serialize can loop over it and deserialize can add to
        /// it.
        /// </summary>
        public RunningRaid()
        {
            this.RescueUserRankingList = new List<RescueUser>();
        }

        /// <summary>
        /// Does not chain this(); the list comes from endRaid, so both objects hold the same List
        /// instance. Gasoline and IsRescueRequest keep their defaults of 0 and false.
        /// </summary>
        public RunningRaid(EndRaid endRaid)
        {
            this.UserRaidId = endRaid.UserRaidId;
            this.MissionId = endRaid.MissionId;
            this.Level = endRaid.Level;
            this.Name = endRaid.Name;
            this.NowHp = endRaid.NowHp;
            this.MaxHp = endRaid.MaxHp;
            this.EscapeDateTime = endRaid.EscapeDateTime;
            this.RescueUserNum = endRaid.RescueUserNum;
            this.Point = endRaid.Point;
            this.PointRanking = endRaid.PointRanking;
            this.UserId = endRaid.UserId;
            this.UserName = endRaid.UserName;
            this.AssetName = endRaid.AssetName;
            this.RescueUserRankingList = endRaid.RescueUserRankingList;
        }

        /// <summary>
        /// Chaining this() creates the empty list before deserialize appends the stored rescue
        /// users to it.
        /// </summary>
        public RunningRaid(Dictionary<string, object> param) : this()
        {
            deserialize(toRecord(param));
        }

        protected override void setSchema(List<Schema> param)
        {
            List<Schema> republic;
            List<Schema> RaidEvent = new List<Schema>();
            // The primary key is set as a column attribute on user_raid_id alone, and the param
            // list is ignored.
            RaidEvent.Add(new Schema(type: "TEXT", name: "user_raid_id", attributes: Schema.Attribute.Primary_Key));
            RaidEvent.Add(new Schema(type: "TEXT", name: "mission_id"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "level"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "name"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "now_hp"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "max_hp"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "escape_date_time"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "rescue_user_num"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "point"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "point_ranking"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "user_id"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "user_name"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "asset_bundle_name"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "rescue_user"));
            RaidEvent.Add(new Schema(type: "TEXT", name: "gasoline"));
            RaidEvent.Add (new Schema(type: "INTEGER", name: "is_rescue_request"));
            republic = RaidEvent;
            base.setSchema(republic);
        }

        public override List<global::UnityLibs.Column> serialize()
        {
            List<global::UnityLibs.Column> columns;
            // Each RescueUser becomes a plain object through createTable so that the whole list
            // can be encoded as JSON in one column.
            List<object> rescue = new List<object>();
            foreach (RescueUser rescueUser in RescueUserRankingList)
                rescue.Add(rescueUser.createTable());

            List<global::UnityLibs.Column> NewSelectHandle = new List<global::UnityLibs.Column>();
            NewSelectHandle.Add(new global::UnityLibs.Column("user_raid_id", this.UserRaidId));
            NewSelectHandle.Add(new global::UnityLibs.Column("mission_id", this.MissionId));
            NewSelectHandle.Add(new global::UnityLibs.Column("level", this.Level.ToString()));
            NewSelectHandle.Add(new global::UnityLibs.Column("name", this.Name));
            NewSelectHandle.Add(new global::UnityLibs.Column("now_hp", this.NowHp.ToString()));
            NewSelectHandle.Add(new global::UnityLibs.Column("max_hp", this.MaxHp.ToString()));
            NewSelectHandle.Add(new global::UnityLibs.Column("escape_date_time", this.EscapeDateTime.ToString()));
            NewSelectHandle.Add(new global::UnityLibs.Column("rescue_user_num", this.RescueUserNum.ToString()));
            NewSelectHandle.Add(new global::UnityLibs.Column("point", this.Point.ToString()));
            NewSelectHandle.Add(new global::UnityLibs.Column("point_ranking", this.PointRanking.ToString()));
            NewSelectHandle.Add(new global::UnityLibs.Column("user_id", this.UserId));
            NewSelectHandle.Add(new global::UnityLibs.Column("user_name", this.UserName));
            NewSelectHandle.Add(new global::UnityLibs.Column("asset_bundle_name", this.AssetName));
            // The whole rescue list is saved as one JSON array string; an empty list is saved as
            // "[]".
            NewSelectHandle.Add(new global::UnityLibs.Column("rescue_user", MiniJSON.Json.Serialize(rescue)));
            NewSelectHandle.Add(new global::UnityLibs.Column("gasoline", this.Gasoline.ToString()));
            NewSelectHandle.Add(new global::UnityLibs.Column("is_rescue_request", IsRescueRequest ? 1 : 0));
            columns = NewSelectHandle;
            return base.serialize(columns);
        }

        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            this.UserRaidId = (string)param["user_raid_id"];
            this.MissionId = (string)param["mission_id"];
            this.Level = long.Parse((string)param["level"]);
            this.Name = (string)param["name"];
            this.NowHp = long.Parse((string)param["now_hp"]);
            this.MaxHp = long.Parse((string)param["max_hp"]);
            // EscapeDateTime round-trips through the current culture's date text, just as ToString
            // wrote it.
            this.EscapeDateTime = System.DateTime.Parse((string)param["escape_date_time"]);
            this.RescueUserNum = long.Parse((string)param["rescue_user_num"]);
            this.Point = long.Parse((string)param["point"]);
            this.PointRanking = long.Parse((string)param["point_ranking"]);
            this.UserId = (string)param["user_id"];
            this.UserName = (string)param["user_name"];
            this.AssetName = (string)param["asset_bundle_name"];
            // Parsed entries are added to the existing list, so a second call on the same instance
            // adds them again. Text that is not a JSON array makes the as-cast give null, and the
            // foreach then throws.
            foreach (object row in MiniJSON.Json.Deserialize((string)param["rescue_user"]) as List<object>)
            {
                RescueUser rescueUser = new RescueUser();
                // Each array element is expected to be a JSON object; deserialize receives null
                // for any other kind of element.
                rescueUser.deserialize(row as Dictionary<string, object>);
                RescueUserRankingList.Add(rescueUser);
            }
            this.Gasoline = param.ContainsKey("gasoline") ? long.Parse((string)param["gasoline"]) : 0;
            // This key is required, and only an int value of 1 means true.
            this.IsRescueRequest = (int)param["is_rescue_request"] == 1;
        }
    }
}
