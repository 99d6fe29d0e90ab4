/*
 * ShopItem is one product in the "shop" table and converts between that and a record.
 * createShopItemList fills a single new instance from a dictionary through toRecord and
 * deserialize. All columns are declared TEXT, so numbers, dates and the discount flag are stored
 * as strings and parsed back in deserialize. The Id property is kept under the shop_id column,
 * which is the primary key.
 */
namespace Rebirth1.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityLibs;

    public class ShopItem : ModelBase, IAssetBundleIcon
    {
        /// <summary>
        /// A long constant of 0, the same type as ItemType.
        /// </summary>
        public const long Shop_Item_Type_Gem = 0;

        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public long Price { get; set; }

        public long DiscountPrice { get; set; }

        public long Count { get; set; }

        public long ExtraCount { get; set; }

        public string ProductKey { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool IsDiscount { get; set; }

        public string AssetName { get; set; }
        
		public long ItemType { get; set; }


        public override string TableName
        {
            get
            {
                return "shop";
            }
        }

        /// <summary>
        /// Builds and returns one ShopItem per call. The dictionary is converted by the new
        /// instance's own toRecord.
        /// </summary>
        public static ShopItem createShopItemList(Dictionary<string, object> param)
        {
            var shopItem = new ShopItem();
            shopItem.deserialize(shopItem.toRecord(param));
            return shopItem;
        }

        /// <summary>
        /// The param list is ignored. Unlike the other tables, even the flag and item_type are TEXT
        /// columns here.
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            List<global::UnityLibs.Schema> schemas = new List<global::UnityLibs.Schema>();

            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "shop_id", attributes: Schema.Attribute.Primary_Key));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "name"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "description"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "price"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "discount_price"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "count"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "extra_count"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "product_key"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "start_date"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "end_date"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "is_discount"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "asset_bundle_name"));
            schemas.Add(new global::UnityLibs.Schema(type: "TEXT", name: "item_type"));
            base.setSchema(schemas);
        }

        public override List<global::UnityLibs.Column> serialize()
        {
            List<global::UnityLibs.Column> columns = new List<global::UnityLibs.Column>();
            columns.Add(new global::UnityLibs.Column("shop_id", this.Id));
            columns.Add(new global::UnityLibs.Column("name", this.Name));
            columns.Add(new global::UnityLibs.Column("description", this.Description));
            columns.Add(new global::UnityLibs.Column("price", this.Price.ToString()));
            columns.Add(new global::UnityLibs.Column("discount_price", this.DiscountPrice.ToString()));
            columns.Add(new global::UnityLibs.Column("count", this.Count.ToString()));
            columns.Add(new global::UnityLibs.Column("extra_count", this.ExtraCount.ToString()));
            columns.Add(new global::UnityLibs.Column("product_key", this.ProductKey));
            // Dates are written with the current culture's default format and read back with
            // DateTime.Parse under the same rule.
            columns.Add(new global::UnityLibs.Column("start_date", this.StartDate.ToString()));
            columns.Add(new global::UnityLibs.Column("end_date", this.EndDate.ToString()));
            // The flag is written as the string "1" or "0", and deserialize compares it as a
            // string.
            columns.Add(new global::UnityLibs.Column("is_discount", this.IsDiscount ? "1" : "0"));
            columns.Add(new global::UnityLibs.Column("asset_bundle_name", this.AssetName));
            columns.Add(new global::UnityLibs.Column("item_type", this.ItemType.ToString()));
            return base.serialize(columns);
        }

        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            this.Id = (string)param["shop_id"];
            this.Name = (string)param["name"];
            this.Description = (string)param["description"];
            // price, discount_price, count and extra_count must all be present; null from a
            // missing key makes long.Parse throw.
            this.Price = long.Parse((string)param["price"]);
            this.DiscountPrice = long.Parse((string)param["discount_price"]);
            this.Count = long.Parse((string)param["count"]);
            this.ExtraCount = long.Parse((string)param["extra_count"]);
            this.ProductKey = (string)param["product_key"];
            this.StartDate = DateTime.Parse((string)param["start_date"]);
            this.EndDate = DateTime.Parse((string)param["end_date"]);
            // Any value other than the string "1", including a missing key, reads as false.
            this.IsDiscount = (string)param["is_discount"] == "1";
            this.AssetName = (string)param["asset_bundle_name"];
            // ToString lets item_type arrive as a number or as text, but a missing key throws
            // NullReferenceException.
            this.ItemType = long.Parse(param["item_type"].ToString());
        }
    }
}
