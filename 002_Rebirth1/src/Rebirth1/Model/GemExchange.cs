/*
 * Maps a gem shop entry to a row of the gem_exchange table and answers whether the entry is on
 * sale at a given time. Prices, counts and enum values are written as decimal strings and parsed
 * back with Int64.Parse. The sale periods are a list of SaleDate objects, encoded together as a
 * JSON array in the sale_date column. The static create method converts a dictionary through the
 * base class's toRecord and runs deserialize, which appends the decoded periods to the list made
 * by the constructor. isSale then scans those periods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;
using MiniJSON;

namespace Rebirth1.Model
{
    public class GemExchange : ModelBase, IAssetBundleIcon
    {
        /// <summary>
        /// One sale window. Both ends are written with DateTime.ToString and read with
        /// DateTime.Parse, and both calls use the current culture, so a stored value reads back
        /// only under a culture that can parse that format.
        /// </summary>
        public class SaleDate
        {
            public DateTime SaleStartDate { get; set; }
            public DateTime SaleEndDate { get; set; }

            public void deserialize(Dictionary<string, object> param)
            {
                SaleStartDate = DateTime.Parse((string)param["sale_start_date"]);
                SaleEndDate = DateTime.Parse((string)param["sale_end_date"]);
            }

            public Dictionary<string, object> createTable()
            {
                var ht = new Dictionary<string, object>();
                ht.Add("sale_start_date", SaleStartDate.ToString());
                ht.Add("sale_end_date", SaleEndDate.ToString());

                return ht;
            }
        }
        public GemExchange() : base()
        {
            // Created here so deserialize can add to the list, and serialize and isSale can loop
            // over it without a null check; an entry with no windows is written as [].
            SaleDates = new List<SaleDate>();
        }

        public override string TableName
        {            
            get
            {
                return "gem_exchange";
            }
        }

        public string Id { get; set; }
        public long Price { get; set; }
        public long SalePrice { get; set; }
        public long Count { get; set; }
        /// <summary>
        /// Stored as the TEXT "1" or "0"; on reading, any other text counts as false.
        /// </summary>
        public bool IsPack { get; set; }
        public string ItemName { get; set; }
        public string AssetName { get; set; }
        public GameEnum.Rarity Rarity { get; set; }
        public GameEnum.IconBackground IconBackground { get; set; }
        public GameEnum.Item ItemType { get; set; }
        public string MasterId { get; set; }
        public List<SaleDate> SaleDates { get; set; }

        public static GemExchange create(Dictionary<string, object> param)
        {
            var gemExchange = new GemExchange();
            gemExchange.deserialize(gemExchange.toRecord(param));
            return gemExchange;
        }

        protected override void setSchema(List<Schema> param)
        {
            List<Schema> sc = new List<Schema>();
            sc.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
            sc.Add(new Schema("TEXT", "price"));
            sc.Add(new Schema("TEXT", "sale_price"));
            sc.Add(new Schema("TEXT", "count"));
            sc.Add(new Schema("TEXT", "is_pack"));
            sc.Add(new Schema("TEXT", "item_name"));
            sc.Add(new Schema("TEXT", "asset_name"));
            sc.Add(new Schema("TEXT", "rarity"));
            sc.Add(new Schema("TEXT", "icon_background"));
            sc.Add(new Schema("TEXT", "item_type"));
            sc.Add(new Schema("TEXT", "master_id"));
            sc.Add(new Schema("TEXT", "sale_date"));
            base.setSchema(sc);
        }
        public override List<Column> serialize()
        {
            // Each window becomes a dictionary, and the whole list is then encoded once into the
            // sale_date column.
            var cols = new List<object>();
            foreach(var row in SaleDates)
            {
                cols.Add(row.createTable());
            }
            
            return base.serialize(new List<Column>
            {
                new Column("id", Id),
                new Column("price", Price.ToString()),
                new Column("sale_price", SalePrice.ToString()),
                new Column("count", Count.ToString()),
                new Column("is_pack", IsPack ? "1" : "0"),
                new Column("item_name", ItemName),
                new Column("asset_name", AssetName),
                new Column("rarity", ((int)Rarity).ToString()),
                new Column("icon_background", ((int)IconBackground).ToString()),
                new Column("item_type", ((int)ItemType).ToString()),
                new Column("master_id", MasterId),
                new Column("sale_date", Json.Serialize(cols))
            });
        }

        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            Id = (string)param["id"];
            Price = Int64.Parse((string)param["price"]);
            SalePrice = Int64.Parse((string)param["sale_price"]);
            Count = Int64.Parse((string)param["count"]);
            IsPack = (string)param["is_pack"] == "1";
            ItemName = (string)param["item_name"];
            AssetName = (string)param["asset_name"];
            // Parsed as a long and narrowed to int before the enum cast; no check is made that the
            // number names a defined rarity.
            Rarity = (GameEnum.Rarity)(int)Int64.Parse((string)param["rarity"]);
            // icon_background may be absent from the record, in which case the background falls
            // back to enum value 0.
            IconBackground = (GameEnum.IconBackground)(param.ContainsKey("icon_background") ? Int64.Parse((string)param["icon_background"]) : 0);
            ItemType = (GameEnum.Item)(int)Int64.Parse((string)param["item_type"]);
            MasterId = (string)param["master_id"];
            // Adds to the existing SaleDates. On a fresh instance from create the list starts
            // empty, but deserializing again into the same object keeps the earlier windows
            // alongside the new ones.
            var saleDate = Json.Deserialize((string)param["sale_date"]) as List<object>;
            foreach (var row in saleDate)
            {
                var s = new SaleDate();
                s.deserialize(row as Dictionary<string, object>);
                SaleDates.Add(s);
            }
        }

        /// <summary>
        /// Returns true as soon as any window contains time, with both ends inclusive, and false
        /// when there are no windows. For example, a window from 10:00 to 12:00 matches both 10:00
        /// and 12:00 but not 12:01. DateTime comparison looks only at ticks, so time should have
        /// the same kind (local or UTC) as the parsed dates.
        /// </summary>
        public bool isSale(DateTime time)
        {
            foreach (var row in SaleDates)
            {
                if (row.SaleStartDate <= time && time <= row.SaleEndDate)
                    return true;
            }
            return false;
        }
    }   
}
