/*
 * RouletteInfo holds one roulette's settings and converts between that and a row of the "roulette"
 * table. createRouletteInfo turns a dictionary into a record with toRecord and passes it to
 * deserialize. serialize writes the same column names that deserialize reads. Type, Gem and the
 * dates are stored as text and parsed back, and IsCampaign is stored as a 0/1 integer.
 */
namespace Rebirth1.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityLibs;

    public class RouletteInfo : ModelBase, IAssetBundleIcon
    {
        public string Id { get; set; }

        public string RouletteName { get; set; }

        public GameEnum.RouletteType Type { get; set; }

        public long Gem { get; set; }

        public string TicketId { get; set; }

        public string AssetName { get; set; }

        public string SelectMessage { get; set; }

        public string ExecuteMessage { get; set; }

        public bool IsCampaign { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// Leaves every property at its default, with DateTime.MinValue for both dates.
        /// </summary>
        public RouletteInfo()
        {

        }

        public override string TableName
        {
            get
            {
                return "roulette";
            }
        }

        /// <summary>
        /// Calls toRecord on the new instance itself, then fills that instance from the result.
        /// </summary>
        public static RouletteInfo createRouletteInfo(Dictionary<string, object> param)
        {
            var rouletteInfo = new RouletteInfo();
            rouletteInfo.deserialize(rouletteInfo.toRecord(param));
            return rouletteInfo;
        }

        /// <summary>
        /// The param list is ignored. The key is the pair id and type, so one id can have one row
        /// per roulette type.
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            List<Schema> republic = new List<Schema>();
            republic.Add(new Schema(type: "TEXT", name: "id"));
            republic.Add(new Schema(type: "TEXT", name: "roulette_name"));
            republic.Add(new Schema(type: "TEXT", name: "type"));
            republic.Add(new Schema(type: "TEXT", name: "gem"));
            republic.Add(new Schema(type: "TEXT", name: "ticket_id"));
            // SelectMessage and ExecuteMessage are kept under these longer column names, and
            // serialize and deserialize use the same names.
            republic.Add(new Schema(type: "TEXT", name: "always_roulette_select_message"));
            republic.Add(new Schema(type: "TEXT", name: "always_roulette_execute_message"));
            republic.Add(new Schema(type: "INTEGER", name: "is_campaign"));
            republic.Add(new Schema(type: "TEXT", name: "asset_bundle_name"));
            republic.Add(new Schema(type: "TEXT", name: "start_date"));
            republic.Add(new Schema(type: "TEXT", name: "end_date"));

            republic.Add(new PrimaryKey("id", "type"));
            base.setSchema(republic);
        }

        public override List<global::UnityLibs.Column> serialize()
        {
            List<global::UnityLibs.Column> columns = new List<global::UnityLibs.Column>();

            columns.Add(new global::UnityLibs.Column("id", this.Id));
            columns.Add(new global::UnityLibs.Column("roulette_name", this.RouletteName));
            // Type is written as its int value in text, for example "2", and deserialize parses it
            // as long, then int, then casts it to the enum.
            columns.Add(new global::UnityLibs.Column("type", ((int)this.Type).ToString()));
            columns.Add(new global::UnityLibs.Column("gem", this.Gem.ToString()));
            columns.Add(new global::UnityLibs.Column("ticket_id", this.TicketId));
            columns.Add(new global::UnityLibs.Column("always_roulette_select_message", this.SelectMessage));
            columns.Add(new global::UnityLibs.Column("always_roulette_execute_message", this.ExecuteMessage));
            columns.Add(new global::UnityLibs.Column("is_campaign", this.IsCampaign ? 1 : 0));
            columns.Add(new global::UnityLibs.Column("asset_bundle_name", this.AssetName));
            // DateTime.ToString() here and DateTime.Parse in deserialize both follow the current
            // culture's date format.
            columns.Add(new global::UnityLibs.Column("start_date", this.StartDate.ToString()));
            columns.Add(new global::UnityLibs.Column("end_date", this.EndDate.ToString()));
            return base.serialize(columns);
        }

        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);
            this.Id = (string)param["id"];
            this.RouletteName = (string)param["roulette_name"];
            // Any missing numeric or date key gives null, and the parse throws.
            this.Type = (GameEnum.RouletteType)(int)long.Parse((string)param["type"]);
            this.Gem = long.Parse((string)param["gem"]);
            this.TicketId = (string)param["ticket_id"];
            this.SelectMessage = (string)param["always_roulette_select_message"];
            this.ExecuteMessage = (string)param["always_roulette_execute_message"];
            // Only a boxed int of 1 means true, and a missing key throws on unboxing.
            this.IsCampaign = (int)param["is_campaign"] == 1;
            this.AssetName = (string)param["asset_bundle_name"];
            this.StartDate = System.DateTime.Parse((string)param["start_date"]);
            this.EndDate = System.DateTime.Parse((string)param["end_date"]);
        }
    }
}
