/*
 * Maps one supporter skill to a row of the supporter_skill table and back, in the same pattern as
 * the supporter model. createSupporterSkill feeds a dictionary through toRecord into deserialize,
 * and serialize turns each property into a text Column for the base serialize. Rows are identified
 * by id and supporter_skill_id together; SupporterId is a plain text column with no key role.
 * deserialize tolerates missing keys only for the three extra effect values and for the string
 * columns, which come back null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Model
{
	public class SupporterSkill : ModelBase, IAssetBundleIcon
	{
		public SupporterSkill () {}
		
		public override string TableName
		{
			get
			{
				return "supporter_skill";
			}
		}
		
		public string Id {get; set;}
		public string SupporterSkillId { get; set; }
		public string SupporterId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public GameEnum.Rarity Rarity {get; set;}
		public GameEnum.SupporterSkillType SkillType {get; set;}
		public Int64 EffectValue {get; set;}
		public Int64 EffectValue2 { get; set; }
		public Int64 EffectValue3 { get; set; }
		public Int64 EffectValue4 { get; set; }
		public Int64 Level {get; set;}
		public string AssetName { get; set; }
		public Int64 NeedFriendlyLevel { get; set; }
		public bool IsLearned { get; set; }		//取得フラグ
		public bool IsNowUse { get; set; }		//使用中フラグ
		
		public static SupporterSkill createSupporterSkill(Dictionary<string, object> param)
		{
			var supporterSkill = new SupporterSkill();
			supporterSkill.deserialize(supporterSkill.toRecord(param));
			return supporterSkill;
		}

		protected override void setSchema( List<Schema> param )
		{
			List<Schema> mSchemaList = new List<Schema>();
			// No column carries the Primary_Key attribute here; the key is declared by the
			// PrimaryKey entry at the end of the list.
			mSchemaList.Add(new Schema("TEXT", "id", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "supporter_skill_id", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "supporter_id", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "name", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "description", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "rarity", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "type", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "effect_value", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "effect_value_2", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "effect_value_3", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "effect_value_4", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "level", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "asset_name", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "need_friendly_level", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "learned", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "now_use", new Schema.Attribute[]{}));
			// Composite key over id and supporter_skill_id, so the same id can appear in several
			// rows as long as each has a different supporter_skill_id.
			mSchemaList.Add(new UnityLibs.PrimaryKey(new string[]{"id", "supporter_skill_id"}));
			
			base.setSchema(mSchemaList);
		}
		
		public override List<Column> serialize ()
		{
			List<Column> mColumnList = new List<Column>();
			
			mColumnList.Add(new Column( "id", Id));
			mColumnList.Add(new Column( "supporter_skill_id", SupporterSkillId));
			mColumnList.Add(new Column( "supporter_id", SupporterId));
			mColumnList.Add(new Column( "name", Name));
			mColumnList.Add(new Column( "description", Description));
			mColumnList.Add(new Column( "rarity", ((int)Rarity).ToString()));
			// SkillType is written as its integer value in the type column, the same way Rarity
			// is.
			mColumnList.Add(new Column( "type", ((int)SkillType).ToString()));
			mColumnList.Add(new Column( "effect_value", EffectValue.ToString()));
			mColumnList.Add(new Column( "effect_value_2", EffectValue2.ToString()));
			mColumnList.Add(new Column( "effect_value_3", EffectValue3.ToString()));
			mColumnList.Add(new Column( "effect_value_4", EffectValue4.ToString()));
			mColumnList.Add(new Column( "level", Level.ToString()));
			mColumnList.Add(new Column( "asset_name", AssetName));
			mColumnList.Add(new Column( "need_friendly_level", NeedFriendlyLevel.ToString()));
			// bool.ToString writes "True" or "False", which Boolean.Parse in deserialize reads
			// back; any other text in learned or now_use makes deserialize throw.
			mColumnList.Add(new Column( "learned", IsLearned.ToString()));
			mColumnList.Add(new Column( "now_use", IsNowUse.ToString()));

			return this.serialize(mColumnList);
		}
		
		public override void deserialize( Hashtable param )
		{
			base.deserialize(param);
			
			this.Id = (string)param["id"];
			this.SupporterSkillId = (string)param["supporter_skill_id"];
			this.SupporterId = (string)param["supporter_id"];
			this.Name = (string)param["name"];
			this.Description = (string)param["description"];
			// Rarity and type are parsed as Int32 here, so text outside the int range throws
			// before the enum cast, and a number with no matching member is still accepted.
			this.Rarity = (GameEnum.Rarity)Int32.Parse((string)param["rarity"]);
			this.SkillType = (GameEnum.SupporterSkillType)Int32.Parse((string)param["type"]);
			this.EffectValue = Int64.Parse((string)param["effect_value"]);
			// The three extra effect values are optional: a record without the key gets 0, while a
			// present key must still hold valid Int64 text.
			this.EffectValue2 = param.ContainsKey("effect_value_2") ? Int64.Parse((string)param["effect_value_2"]) : 0;
			this.EffectValue3 = param.ContainsKey("effect_value_3") ? Int64.Parse((string)param["effect_value_3"]) : 0;
			this.EffectValue4 = param.ContainsKey("effect_value_4") ? Int64.Parse((string)param["effect_value_4"]) : 0;
			// The remaining numeric and flag columns have no such fallback and throw when their
			// key is absent.
			this.Level = Int64.Parse((string)param["level"]);
			this.AssetName = (string)param["asset_name"];
			this.NeedFriendlyLevel = Int64.Parse((string)param["need_friendly_level"]);
			this.IsLearned = Boolean.Parse((string)param["learned"]);
			this.IsNowUse = Boolean.Parse((string)param["now_use"]);
		}
	}
}
