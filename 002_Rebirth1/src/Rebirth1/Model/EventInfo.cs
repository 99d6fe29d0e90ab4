using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Model
{
    /// <summary>
    /// Cached limited-time event. Name and Description hold numeric values, not display text. The
    /// start, end and half-end dates bound the event.
    /// </summary>
    public class EventInfo : ModelBase, IAssetBundleIcon  {
        /// <summary>
        /// Initializes a new instance of the <see cref="Rebirth1.Model.EventInfo"/> class.
        /// </summary>
        public EventInfo()
            : base()
        {
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public override string TableName {
            get {
                // event_id is the single-column primary key of this table.
                return "event";
            }
        }
    
        /// <summary>
        /// Gets or sets the event identifier.
        /// </summary>
        /// <value>The event identifier.</value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public Int64 Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public Int64 Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is reward.
        /// </summary>
        /// <value><c>true</c> if this instance is reward; otherwise, <c>false</c>.</value>
        public Boolean IsReward { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ranking.
        /// </summary>
        /// <value><c>true</c> if this instance is ranking; otherwise, <c>false</c>.</value>
        public Boolean IsRanking { get; set; }

        /// <summary>
        /// Gets or sets the mission category.
        /// </summary>
        /// <value>The mission category.</value>
        public GameEnum.MissionCategory MissionCategory { get; set; }

        /// <summary>
        /// Gets or sets the event menu type.
        /// </summary>
        /// <value>The event menu type.</value>
        public GameEnum.EventMenuType EventMenuType { get; set; }

        /// <summary>
        /// Gets or sets the name of the asset.
        /// </summary>
        /// <value>The name of the asset.</value>
        public String AssetName { get; set; }

        /// <summary>
        /// Gets the name of the large asset.
        /// </summary>
        /// <value>The name of the large asset.</value>
        public String LargeAssetName { get { return this.AssetName + "L"; } }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public String Url { get; set; }

        /// <summary>
        /// Gets or sets the name of the menu.
        /// </summary>
        /// <value>The name of the menu.</value>
        public string MenuName { get; set; }

        /// <summary>
        /// Gets or sets the menu label.
        /// </summary>
        /// <value>The menu label.</value>
        public string MenuLabel { get; set; }

        /// <summary>
        /// Gets or sets the name of the campaign asset.
        /// </summary>
        /// <value>The name of the campaign asset.</value>
        public string CampaignAssetName { get; set; }

        /// <summary>
        /// Gets or sets the bgm id.
        /// </summary>
        /// <value>The bgm id.</value>
        public Int64 BgmId { get; set;}

        /// <summary>
        /// Gets or sets the first half end date.
        /// </summary>
        /// <value>The first half end date.</value>
        public DateTime FirstHalfEndDate { get; set; }
        
        /// <summary>
        /// Gets or sets the second half end date.
        /// </summary>
        /// <value>The second half end date.</value>
        public DateTime SecondHalfEndDate { get; set; }

        /// <summary>
        /// Gets or sets the ranking result description.
        /// </summary>
        /// <value>The ranking result description.</value>
        public long RankingResultDescription { get; set; }

        /// <summary>
        /// Gets or sets the name of the ranking result asset.
        /// </summary>
        /// <value>The name of the ranking result asset.</value>
        public string RankingResultAssetName { get; set; }

        /// <summary>
        /// Gets the name of the ranking result large asset.
        /// </summary>
        /// <value>The name of the ranking result large asset.</value>
        public string RankingResultLargeAssetName { get { return this.RankingResultAssetName + "L"; } }

        /// <summary>
        /// Gets or sets the name of the ranking result campaign asset.
        /// </summary>
        /// <value>The name of the ranking result campaign asset.</value>
        public string RankingResultCampaignAssetName { get; set; }
        
        public static EventInfo createEventInfo(Dictionary<string, object> param)
        {
            var eventInfo = new EventInfo();
            eventInfo.deserialize(eventInfo.toRecord(param));
            return eventInfo;
        }

        /// <summary>
        /// Sets the schema.
        /// </summary>
        /// <param name="param">Parameter.</param>
        protected override void setSchema(List<Schema> param) {
            // Column names must match the keys used in serialize and deserialize. Only is_reward
            // and is_ranking are INTEGER 0/1; everything else is TEXT.
            List<Schema> schemaList = new List<Schema>
            {
                new Schema("TEXT", "event_id", new Schema.Attribute[] { Schema.Attribute.Primary_Key }),
                new Schema("TEXT", "name"),
                new Schema("TEXT", "description"),
                new Schema("INTEGER", "is_reward"),
                new Schema("INTEGER", "is_ranking"),
                new Schema("TEXT", "mission_category"),
                new Schema("TEXT", "event_menu_type"),
                new Schema("TEXT", "asset_bundle_name"),
                new Schema("TEXT", "start_date"),
                new Schema("TEXT", "end_date"),
                new Schema("TEXT", "url"),
                new Schema("TEXT", "menu_name"),
                new Schema("TEXT", "menu_label"),
                new Schema("TEXT", "campaign_asset_name"),
                new Schema("TEXT", "bgm_id"),
                new Schema("TEXT", "ranking_result_description"),
                new Schema("TEXT", "first_half_end_date"),
                new Schema("TEXT", "second_half_end_date"),
                new Schema("TEXT", "ranking_result_asset_bundle_name"),
                new Schema("TEXT", "ranking_result_campaign_asset_name"),
            };

            base.setSchema(schemaList);
        }
    
        /// <summary>
        /// Serialize this instance.
        /// </summary>
        public override List<Column> serialize() { 
            EventInfo info = this;
            List<Column> schemaList = new List<Column>
            {
                new Column("event_id", Id),
                new Column("name", Name.ToString()),
                new Column("description", Description.ToString()),
                new Column("is_reward", IsReward ? 1 : 0),
                new Column("is_ranking", IsRanking ? 1 : 0),
                new Column("mission_category", ((int)MissionCategory).ToString()),
                new Column("event_menu_type", ((int)EventMenuType).ToString()),
                new Column("asset_bundle_name", AssetName),
                new Column("start_date", StartDate.ToString()),
                new Column("end_date", EndDate.ToString()),
                new Column("url",  Url),
                new Column("menu_name", MenuName),
                new Column("menu_label",  MenuLabel),
                new Column("campaign_asset_name", CampaignAssetName),
                new Column("bgm_id", BgmId.ToString()),
                new Column("ranking_result_description", RankingResultDescription.ToString()),
                new Column("first_half_end_date", FirstHalfEndDate.ToString()),
                new Column("second_half_end_date", SecondHalfEndDate.ToString()),
                new Column("ranking_result_asset_bundle_name", RankingResultAssetName),
                new Column("ranking_result_campaign_asset_name", RankingResultCampaignAssetName),
            };
            return info.serialize(schemaList);
        }

        /// <summary>
        /// Deserialize the specified param.
        /// </summary>
        /// <param name="param">Parameter.</param>
        public override void deserialize(Hashtable param) {
            base.deserialize(param);
            this.Id = (string)param["event_id"];
            // Name and Description are Int64, so these columns must hold numeric text.
            this.Name = long.Parse((string)param["name"]);
            this.Description = long.Parse((string)param["description"]);
            this.IsReward = (int)param["is_reward"] == 1;
            this.IsRanking = (int)param["is_ranking"] == 1;
            // Enums are stored as integer text and narrowed from long to int before the cast.
            this.MissionCategory = (GameEnum.MissionCategory)(int)long.Parse((string)param["mission_category"]);
            this.EventMenuType = (GameEnum.EventMenuType)(int)long.Parse((string)param["event_menu_type"]);
            this.AssetName = (string)param["asset_bundle_name"];
            // Both dates are required. A missing or unparsable value throws rather than falling
            // back.
            this.StartDate = DateTime.Parse((string)param["start_date"]);
            this.EndDate = DateTime.Parse((string)param["end_date"]);
            // The optional text columns become null when the key is absent from the row.
            this.Url = param.ContainsKey("url") ? (string)param["url"] : null;
            this.MenuName = param.ContainsKey("menu_name") ? (string)param["menu_name"] : null;
            this.MenuLabel = param.ContainsKey("menu_label") ? (string)param["menu_label"] : null;
            this.CampaignAssetName = param.ContainsKey("campaign_asset_name") ? (string)param["campaign_asset_name"] : null;
            // bgm_id is required, unlike the optional columns around it.
            this.BgmId = long.Parse((string)param["bgm_id"]);
            // An absent ranking_result_description is read as 0.
            this.RankingResultDescription = param.ContainsKey("ranking_result_description") ? long.Parse((string)param["ranking_result_description"]) : 0;
            // When either half-end date is absent, it is set to the moment of loading rather than
            // to a stored value. Two loads of the same row can therefore give different values.
            this.FirstHalfEndDate = !param.ContainsKey("first_half_end_date") ? DateTime.Now : DateTime.Parse((string)param["first_half_end_date"]);
            this.SecondHalfEndDate = !param.ContainsKey("second_half_end_date") ? DateTime.Now : DateTime.Parse((string)param["second_half_end_date"]);
            // RankingResultLargeAssetName appends "L" to this value. When the key is absent this
            // is null, and the derived name is just "L".
            this.RankingResultAssetName = param.ContainsKey("ranking_result_asset_bundle_name") ? (string)param["ranking_result_asset_bundle_name"] : null;
            this.RankingResultCampaignAssetName = param.ContainsKey("ranking_result_campaign_asset_name") ? (string)param["ranking_result_campaign_asset_name"] : null;
        }
    }
}
