/*
 * Reward converts between an in-memory reward and a row of the "reward" table. The constructor
 * that takes a dictionary turns it into a record with toRecord, stamps in the mission id and hands
 * it to deserialize. setSchema declares the columns and a composite key, serialize writes them
 * out, and deserialize reads them back in the same shape. Most numbers travel as decimal strings
 * in TEXT columns, while flags and Type travel as 0/1 or int values in INTEGER columns.
 */
namespace Rebirth1.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityLibs;

    public class Reward : ModelBase, IAssetBundleIcon
    {
        public string ItemId { get; set; }

        public GameEnum.Item Type { get; set; }

        public string Name { get; set; }

        public long Count { get; set; }

        public long Rank { get; set; }

        public GameEnum.Rarity Rarity { get; set; }

        public GameEnum.IconBackground IconBackground { get; set; }

        public long Level { get; set; }

        public long CompositionCount { get; set; }

        public string MissionId { get; set; }

        public bool IsFirst { get; set; }
        
        public bool IsBonus { get; set; }

        public long PocketIndex { get; set; }

        public long PocketCount { get; set; }

        public bool IsAchieved { get; set; }

        public string AssetName { get; set; }

        /// <summary>
        /// 確率レア
        /// </summary>
        /// <value><c>true</c> if is rare drop; otherwise, <c>false</c>.</value>
        public bool IsRareDrop { get; set; }

        /// <summary>
        /// Leaves every property at its default, for example Count 0, IsFirst false and strings
        /// null.
        /// </summary>
        public Reward()
        {
            
        }

        public Reward(Dictionary<string, object> param, string missionId)
        {
            Hashtable record = toRecord(param);
            // This is set after toRecord, so it overwrites any mission_id that came in param, and
            // it has to happen before deserialize, which casts that key directly.
            record["mission_id"] = missionId;
            deserialize(record);
        }

        public override string TableName
        {
            get
            {
                return "reward";
            }
        }

        /// <summary>
        /// The incoming param list is ignored; the full column set is built here and passed to the
        /// base.
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            List<Schema> republic = new List<Schema>();
            republic.Add(new Schema(type: "TEXT", name: "item_id"));
            republic.Add(new Schema(type: "INTEGER", name: "type"));
            republic.Add(new Schema(type: "TEXT", name: "name"));
            republic.Add(new Schema(type: "TEXT", name: "rarity"));
            republic.Add(new Schema(type: "TEXT", name: "icon_background"));
            republic.Add(new Schema(type: "TEXT", name: "count"));
            republic.Add(new Schema(type: "TEXT", name: "rank"));
            republic.Add(new Schema(type: "TEXT", name: "level"));
            republic.Add(new Schema(type: "TEXT", name: "composition_count"));
            republic.Add(new Schema(type: "TEXT", name: "mission_id"));
            republic.Add(new Schema(type: "TEXT", name: "asset_bundle_name"));
            republic.Add(new Schema(type: "INTEGER", name: "is_achieved"));
            republic.Add(new Schema(type: "INTEGER", name: "is_first"));
            republic.Add(new Schema(type: "INTEGER", name: "is_bonus"));
            republic.Add(new Schema(type: "TEXT", name: "pocket_index"));
            republic.Add(new Schema(type: "TEXT", name: "pocket_count"));
            republic.Add(new Schema(type: "INTEGER", name: "is_rare_drop"));

            // Rows are unique only on these eight columns together. The same item in the same
            // mission and rank is stored as two rows when pocket_index or is_rare_drop differ,
            // while rows that differ only in count, level or name share a key.
            republic.Add(new PrimaryKey("type", "item_id", "mission_id", "rank", "is_first", "is_bonus", "pocket_index", "is_rare_drop"));
            base.setSchema(republic);
        }

        public override List<global::UnityLibs.Column> serialize()
        {
            List<global::UnityLibs.Column> columns = new List<global::UnityLibs.Column>();
            columns.Add(new global::UnityLibs.Column("item_id", this.ItemId));
            // Type goes in as an int for its INTEGER column, whereas Rarity and IconBackground
            // below go in as decimal strings for TEXT columns; deserialize reverses each form.
            columns.Add(new global::UnityLibs.Column("type", (int)this.Type));
            columns.Add(new global::UnityLibs.Column("name", this.Name));
            columns.Add(new global::UnityLibs.Column("rarity", ((int)Rarity).ToString()));
            columns.Add(new global::UnityLibs.Column("icon_background", ((int)IconBackground).ToString()));
            columns.Add(new global::UnityLibs.Column("count", this.Count.ToString()));
            columns.Add(new global::UnityLibs.Column("rank", this.Rank.ToString()));
            columns.Add(new global::UnityLibs.Column("level", this.Level.ToString()));
            columns.Add(new global::UnityLibs.Column("composition_count", this.CompositionCount.ToString()));
            columns.Add(new global::UnityLibs.Column("mission_id", this.MissionId));
            columns.Add(new global::UnityLibs.Column("asset_bundle_name", this.AssetName));
            // Flags become 1 or 0, and deserialize treats only 1 as true.
            columns.Add(new global::UnityLibs.Column("is_first", this.IsFirst ? 1 : 0));
            columns.Add(new global::UnityLibs.Column("is_bonus", this.IsBonus ? 1 : 0));
            columns.Add(new global::UnityLibs.Column("pocket_index", this.PocketIndex.ToString()));
            columns.Add(new global::UnityLibs.Column("pocket_count", this.PocketCount.ToString()));
            columns.Add(new global::UnityLibs.Column("is_achieved", IsAchieved ? 1 : 0));
            columns.Add(new global::UnityLibs.Column("is_rare_drop", IsRareDrop ? 1 : 0));
            return base.serialize(columns);
        }

        public override void deserialize(Hashtable param)
        {
            // The base reads its part of the record first, then this class fills its own
            // properties.
            base.deserialize(param);

            this.ItemId = (string)param["item_id"];
            this.Type = (GameEnum.Item)(int)param["type"];
            // ToString accepts a non-string value here, but a missing name gives null and throws
            // NullReferenceException.
            this.Name = param["name"].ToString();
            // A missing key yields null from the Hashtable, and long.Parse(null) throws, so count,
            // rank, pocket_index and pocket_count are required.
            this.Count = long.Parse((string)param["count"]);
            this.Rank = long.Parse((string)param["rank"]);
            // Level falls back to 1 and CompositionCount to 0 when their keys are absent.
            this.Level = param.ContainsKey ("level") ? long.Parse((string)param["level"]) : 1;
            this.CompositionCount = param.ContainsKey("composition_count") ? long.Parse((string)param["composition_count"]) : 0;
            // The text is parsed as long and narrowed to int before the enum cast, so "3" becomes
            // Rarity value 3.
            this.Rarity = (GameEnum.Rarity)((int)long.Parse((string)param["rarity"]));
            // A missing icon_background gives enum value 0.
            this.IconBackground = (GameEnum.IconBackground)(param.ContainsKey ("icon_background") ? (int)long.Parse ((string)param ["icon_background"]) : 0);
            this.MissionId = (string)param["mission_id"];
            this.AssetName = (string)param["asset_bundle_name"];
            // These unbox an int directly, so a missing key or a boxed long throws instead of
            // reading as false.
            this.IsFirst = (int)param["is_first"] == 1;
            this.IsBonus = (int)param["is_bonus"] == 1;
            this.PocketIndex = long.Parse((string)param["pocket_index"]);
            this.PocketCount = long.Parse((string)param["pocket_count"]);
            this.IsAchieved = (int)param["is_achieved"] == 1;
            this.IsRareDrop = (int)param["is_rare_drop"] == 1;
        }
    }
}
