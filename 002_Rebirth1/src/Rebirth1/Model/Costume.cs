/*
 * Maps one costume row to four text properties, with id as the sole primary key and costume_id
 * kept as an ordinary column.
 */
using System.Collections.Generic;
using UnityLibs;
using System.Collections;
using System;

namespace Rebirth1.Model
{
	public class Costume : ModelBase
	{
		public override string TableName {
			get{ return "costume"; }
		}
		public string Id{ get; set; }


		public string CostumeId
		{
			get;
			set;
		}

		public string Name{ get; set; }

		public string AssetName{ get; set; }

		public Costume ()
		{
		}

		/// <summary>
		/// Converts a raw dictionary with toRecord and fills the object through deserialize; a
		/// property is set only when its key uses the column name from setSchema.
		/// </summary>
		public static Costume createCostume(Dictionary<string, object> param)
		{
			var costume = new Costume();
			costume.deserialize(costume.toRecord(param));
			return costume;
		}

		protected override void setSchema (List<Schema> param)
		{	
			List<Schema> list = new List<Schema> {
				new Schema (Schema.Type_Text, "id", Schema.Attribute.Primary_Key),
				new Schema (Schema.Type_Text, "costume_id"),
				new Schema (Schema.Type_Text, "name"),
				new Schema (Schema.Type_Text, "asset_bundle_name")
			};

			base.setSchema (list);
		}

		public override List<Column> serialize ()
		{
			List<Column> list = new List<Column> {
				new Column ("id", Id),
				new Column ("costume_id", CostumeId),
				new Column ("name", Name),
				new Column ("asset_bundle_name", AssetName)
			};

			return base.serialize (list);
		}

		public override void deserialize (Hashtable param)
		{
			// Every column is read with a string cast, so a missing column leaves its property
			// null rather than throwing.
			base.deserialize (param);
			Id = (string)param["id"];
			CostumeId = (string)param["costume_id"];
			Name = (string)param["name"];
			AssetName = (string)param["asset_bundle_name"];
		}
	}
}
