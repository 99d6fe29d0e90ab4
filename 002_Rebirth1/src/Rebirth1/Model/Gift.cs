/*
 * Gift maps a gift record between typed properties and a row of the "gift" table keyed by id.
 * createGift turns a dictionary into a record with toRecord and fills the properties with
 * deserialize, and serialize goes the other way with one column per schema entry. Counts, levels,
 * item type and dates travel as text and are parsed back. Rarity, icon background and the received
 * flag travel as integers.
 */
using UnityLibs;
using System.Collections.Generic;
using System.Collections;
namespace Rebirth1.Model
{
	public class Gift :ModelBase, IAssetBundleIcon
	{
	    public Gift()
		{
		}

		public override string TableName{
			get{
				return "gift";
			}
		}

		public string Id{
			set;
			get;
		}

		public string ItemId{
			set;
			get;
		}
		
		public string Name{
			set;
			get;
		}
		
		public GameEnum.Rarity Rarity{
			set;
			get;
		}

		public GameEnum.IconBackground IconBackground{
			set;
			get;
		}
		
		public long Count{
			set;
			get;
		}

		public GameEnum.Item ItemType{
			set;
			get;
		}
		
		public long Level{
			set;
			get;
		}
		
		public long CompositionCount{
			set;
			get;
		}
		
		public System.DateTime AntiEnemyStartDate{
			set;
			get;
		}
		
		public System.DateTime AntiEnemyEndDate{
			set;
			get;
		}
		
		public string Message{
			set;
			get;
		}
		
		public System.DateTime LimitedTime{
			set;
			get;
		}
		
		public System.DateTime GetTime{
			set;
			get;
		}
		
		public bool IsReceived{
			set;
			get;
		}

		public string AssetName{
			set;
			get;
		}

		/// <summary>
		/// deserialize only reads a Hashtable, so the dictionary is converted by toRecord before
		/// any property is set.
		/// </summary>
		public static Gift createGift(Dictionary<string, object> param)
		{
			var gift = new Gift();
			gift.deserialize(gift.toRecord(param));
			return gift;
		}

		/// <summary>
		/// Several column names differ from their properties: received for IsReceived,
		/// asset_bundle_name for AssetName, anti_enemy_id_start_date and anti_enemy_id_end_date for
		/// the anti-enemy dates, so a rename has to be made here and in serialize and deserialize.
		/// </summary>
		protected override void setSchema(List<Schema> param)
		{
			List<Schema> param_schema = new List<Schema>();
			param_schema.Add(new Schema("TEXT","id",Schema.Attribute.Primary_Key));
			param_schema.Add(new Schema("TEXT","item_id"));
			param_schema.Add(new Schema("TEXT","name"));
			param_schema.Add(new Schema("INTEGER","rarity"));
			param_schema.Add(new Schema("INTEGER","icon_background"));
			param_schema.Add(new Schema("TEXT","count"));
			param_schema.Add(new Schema("TEXT","item_type"));
			param_schema.Add(new Schema("TEXT","level"));
			param_schema.Add(new Schema("TEXT","composition_count"));
			param_schema.Add(new Schema("TEXT","anti_enemy_id_start_date"));
			param_schema.Add(new Schema("TEXT","anti_enemy_id_end_date"));
			param_schema.Add(new Schema("TEXT","message"));
			param_schema.Add(new Schema("TEXT","limited_time"));
			param_schema.Add(new Schema("TEXT","get_time"));
			param_schema.Add(new Schema("INTEGER","received"));
			param_schema.Add(new Schema("TEXT","asset_bundle_name"));
			base.setSchema(param_schema);
		}

		public override List<Column> serialize()
		{
			List<Column> param_columns = new List<Column>();
			param_columns.Add(new Column("id",Id));
			param_columns.Add(new Column("item_id",ItemId));
			param_columns.Add(new Column("name",Name));
			param_columns.Add(new Column("rarity",(long)Rarity));
			param_columns.Add(new Column("icon_background",(long)IconBackground));
			// Count, Level and CompositionCount are written as decimal text to match their TEXT
			// columns, and deserialize reads them back with long.Parse, so 25 becomes "25" and
			// then 25 again.
			param_columns.Add(new Column("count",Count.ToString()));
			// ItemType is stored as its numeric value rather than its enum name so that long.Parse
			// can recover it; an enum value of 3 is stored as "3".
			param_columns.Add(new Column("item_type",((long)ItemType).ToString()));
			param_columns.Add(new Column("level",Level.ToString()));
			param_columns.Add(new Column("composition_count",CompositionCount.ToString()));
			// Dates are written with DateTime.ToString and read with DateTime.Parse, both in the
			// current culture's format, so the stored text must parse under the culture that loads
			// it.
			param_columns.Add(new Column("anti_enemy_id_start_date",AntiEnemyStartDate.ToString()));
			param_columns.Add(new Column("anti_enemy_id_end_date",AntiEnemyEndDate.ToString()));
			param_columns.Add(new Column("message",Message));
			param_columns.Add(new Column("limited_time",LimitedTime.ToString()));
			param_columns.Add(new Column("get_time",GetTime.ToString()));
			param_columns.Add(new Column("received",IsReceived?1:0));
			param_columns.Add(new Column("asset_bundle_name",AssetName));
			return base.serialize(param_columns);
		}

		/// <summary>
		/// Only icon_background, level, composition_count and the two anti-enemy dates are guarded
		/// by ContainsKey, and every other column is read unconditionally.
		/// </summary>
		public override void deserialize(Hashtable param)
		{
			base.deserialize(param);
			Id = (string)param["id"];
			ItemId = (string)param["item_id"];
			Name = (string)param["name"];
			Rarity = (GameEnum.Rarity)param["rarity"];
			IconBackground = param.ContainsKey("icon_background")? (GameEnum.IconBackground)param["icon_background"] : default(GameEnum.IconBackground);
			Count = long.Parse((string)param["count"]);
			ItemType = (GameEnum.Item)long.Parse((string)param["item_type"]);
			// A record without level gets level 1, and one without composition_count gets 0.
			Level = param.ContainsKey("level")? long.Parse((string)param["level"]): 1;
			CompositionCount = param.ContainsKey("composition_count")? long.Parse((string)param["composition_count"]):0;
			// Missing anti-enemy dates fall back to the fixed string, which parses to 1 January
			// 2000 at midnight.
			AntiEnemyStartDate = System.DateTime.Parse(param.ContainsKey("anti_enemy_id_start_date")?(string)param["anti_enemy_id_start_date"]:"2000/1/1 0:0:0");
			AntiEnemyEndDate = System.DateTime.Parse(param.ContainsKey("anti_enemy_id_end_date")?(string)param["anti_enemy_id_end_date"]:"2000/1/1 0:0:0");
			Message = (string)param["message"];
			LimitedTime = System.DateTime.Parse((string)param["limited_time"]);
			GetTime = System.DateTime.Parse((string)param["get_time"]);
			// The gift counts as received only when the stored integer is exactly 1, and serialize
			// writes 1 or 0 to match.
			IsReceived = (int)param["received"]==1;
			AssetName = (string)param["asset_bundle_name"];
		}
	}
}
