/*
 * Maps one owned material item (name, rarity, type, effect, price and count) to and from a row of
 * the "material" table through ModelBase. setSchema declares the columns, serialize builds named
 * Column values from the properties, and deserialize fills the properties back from a Hashtable
 * row. Enums and numbers are stored as text, and the two flags as 0/1 integers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityLibs;


namespace Rebirth1.Model{
	public class Material : ModelBase, IAssetBundleIcon {
		public override string TableName {
			get {
				return "material";
			}
		}

		public string Id { get; set; }
		public string MaterialId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public GameEnum.Rarity Rarity { get; set; }
		public GameEnum.AddEffectType EffectType { get; set; }
		public GameEnum.MaterialType Type { get; set; }
		public long EffectValue { get; set; }
		public long Price { get; set; }
		/// <summary>
		/// Number of this material held; stored as text and read back with long.Parse.
		/// </summary>
		public long Count { get; set; }
		public bool IsNew { get; set; }
		public bool IsAchieved { get; set; }
		public string AssetName { get; set; }

		public Material ()
		{
		}
		
		/// <summary>
		/// The asset name is declared as asset_name here, matching serialize and deserialize.
		/// </summary>
		protected override void setSchema (List<Schema> param)
		{
			// Enum and numeric columns are TEXT while the flags are INTEGER, which sets the casts
			// deserialize must use.
			List<Schema> paramList = new List<Schema> ();
			
			paramList.Add (new Schema ("TEXT", "id", Schema.Attribute.Primary_Key));
			paramList.Add (new Schema ("TEXT", "material_id"));
			paramList.Add (new Schema ("TEXT", "name"));
			paramList.Add (new Schema ("TEXT", "description"));
			paramList.Add (new Schema ("TEXT", "rarity"));
			paramList.Add (new Schema ("TEXT", "type"));
			paramList.Add (new Schema ("TEXT", "effect_type"));
			paramList.Add (new Schema ("TEXT", "effect_value"));
			paramList.Add (new Schema ("TEXT", "price"));
			paramList.Add (new Schema ("TEXT", "count"));
			paramList.Add (new Schema ("INTEGER", "is_new"));
			paramList.Add (new Schema ("INTEGER", "is_achieved"));
			paramList.Add (new Schema ("TEXT", "asset_name"));
			
			base.setSchema (paramList);
		}
		
		public override List<Column> serialize ()
		{
			// param is this instance. The call below takes the list, so it reaches the inherited
			// serialize overload rather than this parameterless method.
			Material param = this;
			
			List<Column> paramList = new List<Column> ();
			
			paramList.Add (new Column ("id", Id, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("material_id", MaterialId, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("name", Name, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("description", Description, Column.ConditionType.None, Column.ConjuctionType.None));
			// Enums are written as their integer value in text form.
			paramList.Add (new Column ("rarity", ((int)Rarity).ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("type", ((int)Type).ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("effect_type", ((int)EffectType).ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("effect_value", EffectValue.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("price", Price.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("count", Count.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("asset_name", AssetName, Column.ConditionType.None, Column.ConjuctionType.None));
			// Flags are written as the integers 1 or 0.
			paramList.Add (new Column ("is_new", IsNew ? 1 : 0, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("is_achieved", IsAchieved ? 1 : 0, Column.ConditionType.None, Column.ConjuctionType.None));
			
			return param.serialize (paramList);
		}
		
		public override void deserialize (Hashtable param)
		{
			// The base class reads its own part of the row first.
			base.deserialize (param);
			Id = (string)param ["id"];
			MaterialId = (string)param ["material_id"];
			Name = (string)param ["name"];
			Description = (string)param ["description"];
			// Parses the integer text as long and then casts it to the enum.
			Rarity = (GameEnum.Rarity)(long.Parse ((string)param ["rarity"]));
			Type = (GameEnum.MaterialType)(long.Parse ((string)param ["type"]));
			EffectType = (GameEnum.AddEffectType)(long.Parse ((string)param ["effect_type"]));
			EffectValue = long.Parse ((string)param ["effect_value"]);
			Price = long.Parse ((string)param ["price"]);
			Count = long.Parse ((string)param ["count"]);
			AssetName = (string)param ["asset_name"];
			// The boxed values must be ints for these unboxing casts, and only exactly 1 reads as
			// true.
			IsNew = ((int)param ["is_new"] == 1);
			IsAchieved = ((int)param ["is_achieved"] == 1);
		}
	}
}
