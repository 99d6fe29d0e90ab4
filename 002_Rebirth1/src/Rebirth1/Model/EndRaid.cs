/*
 * Maps a finished raid record to and from a local table row named end_raid and builds it from a
 * server dictionary. The constructor sets up the rescue-user list, and setSchema declares the
 * columns. serialize flattens the properties into string or integer columns and packs the rescue
 * users into one JSON text column. deserialize reads them back, parsing the numbers and dates and
 * rebuilding the rescue-user list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;
using MiniJSON;

namespace Rebirth1.Model
{
    public class EndRaid : RaidBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="Model.EndRaid"/> class.
        /// </summary>
        public EndRaid()
            : base()
        {
            // serialize iterates this list and deserialize appends to it, so it must exist before
            // either runs.
            this.RescueUserRankingList = new List<RescueUser>();
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName
        {
            get
            {
                return "end_raid";
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Model.EndRaid"/> is kill.
        /// </summary>
        /// <value><c>true</c> if is kill; otherwise, <c>false</c>.</value>
        public bool IsKill { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Model.EndRaid"/> is over kill.
        /// </summary>
        /// <value><c>true</c> if is over kill; otherwise, <c>false</c>.</value>
        public bool IsOverKill { get; set; }

        /// <summary>
        /// Gets or sets the reward state.
        /// </summary>
        /// <value>The reward state.</value>
        public GameEnum.RaidBossRewardState RaidBossRewardState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Model.EndRaid"/> is end roulette.
        /// </summary>
        /// <value><c>true</c> if is end roulette; otherwise, <c>false</c>.</value>
        public bool IsEndRoulette { get; set; }

        /// <summary>
        /// Gets or sets the kill date time.
        /// </summary>
        /// <value>The kill date time.</value>
        public DateTime KillDateTime { get; set; }

        /// <summary>
        /// Chaining to this() creates the rescue-user list before deserialize appends to it;
        /// toRecord converts the incoming dictionary into the Hashtable that deserialize reads.
        /// </summary>
        public EndRaid(Dictionary<string, object> param) : this()
        {
            deserialize(toRecord(param));
        }

        /// <summary>
        /// Sets the schema.
        /// </summary>
        /// <param name="param">Parameter.</param>
        protected override void setSchema(List<Schema> param)
        {
            // Flags are declared INTEGER and stored as 1 or 0; every other value, including
            // numbers and dates, is declared TEXT and stored as a string. user_raid_id is the
            // primary key.
            List<Schema> schemaList = new List<Schema>
            {
                new Schema("TEXT", "user_raid_id", new Schema.Attribute[] { Schema.Attribute.Primary_Key }),
                new Schema("TEXT", "mission_id"),
                new Schema("TEXT", "level"),
                new Schema("TEXT", "name"),
                new Schema("TEXT", "now_hp"),
                new Schema("TEXT", "max_hp"),
                new Schema("TEXT", "raid_boss_defense"),
                new Schema("TEXT", "escape_date_time"),
                new Schema("TEXT", "rescue_user_num"),
                new Schema("TEXT", "point"),
                new Schema("TEXT", "point_ranking"),
                new Schema("TEXT", "user_id"),
                new Schema("TEXT", "user_name"),
                new Schema("TEXT", "asset_bundle_name"),
                new Schema("TEXT", "rescue_user"),
                new Schema("INTEGER", "is_kill"),
                new Schema("INTEGER", "is_over_kill"),
                new Schema("TEXT", "reward_state"),
                new Schema("INTEGER", "is_end_roulette"),
                new Schema("TEXT", "kill_date_time"),
            };
            
            // Column names are 1-based, so a count of 3 gives element_attribute_1 through
            // element_attribute_3.
            for (int i = 0; i < Model.Boss.ElementCount; i++) {
                schemaList.Add(new Schema("TEXT", "element_attribute_" + (i + 1)));
            }

            for (int i = 0; i < Model.Boss.ElementCount; i++) {
                schemaList.Add(new Schema("TEXT", "enemy_element_attribute_" + (i + 1)));
            }
            
            // The list built here, not the incoming param, is what reaches the base.
            base.setSchema(schemaList);
        }

        /// <summary>
        /// Serialize this instance.
        /// </summary>
        public override List<Column> serialize()
        {
            // Each rescue user becomes a table through createTable; the whole list is then
            // JSON-encoded into the single rescue_user column.
            var rescueUserRankingList = new List<Object>();
            foreach (var rescueUser in this.RescueUserRankingList)
            {
                rescueUserRankingList.Add(rescueUser.createTable());
            }
            // DateTime values are written with ToString and read back with DateTime.Parse, so a
            // round trip depends on both running under a compatible culture. reward_state stores
            // the enum's integer value as text, for example "2".
            var schemaList = new List<Column>
            {
                new Column("user_raid_id", UserRaidId),
                new Column("mission_id", MissionId),
                new Column("level", Level.ToString()),
                new Column("name", Name),
                new Column("now_hp", NowHp.ToString()),
                new Column("max_hp", MaxHp.ToString()),
                new Column("escape_date_time", EscapeDateTime.ToString()),
                new Column("rescue_user_num", RescueUserNum.ToString()),
                new Column("point", Point.ToString()),
                new Column("point_ranking", PointRanking.ToString()),
                new Column("user_id", UserId),
                new Column("user_name", UserName),
                new Column("asset_bundle_name", AssetName),
                new Column("rescue_user", Json.Serialize(rescueUserRankingList)),
                new Column("is_kill", IsKill ? 1 : 0),
                new Column("is_over_kill", IsOverKill ? 1 : 0),
                new Column("reward_state", ((int)RaidBossRewardState).ToString()),
                new Column("is_end_roulette", IsEndRoulette ? 1 : 0),
                new Column("kill_date_time", KillDateTime.ToString()),
            };

            return serialize(schemaList);
        }

        /// <summary>
        /// Deserialize the specified param.
        /// </summary>
        /// <param name="param">Parameter.</param>
        public override void deserialize(Hashtable param)
        {
            // The base class reads its part of the row before the fields below are filled.
            base.deserialize(param);
            this.UserRaidId = (string)param["user_raid_id"];
            this.MissionId = (string)param["mission_id"];
            // long.Parse throws if the column is missing (null) or not numeric, so level, now_hp,
            // max_hp, rescue_user_num, point and point_ranking are required.
            this.Level = long.Parse((string)param["level"]);
            this.Name = (string)param["name"];
            this.NowHp = long.Parse((string)param["now_hp"]);
            this.MaxHp = long.Parse((string)param["max_hp"]);
            this.EscapeDateTime = DateTime.Parse((string)param["escape_date_time"]);
            this.RescueUserNum = long.Parse((string)param["rescue_user_num"]);
            this.Point = long.Parse((string)param["point"]);
            this.PointRanking = long.Parse((string)param["point_ranking"]);
            this.UserId = (string)param["user_id"];
            this.UserName = (string)param["user_name"];
            this.AssetName = (string)param["asset_bundle_name"];
            // If the column text does not parse to a JSON list, the as cast yields null and the
            // foreach throws. Entries are appended to the existing list rather than replacing it.
            foreach (var rescueUser in Json.Deserialize((string)param["rescue_user"]) as List<Object>)
            {
                var rescueUserModel = new RescueUser();
                rescueUserModel.deserialize(rescueUser as Dictionary<string, Object>);
                this.RescueUserRankingList.Add(rescueUserModel);
            }
            // is_kill is required and must be boxed as an int, or the cast throws.
            this.IsKill = (int)param["is_kill"] == 1;
            // Rows without is_over_kill read as false.
            this.IsOverKill = param.ContainsKey("is_over_kill") && ((int)param["is_over_kill"] == 1);
            // When reward_state is absent, the property keeps its current value. When present, the
            // text is parsed as a long and cast to the enum, so "2" becomes enum value 2.
            if (param.ContainsKey("reward_state"))
            {
                this.RaidBossRewardState = (GameEnum.RaidBossRewardState)long.Parse((string)param["reward_state"]);
            }
            // When is_end_roulette is absent, the property keeps its current value instead of
            // being set to false.
            if (param.ContainsKey("is_end_roulette"))
            {
                this.IsEndRoulette = (int)param["is_end_roulette"] == 1;
            }
            // kill_date_time is required; a missing or unparsable value makes DateTime.Parse
            // throw.
            this.KillDateTime = DateTime.Parse((string)param["kill_date_time"]);
        }
    }
}
