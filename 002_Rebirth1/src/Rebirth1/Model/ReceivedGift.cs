/*
 * Stores one gift item in the gift table: what the item is, its rarity, icon background, count,
 * level, completion count, a date range, message, time limit, time obtained and whether it was
 * taken. serialize writes most values as text, but rarity, icon background and the received flag
 * as integers, and deserialize reverses each conversion. Some columns may be absent from a row and
 * then get fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using MiniJSON;

using UnityLibs;

namespace Rebirth1.Model
{
    public class ReceivedGift : ModelBase , IAssetBundleIcon
    {
        public ReceivedGift() {}

        public override string TableName {
            get{ return "gift"; }
        }

        public string Id { get; set; }
        public string ItemId { get; set; }
        public string Name { get; set; }

        /**
         * <summary>
         * アイテムの希少度
         * </summary>
         */
        public GameEnum.Rarity Rarity { get; set; }

        /**
         * <summary>
         * アイテムのアイコン背景
         * </summary>
         */
        public GameEnum.IconBackground IconBackground { get; set; }

        public long Count { get; set; }

        /**
         * <summary>
         * アイテムの種類
         * </summary>
         */
        public GameEnum.Item ItemType { get; set; }

        /**
         * <summary>
         * レベル
         * </summary>
         */
        public long Level { get; set; }
        
        /**
         * <summary>
         * 完成数
         */
        public long CompositionCount { get; set; }

        public DateTime AntiEnemyStartDate { get; set; }
        public DateTime AntiEnemyEndDate { get; set; }

        public string Message { get; set; }

        /**
         * <summary>
         * 贈呈期限
         * </summary>
         */
        public DateTime LimitedTime { get; set; }

        /**
         * <summary>
         * 獲得日時
         * </summary>
         */
        public DateTime GetTime { get; set; }

        /**
         * <summary>
         * 受け取ったかどうか
         * </summary>
         */
        public bool IsReceived { get; set; }
        
        /**
        * <summary>
        * アセットバンドル名
        * </summary>
        */
        public string AssetName{
            get;
            set;
        }
        
        /// <summary>
        /// rarity, icon_background and received are INTEGER columns; every other column is TEXT,
        /// item_type and the other numbers included.
        /// </summary>
        protected override void setSchema(List<Schema> param) {
            var s = new List<Schema>();
            s.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
            s.Add(new Schema("TEXT", "item_id"));
            s.Add(new Schema("TEXT", "name"));
            s.Add(new Schema("INTEGER", "rarity"));
            s.Add(new Schema("INTEGER", "icon_background"));
            s.Add(new Schema("TEXT", "count"));
            s.Add(new Schema("TEXT", "item_type"));
            s.Add(new Schema("TEXT", "level"));
            s.Add(new Schema("TEXT", "composition_count"));
            s.Add(new Schema("TEXT", "anti_enemy_id_start_date"));
            s.Add(new Schema("TEXT", "anti_enemy_id_end_date"));
            s.Add(new Schema("TEXT", "message"));
            s.Add(new Schema("TEXT", "limited_time"));
            s.Add(new Schema("TEXT", "get_time"));
            s.Add(new Schema("INTEGER", "received"));
            s.Add(new Schema("TEXT", "asset_bundle_name"));

            base.setSchema(s);
        }
        
        public override List<Column> serialize() {
            var s = new List<Column>();
            s.Add(new Column("id", Id));
            s.Add(new Column("item_id", ItemId));
            s.Add(new Column("name", Name));
            s.Add(new Column("rarity", (long)Rarity));
            s.Add(new Column("icon_background", (long)IconBackground));
            s.Add(new Column("count", Count.ToString()));
            // item_type is stored as the text of the enum's number, so an enum value of 3 becomes
            // "3", and deserialize turns it back with long.Parse and an enum cast.
            s.Add(new Column("item_type", ((long)ItemType).ToString()));
            s.Add(new Column("level", Level.ToString()));
            s.Add(new Column("composition_count", CompositionCount.ToString()));
            // Dates use DateTime.ToString in the current culture and are read back with
            // DateTime.Parse, so the stored text depends on the culture in effect.
            s.Add(new Column("anti_enemy_id_start_date", AntiEnemyStartDate.ToString()));
            s.Add(new Column("anti_enemy_id_end_date", AntiEnemyEndDate.ToString()));
            s.Add(new Column("message", Message));
            s.Add(new Column("limited_time", LimitedTime.ToString()));
            s.Add(new Column("get_time", GetTime.ToString()));
            // The flag is written as 1 or 0, and deserialize counts only exactly 1 as received.
            s.Add(new Column("received", IsReceived ? 1 : 0));
            s.Add(new Column("asset_bundle_name", AssetName));

            return serialize(s);
        }

        public override void deserialize(Hashtable param) {
            base.deserialize(param);
            Id = (string)param["id"];
            ItemId = (string)param["item_id"];                                
            Name = (string)param["name"];
            // INTEGER columns are unboxed with (int), so the row must hold boxed int values, as
            // toRecord gives for INTEGER columns; a boxed long throws InvalidCastException.
            Rarity = (GameEnum.Rarity)(int)param["rarity"];
            // Optional in the row: a missing icon_background gives enum value 0.
            IconBackground = (GameEnum.IconBackground)(param.ContainsKey("icon_background") 
                                                       ? (int)param["icon_background"]
                                                       : 0);
            // count and item_type are required; a missing key gives null from the Hashtable, and
            // long.Parse throws.
            Count = long.Parse((string)param["count"]);            
            ItemType = (GameEnum.Item)long.Parse((string)param["item_type"]);
            // A missing level defaults to 1 and a missing composition_count to 0; a key that is
            // present must hold parseable text.
            Level = param.ContainsKey("level") 
                ? long.Parse((string)param["level"])
                : 1;
            CompositionCount = param.ContainsKey("composition_count") 
                ? long.Parse((string)param["composition_count"])
                : 0;
            // A missing date column falls back to a fixed date string, parsed the same way as a
            // stored one.
            AntiEnemyStartDate = DateTime.Parse(param.ContainsKey("anti_enemy_id_start_date") 
                                                    ? (string)param["anti_enemy_id_start_date"]
                                                    : "2000/1/1 0:0:0");
            AntiEnemyEndDate = DateTime.Parse(param.ContainsKey("anti_enemy_id_end_date") 
                                                    ? (string)param["anti_enemy_id_end_date"]
                                                    : "2000/1/1 0:0:0");
            Message = (string)param["message"];
            // limited_time and get_time are required text dates.
            LimitedTime = DateTime.Parse((string)param["limited_time"]);
            GetTime = DateTime.Parse((string)param["get_time"]);
            IsReceived = (int)param["received"] == 1;
            AssetName = (string)param["asset_bundle_name"];
        }
    }
}
