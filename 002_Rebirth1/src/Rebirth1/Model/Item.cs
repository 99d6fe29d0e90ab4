/*
 * Maps an item record to and from a row of the "item" table, flattening a nested equipment-info
 * object into creatable_equipment_* columns. setSchema declares the columns, serialize turns the
 * properties into Column values under those names, and deserialize reads a Hashtable with the same
 * keys back into the properties. Enums and numbers are stored as decimal strings in TEXT columns,
 * and is_new is stored as an INTEGER 1 or 0. createItem builds an Item from a raw dictionary by
 * passing it through the inherited toRecord and then deserialize.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityLibs;

namespace Rebirth1.Model
{
    public class Item : ModelBase, IAssetBundleIcon
    {

        /// <summary>
        /// テーブル名
        /// </summary>
        public override string TableName { get { return "item"; } }

        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// アイテムのID
        /// </summary>
        public string ItemId { get; set; }

        /// <summary>
        /// アイテムの名前
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 使用タイプ
        /// </summary>
        public GameEnum.ItemUseType UseType { get; set; }

        /// <summary>
        /// 魔晶子の種類
        /// </summary>
        public GameEnum.MaterialType TicketType { get; set; }

        /// <summary>
        /// レアリティ
        /// </summary>
        public GameEnum.Rarity Rarity { get; set; }

        /// <summary>
        /// アイコンの背景種類
        /// </summary>
        public GameEnum.IconBackground IconBackground { get; set; }

        /// <summary>
        /// 値段
        /// </summary>
        public long Price { get; set; }

        /// <summary>
        /// アイテム数
        /// </summary>
        public long Count { get; set; }

        /// <summary>
        /// 最新フラグ
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// アセットバンドル名
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        /// 作成可能装備の情報
        /// </summary>
        public CreatableEquipmentInfo CreatableEquipment { get; set; }

        /// <summary>
        /// [間欠泉素材]合成効果
        /// </summary>
        public string MakoComposeEffect { get; set; }

        /// <summary>
        /// [間欠泉素材]必要数
        /// </summary>
        public long NeedCount { get; set; }

        /// <summary>
        /// [間欠泉素材]マコ触媒の種類
        /// </summary>
        public GameEnum.MakoCatalystType MakoCatalystType { get; set; }

        /// <summary>
        /// [間欠泉素材]マコ触媒のランク
        /// </summary>
        public long MakoCatalystRank { get; set; }

        /// <summary>
        /// [間欠泉素材]マコ触媒の上昇値
        /// </summary>
        public long EffectValue { get; set; }

        /// <summary>
        /// Builds a new Item from a loose dictionary, so every rule of deserialize applies to
        /// whatever toRecord produces from param.
        /// </summary>
        public static Item createItem(Dictionary<string, object> param)
        {
            var item = new Item();
            // toRecord has to run first because deserialize reads a Hashtable; the same instance
            // does both steps, and its CreatableEquipment is always set once deserialize returns.
            item.deserialize(item.toRecord(param));
            return item;
        }

        /// <summary>
        /// スキーマ設定
        /// </summary>
        /// <param name="param">Param.</param>
        protected override void setSchema (List<Schema> param)
        {
            List<Schema> columns = new List<Schema> ();
            // id is the only primary-key column, so the table holds at most one row per id.
            columns.Add (new Schema ("TEXT", "id", Schema.Attribute.Primary_Key));
            columns.Add (new Schema ("TEXT", "item_id", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "name", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "use_type", Schema.Attribute.None));
            // The material_type column holds the TicketType property, so the property name and the
            // column name differ.
            columns.Add (new Schema ("TEXT", "material_type", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "rarity", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "icon_background", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "price", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "count", Schema.Attribute.None));
            // is_new is the only INTEGER column, which is why serialize writes it as an int and
            // deserialize unboxes it as an int.
            columns.Add (new Schema ("INTEGER", "is_new", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "asset_bundle_name", Schema.Attribute.None));
            // These seven columns hold the fields of CreatableEquipment, because the nested object
            // has no table of its own.
            columns.Add (new Schema ("TEXT", "creatable_equipment_material_name", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "creatable_equipment_name", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "creatable_equipment_rarity", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "creatable_equipment_asset_bundle_name", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "creatable_equipment_unlock_id", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "creatable_equipment_item_type", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "creatable_equipment_possession_count", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "mako_compose_effect", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "need_count", Schema.Attribute.None));
            // catalyst_id holds the MakoCatalystType enum, not a string id.
            columns.Add (new Schema ("TEXT", "catalyst_id", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "catalyst_rank", Schema.Attribute.None));
            columns.Add (new Schema ("TEXT", "effect_value", Schema.Attribute.None));
            base.setSchema (columns);
        }

        /// <summary>
        /// DBアクセスようにシリアライズ
        /// </summary>
        /// <returns>The serialize.</returns>
        public override List<Column> serialize ()
        {
            Item value = this;
            List<Column> columns = new List<Column> ();
            columns.Add (new Column ("id", Id));
            columns.Add (new Column ("item_id", ItemId));
            columns.Add (new Column ("name", Name));
            // Enums are written as their underlying number in text form; an enum whose value is 3
            // is stored as "3" and read back with int.Parse and a cast.
            columns.Add (new Column ("use_type", ((int)UseType).ToString ()));
            columns.Add (new Column ("material_type", ((int)TicketType).ToString ()));
            columns.Add (new Column ("rarity", ((int)Rarity).ToString ()));
            columns.Add (new Column ("icon_background", ((int)IconBackground).ToString ()));
            columns.Add (new Column ("price", Price.ToString ()));
            columns.Add (new Column ("count", Count.ToString ()));
            // Written as a boxed int rather than a string, to match the INTEGER column and the
            // (int) unboxing in deserialize.
            columns.Add (new Column ("is_new", IsNew ? 1 : 0));
            columns.Add (new Column ("asset_bundle_name", AssetName));
            // CreatableEquipment is dereferenced without a check, so it must be non-null here; an
            // Item made with new and never deserialized has it null.
            columns.Add (new Column ("creatable_equipment_material_name", CreatableEquipment.MaterialName.ToString ()));
            columns.Add (new Column ("creatable_equipment_name", CreatableEquipment.Name.ToString ()));
            columns.Add (new Column ("creatable_equipment_rarity", ((int)CreatableEquipment.Rarity).ToString ()));
            columns.Add (new Column ("creatable_equipment_asset_bundle_name", CreatableEquipment.AssetName));
            columns.Add (new Column ("creatable_equipment_unlock_id", CreatableEquipment.UnlockId));
            columns.Add (new Column ("creatable_equipment_item_type", ((int)CreatableEquipment.ItemType).ToString ()));
            columns.Add (new Column ("creatable_equipment_possession_count", CreatableEquipment.PossessionCount.ToString ()));
            columns.Add (new Column ("mako_compose_effect", MakoComposeEffect));
            columns.Add (new Column ("need_count", NeedCount.ToString ()));
            columns.Add (new Column ("catalyst_id", ((int)MakoCatalystType).ToString ()));
            columns.Add (new Column ("catalyst_rank", MakoCatalystRank.ToString ()));
            columns.Add (new Column ("effect_value", EffectValue.ToString ()));
            // Hands the finished column list to the inherited serialize overload that takes a
            // list, which produces the return value.
            return value.serialize (columns);
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="param">Param.</param>
        public override void deserialize (Hashtable param)
        {
            // The base class reads its own part of the row before this override fills the item
            // fields.
            base.deserialize (param);
            Id = (string)param ["id"];
            ItemId = (string)param ["item_id"];
            Name = (string)param ["name"];
            // Required keys: a Hashtable returns null for a missing key, and int.Parse(null)
            // throws, so a row without use_type, material_type or rarity fails here.
            UseType = (GameEnum.ItemUseType)int.Parse ((string)param ["use_type"]);
            TicketType = (GameEnum.MaterialType)int.Parse ((string)param ["material_type"]);
            Rarity = (GameEnum.Rarity)int.Parse ((string)param ["rarity"]);
            // icon_background is optional; when the key is absent the background falls back to the
            // enum value 0.
            IconBackground = (GameEnum.IconBackground)(param.ContainsKey ("icon_background") ? int.Parse ((string)param ["icon_background"]) : 0);
            Price = long.Parse ((string)param ["price"]);
            Count = long.Parse ((string)param ["count"]);
            // The value must be a boxed int; a boxed long, a string or null makes this cast throw.
            IsNew = ((int)param ["is_new"] == 1);
            AssetName = (string)param ["asset_bundle_name"];
            MakoComposeEffect = (string)param ["mako_compose_effect"];
            NeedCount = long.Parse ((string)param ["need_count"]);
            MakoCatalystType = (GameEnum.MakoCatalystType)int.Parse ((string)param ["catalyst_id"]);
            MakoCatalystRank = long.Parse ((string)param ["catalyst_rank"]);
            // effect_value is optional like icon_background and defaults to 0.
            EffectValue = param.ContainsKey ("effect_value") ? long.Parse ((string)param ["effect_value"]) : 0;
            // The equipment fields go through ToString before parsing, so they accept either a
            // string or a boxed number; a missing key still throws because ToString is called on
            // null.
            var creatableEquipmentInfo = new CreatableEquipmentInfo ();
            creatableEquipmentInfo.MaterialName = long.Parse (param ["creatable_equipment_material_name"].ToString ());
            creatableEquipmentInfo.Name = long.Parse (param ["creatable_equipment_name"].ToString ());
            creatableEquipmentInfo.Rarity = (GameEnum.Rarity)int.Parse (param ["creatable_equipment_rarity"].ToString ());
            // These two string columns are cast directly, so a missing key leaves the property
            // null instead of throwing.
            creatableEquipmentInfo.AssetName = (string)param ["creatable_equipment_asset_bundle_name"];
            creatableEquipmentInfo.UnlockId = (string)param ["creatable_equipment_unlock_id"];
            creatableEquipmentInfo.ItemType = (GameEnum.Item)int.Parse (param ["creatable_equipment_item_type"].ToString ());
            creatableEquipmentInfo.PossessionCount = long.Parse (param ["creatable_equipment_possession_count"].ToString ());
            CreatableEquipment = creatableEquipmentInfo;
        }

        /// <summary>
        /// Holds the equipment-related values of one item; serialize and deserialize move each of
        /// its seven properties through the matching creatable_equipment_* column.
        /// </summary>
        public class CreatableEquipmentInfo : IAssetBundleIcon
        {

            /// <summary>
            /// 素材名
            /// </summary>
            public long MaterialName { get; set; }

            /// <summary>
            /// 装備名
            /// </summary>
            public long Name { get; set; }

            /// <summary>
            /// レアリティ
            /// </summary>
            public GameEnum.Rarity Rarity { get; set; }

            /// <summary>
            /// 素材画像名
            /// </summary>
            public string AssetName { get; set; }

            /// <summary>
            /// 解除ID
            /// </summary>
            public string UnlockId { get; set; }

            /// <summary>
            /// アイテム種別
            /// </summary>
            public GameEnum.Item ItemType { get; set; }

            /// <summary>
            /// 所持数
            /// </summary>
            public long PossessionCount { get; set; }

            /// <summary>
            /// Starts every field at zero, empty or None, so an instance used without deserialize
            /// has no null strings.
            /// </summary>
            public CreatableEquipmentInfo ()
            {
                MaterialName = 0;
                Name = 0;
                Rarity = GameEnum.Rarity.None;
                AssetName = string.Empty;
                UnlockId = string.Empty;
                ItemType = GameEnum.Item.None;
                PossessionCount = 0;
            }
        }
    }
}
