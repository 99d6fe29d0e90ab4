/*
 * Maps an event mission record to and from one row of the event_mission table, with the mission's
 * quota list flattened into a single JSON text column. The static factory turns a dictionary into
 * a record through the base class's toRecord and then runs deserialize, which parses numeric
 * columns back from strings and rebuilds the nested Quota and QuotaItem objects. serialize goes
 * the other way: each Quota becomes a dictionary through createTable. Each quota's item list is
 * encoded to a JSON string before the quota list itself is encoded, so items end up as JSON text
 * nested inside JSON. Numbers are stored as decimal strings and flags as 1 or 0.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Model
{
    public class EventMission : ModelBase
    {
        public string EventMissionId { get; set; }
        /// <summary>
        /// Held as a long but stored in a TEXT column as its decimal string; deserialize reads it
        /// with Int64.Parse, so stored text that is not a whole number throws FormatException.
        /// </summary>
        public long EventMissionName { get; set; }
        public string EventId { get; set; }
        public string EventTargetId { get; set; }
        public List<Quota> EventQuota { get; set; }
        public string AchieveRewardMessage { get; set; }
        public long Count { get; set; }
        public long NextRewardCount { get; set; }

        /// <summary>
        /// Plain fields rather than properties; the defaults (not cleared, new) hold only until
        /// deserialize overwrites both from the is_clear and is_new columns.
        /// </summary>
        public bool IsClear = false;
        public bool IsNew = true;
        public override string TableName
        {
            get
            {
                return "event_mission";
            }
        }

        /// <summary>
        /// The dictionary is first converted into the Hashtable form that deserialize reads, so its
        /// keys must match the column names listed in setSchema.
        /// </summary>
        public static EventMission createEventMission(Dictionary<string, object> param)
        {
            var eventMission = new EventMission();
            eventMission.deserialize(eventMission.toRecord(param));
            return eventMission;
        }

        /// <summary>
        /// Every column is TEXT except the two INTEGER flags, so numeric values such as count are
        /// kept as strings and converted by serialize and deserialize.
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            List<Schema> sc = new List<Schema>();
            sc.Add(new Schema("TEXT", "event_mission_id", Schema.Attribute.Primary_Key));
            sc.Add(new Schema("TEXT", "event_mission_name"));
            sc.Add(new Schema("TEXT", "event_id"));
            sc.Add(new Schema("TEXT", "event_target_id"));
            sc.Add(new Schema("TEXT", "event_quota"));
            sc.Add(new Schema("TEXT", "achieve_reward_message"));
            sc.Add(new Schema("TEXT", "count"));
            sc.Add(new Schema("TEXT", "next_reward_count"));
            sc.Add(new Schema("INTEGER", "is_new"));
            sc.Add(new Schema("INTEGER", "is_clear"));
            base.setSchema(sc);
        }

        public override List<Column> serialize()
        {
            var cols = new List<object>();
            // EventQuota must be set before serializing: a null list throws here, while an empty
            // list is written as the text [].
            foreach(var row in EventQuota)
            {
                cols.Add(row.createTable());
            }
            return base.serialize(new List<Column>
            {
               new Column("event_mission_id", EventMissionId),
                new Column("event_mission_name", EventMissionName.ToString()),
                new Column("event_id", EventId),
                new Column("event_target_id", EventTargetId),
                new Column("event_quota", Json.Serialize(cols)),
                new Column("achieve_reward_message", AchieveRewardMessage),
                new Column("count", Count.ToString()),
                new Column("next_reward_count", NextRewardCount.ToString()),
                new Column("is_new", IsNew ? 1 : 0),
                new Column("is_clear", IsClear ? 1 : 0)
            });
        }

        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            EventMissionId = (string)param["event_mission_id"];
            EventMissionName = Int64.Parse((string)param["event_mission_name"]);
            EventId = (string)param["event_id"];
            EventTargetId = (string)param["event_target_id"];
            AchieveRewardMessage = (string)param["achieve_reward_message"];
            Count = Int64.Parse((string)param["count"]);
            NextRewardCount = Int64.Parse((string)param["next_reward_count"]);
            // Reading through ToString and int.Parse accepts the flag whether it comes back as a
            // boxed integer or as the string "1"; any value other than 1 counts as false.
            IsNew = int.Parse(param["is_new"].ToString()) == 1;
            IsClear = int.Parse(param["is_clear"].ToString()) == 1;

            // Replaces any earlier quotas. The event_quota text is a JSON array of quota objects,
            // and each element goes to Quota.deserialize, which decodes that quota's own items
            // string a second time.
            EventQuota = new List<Quota>();
            foreach (var row in Json.Deserialize((string)param["event_quota"]) as List<object>)
            {
                var q = new Quota();
                q.deserialize(row as Dictionary<string, object>);
                EventQuota.Add(q);
            }
        }

        /// <summary>
        /// One quota of a mission, carried only inside the event_quota JSON and never as a table
        /// row of its own.
        /// </summary>
        public class Quota
        {
            public string QuotaId { get; set; }
            public long QuotaCount { get; set; }
            public long QuotaCountTo { get; set; }
            public List<QuotaItem> Items { get; set; }
            public bool IsAchieved { get; set; }
            public GameEnum.QuotaType quotaType { get; set; }
            public void deserialize(Dictionary<string, object> param)
            {
                // ToString before parsing lets the same code read numbers that MiniJSON decodes as
                // numeric values and ones that createTable wrote as strings.
                QuotaId = param["quota_id"].ToString();
                QuotaCount = long.Parse(param["quota_count"].ToString());
                QuotaCountTo = long.Parse(param["quota_count_to"].ToString());
                IsAchieved = int.Parse(param["is_achieved"].ToString()) == 1;

                Items = new List<QuotaItem>();
                // items is read as a string and decoded separately because createTable stores the
                // item list as JSON text, for example "items": "[{...}]" inside the quota object.
                var it = Json.Deserialize((string)param["items"]) as List<object>;
                foreach (var row in it)
                {
                    var q_it = new QuotaItem();
                    q_it.deserialize(row as Dictionary<string, object>);
                    Items.Add(q_it);
                }
            }

            public Dictionary<string, object> createTable()
            {
                var ht = new Dictionary<string, object>();
                ht.Add("quota_id", QuotaId);
                ht.Add("quota_count", QuotaCount.ToString());
                ht.Add("quota_count_to", QuotaCountTo.ToString());
                ht.Add("is_achieved", IsAchieved ? 1 : 0);

                List<object> l_q_it = new List<object>();
                foreach (var row in Items)
                {
                    l_q_it.Add(row.createTable());
                }

                ht.Add("items", Json.Serialize(l_q_it));

                return ht;
            }
        }
        /// <summary>
        /// One reward item of a quota, stored only as a dictionary inside its quota's items string.
        /// </summary>
        public class QuotaItem
        {
            public string ItemId { get; set; }
            public GameEnum.Item ItemType { get; set; }
            public string ItemName { get; set; }
            public string ItemAssetBundleName { get; set; }
            public long ItemRarity { get; set; }
            public GameEnum.IconBackground ItemIconBackground { get; set; }
            public long ItemCount { get; set; }
            public long ItemLevel { get; set; }
            public long ItemCompositionCount { get; set; }

            public void deserialize(Dictionary<string, object> param)
            {
                ItemId = param["item_id"].ToString();
                // The type is stored as its integer value in a string; int.Parse turns it back
                // into the enum, and no check is made that the number names a defined member.
                ItemType = (GameEnum.Item)int.Parse(param["item_type"].ToString());
                ItemName = param["item_name"].ToString();
                ItemAssetBundleName = param["item_asset_bundle_name"].ToString();
                ItemRarity = long.Parse(param["item_rarity"].ToString());
                // icon_background, level and composition_count may be missing; they then fall back
                // to 0, 1 and 0, so an item without item_level reads as level 1.
                ItemIconBackground = (GameEnum.IconBackground)(param.ContainsKey("item_icon_background") ? long.Parse(param["item_icon_background"].ToString()) : 0);
                ItemCount = long.Parse(param["item_count"].ToString());
                ItemLevel = param.ContainsKey("item_level") ? long.Parse(param["item_level"].ToString()) : 1;
                ItemCompositionCount = param.ContainsKey("item_composition_count") ? long.Parse(param["item_composition_count"].ToString()) : 0;
            }

            /// <summary>
            /// All three optional keys are always written here, so an item that has been
            /// round-tripped no longer depends on the fallbacks in deserialize.
            /// </summary>
            public Dictionary<string, object> createTable()
            {
                var ht = new Dictionary<string, object>();
                ht.Add("item_id", ItemId);
                // Enums are written as integer strings, which is the form deserialize parses back.
                ht.Add("item_type", ((int)ItemType).ToString());
                ht.Add("item_name", ItemName);
                ht.Add("item_asset_bundle_name", ItemAssetBundleName);
                ht.Add("item_rarity", ItemRarity.ToString());
                ht.Add("item_icon_background", ((int)ItemIconBackground).ToString());
                ht.Add("item_count", ItemCount.ToString());
                ht.Add("item_level", ItemLevel.ToString());
                ht.Add("item_composition_count", ItemCompositionCount.ToString());
                return ht;
            }
        }
    }
}
