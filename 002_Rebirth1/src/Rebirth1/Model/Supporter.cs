/*
 * Maps a supporter record to and from a row of the supporter table, one property per column.
 * createSupporter turns a key/value dictionary into a record through toRecord and fills a new
 * object with deserialize. serialize goes the other way, turning each property into a text Column
 * before handing the list to the base serialize. setSchema, serialize and deserialize each spell
 * out the same column names, so a column added or renamed must change in all three. Every column
 * is declared TEXT, so numbers, the rarity enum, times and spans are written as strings and parsed
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Model
{
	public class Supporter  : ModelBase, IAssetBundleIcon
	{
		public Supporter () {}

		public override string TableName
		{
			get
			{
				return "supporter";
			}
		}
		
		public string Id {get; set;}
		public string SupporterId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Int64 Level {get; set;}
		public GameEnum.Rarity Rarity {get; set;}
		public Int64 Exp {get; set;}
		public Int64 NextExp { get; set;}
		public string  Skill1 {get; set;}
		public string  Skill2 {get; set;}
		/// <summary>
		/// Count has no column in setSchema, serialize or deserialize, so it is never saved or
		/// loaded and keeps only what a caller sets in memory.
		/// </summary>
		public long Count { get; set; }
		public string AssetName { get; set; }
		public string AssetName2D { get; set; }
		public System.DateTime SortieTime { get; set; }
		public System.TimeSpan SortieRecoverySpan { get; set; }
		public System.DateTime TalkTime { get; set; }
		public System.TimeSpan TalkRecoverySpan { get; set; }
		public long TalkAP { get; set; }
		public Int64 TalkCountUntilLevelUp { get; set; }
		
		/// <summary>
		/// Throws if the dictionary lacks a numeric or time key that deserialize reads, or holds
		/// text that fails to parse, since a missing key reads as null and the Parse calls reject
		/// null.
		/// </summary>
		public static Supporter createSupporter(Dictionary<string, object> param)
		{
			var supporter = new Supporter();
			supporter.deserialize(supporter.toRecord(param));
			return supporter;
		}

		protected override void setSchema( List<Schema> param )
		{
			// The param argument is not read; the full column list is built here and passed to the
			// base.
			List<Schema> mSchemaList = new List<Schema>();
			// id is the only column marked primary key, so each row is keyed by that single
			// string.
			mSchemaList.Add(new Schema("TEXT", "id", new Schema.Attribute[]{Schema.Attribute.Primary_Key}));
			mSchemaList.Add(new Schema("TEXT", "supporter_id", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "name", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "description", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "rarity", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "level", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "experience", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "next_experience", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "skill_1", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "skill_2", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "asset_name_icon", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "asset_name_2d", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "sortie_time", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "sortie_recovery_span", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "talk_time", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "talk_recovery_span", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "talk_ap", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "talk_count_until_level_up", new Schema.Attribute[]{}));
			
			base.setSchema(mSchemaList);
		}
		
		public override List<Column> serialize ()
		{
			List<Column> mColumnList = new List<Column>();
			
			mColumnList.Add(new Column( "id", Id));
			mColumnList.Add(new Column( "supporter_id", SupporterId));
			mColumnList.Add(new Column( "name", Name));
			mColumnList.Add(new Column( "description", Description));
			// Rarity goes out as its integer value: a member whose value is 3 becomes "3", which
			// deserialize parses with Int64.Parse and casts back to the enum.
			mColumnList.Add(new Column( "rarity", ((int)Rarity).ToString()));
			mColumnList.Add(new Column( "level", Level.ToString()));
			mColumnList.Add(new Column( "experience", Exp.ToString()));
			mColumnList.Add(new Column( "next_experience", NextExp.ToString()));
			mColumnList.Add(new Column( "skill_1", Skill1));
			mColumnList.Add(new Column( "skill_2", Skill2));
			mColumnList.Add(new Column( "asset_name_icon", AssetName));
			mColumnList.Add(new Column( "asset_name_2d", AssetName2D));
			// sortie_time and talk_time use DateTime's default ToString, formatted by the current
			// culture, and deserialize reads them with DateTime.Parse, so both sides need
			// compatible culture settings.
			mColumnList.Add(new Column( "sortie_time", SortieTime.ToString()));
			mColumnList.Add(new Column( "sortie_recovery_span", SortieRecoverySpan.ToString()));
			mColumnList.Add(new Column( "talk_time", TalkTime.ToString()));
			mColumnList.Add(new Column( "talk_recovery_span", TalkRecoverySpan.ToString()));
			mColumnList.Add(new Column( "talk_ap", TalkAP.ToString()));
			mColumnList.Add(new Column( "talk_count_until_level_up", TalkCountUntilLevelUp.ToString()));

			return this.serialize(mColumnList);
		}
		
		public override void deserialize( Hashtable param )
		{
			// The base class sees the record before any field here is set.
			base.deserialize(param);
			
			// String columns are cast directly, so a missing key leaves the property null instead
			// of throwing.
			this.Id = (string)param["id"];
			this.SupporterId = (string)param["supporter_id"];
			this.Name = (string)param["name"];
			this.Description = (string)param["description"];
			// Numeric, enum and time columns throw on a missing key or unparsable text; a number
			// with no matching Rarity member is still accepted by the cast.
			this.Rarity = (GameEnum.Rarity)Int64.Parse((string)param["rarity"]);
			this.Level = Int64.Parse((string)param["level"]);
			this.Exp = Int64.Parse((string)param["experience"]);
			this.NextExp = Int64.Parse((string)param["next_experience"]);
			this.Skill1 = (string)param["skill_1"];
			this.Skill2 = (string)param["skill_2"];
			this.AssetName = (string)param["asset_name_icon"];
			this.AssetName2D = (string)param["asset_name_2d"];
			this.SortieTime = DateTime.Parse((string)param["sortie_time"]);
			this.SortieRecoverySpan = TimeSpan.Parse((string)param["sortie_recovery_span"]);
			this.TalkTime = DateTime.Parse((string)param["talk_time"]);
			this.TalkRecoverySpan = TimeSpan.Parse((string)param["talk_recovery_span"]);
			this.TalkAP = Int64.Parse( (string)param["talk_ap"]);
			this.TalkCountUntilLevelUp = Int64.Parse( (string)param["talk_count_until_level_up"]);
		}
	}
}
