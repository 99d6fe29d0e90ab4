/*
 * Maps one chapter row, keyed by mission_category plus chapter_id, to typed properties and stores
 * every value as text.
 */
using System;
using UnityLibs;
using System.Collections.Generic;
using System.Collections;

namespace Rebirth1.Model
{
	public class Chapter : ModelBase
	{
		public override string TableName {
			get{ return "chapter"; }
		}
		public string MissionCategory { get; set; }

		public string ChapterId { get; set; }

		public string Name { get; set; }

		public DateTime LimitTime { get; set; }

		public bool IsNew { get; set; }

		public bool IsClear { get; set; }

		public Chapter ()
		{
		}

		protected override void setSchema (List<Schema> param)
		{	
			List<Schema> list = new List<Schema> {
				new Schema (Schema.Type_Text, "mission_category"),
				new Schema (Schema.Type_Text, "chapter_id"),
				new Schema (Schema.Type_Text, "name"),
				new Schema (Schema.Type_Text, "limit_time"),
				new Schema (Schema.Type_Text, "is_new"),
				new Schema (Schema.Type_Text, "is_clear"),
				new PrimaryKey(new string[]{ "mission_category", "chapter_id" })
			};

			base.setSchema (list);
		}

		public override List<Column> serialize ()
		{
			// The limit time is written with the current culture's DateTime.ToString format and
			// read back with DateTime.Parse, so both sides need the same culture for it to
			// round-trip; flags become "1" or "0".
			List<Column> list = new List<Column> {
				new Column ("mission_category", MissionCategory),
				new Column ("chapter_id", ChapterId),
				new Column ("name", Name),
				new Column ("limit_time", LimitTime.ToString()),
				new Column ("is_new", IsNew ? "1" : "0"),
				new Column ("is_clear", IsClear ? "1" : "0")
			};

			return base.serialize (list);
		}

		public override void deserialize (Hashtable param)
		{
			base.deserialize (param);
			MissionCategory = (string)param ["mission_category"];
			ChapterId = (string)param ["chapter_id"];
			Name = (string)param ["name"];
			// Using ToString instead of a string cast accepts any stored object type for this
			// column.
			LimitTime = DateTime.Parse (param["limit_time"].ToString());
			// Only the exact text "1" reads as true; anything else, including a missing column,
			// gives false.
			IsNew = (string)param ["is_new"] == "1" ? true : false;
			IsClear = (string)param ["is_clear"] == "1" ? true : false;
		}
	}
}
