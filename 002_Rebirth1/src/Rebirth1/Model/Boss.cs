/*
 * Maps one boss record between the boss table and typed properties, including one attribute per
 * element enum value. setSchema, serialize and deserialize all derive the per-element columns from
 * ElementCount, so the three stay in step with the enum. create turns a raw dictionary into a
 * record with toRecord, then fills the properties through deserialize.
 */
using System.Collections.Generic;
using System.Collections;
using System;

using UnityLibs;

namespace Rebirth1.Model
{
	public class Boss : ModelBase ,IAssetBundleIcon
	{
		/// <summary>
		/// Lightweight holder for a drop entry with an asset name; it has no table mapping of its
		/// own.
		/// </summary>
		public class DropItem : IAssetBundleIcon
		{
			public long Name{ get; set; }
			public GameEnum.Rarity Rarity{ get; set; }
			public string AssetName{ get; set; }
		}
		public override string TableName {
			get{ return "boss"; }
		}

		/// <summary>
		/// Counts the names declared in GameEnum.Element; the constructor, the schema and both
		/// conversions size their element array and columns by this value.
		/// </summary>
		public static int ElementCount {
			get{ return Enum.GetNames(typeof(GameEnum.Element)).Length; }
		}

		public string Id { get; set; }

		public string MissionId{ get; set; }

		public string Name { get; set; }

		public long Level { get; set; }

		public long Speed { get; set; }

		public long Hp { get; set; }

		public long DefencePower { get; set; }

		public GameEnum.EnemyCategory Category { get; set; }

		public GameEnum.ElementAttribute[] ElementAttribute { get; set; }

		public string AssetName { get; set; }

		public string EntryId{ get; set; }

		/// <summary>
		/// The array is allocated here because deserialize writes into it by index and never
		/// creates it.
		/// </summary>
		public Boss()
		{
			ElementAttribute = new GameEnum.ElementAttribute[ElementCount];
		}

		/// <summary>
		/// Builds a boss from a raw dictionary through the same deserialize path used for stored
		/// rows, so the numeric columns must be present as parsable strings.
		/// </summary>
		public static Boss create(Dictionary<string, object> param)
		{
			var boss = new Boss();
			boss.deserialize(boss.toRecord(param));
			return boss;
		}

		protected override void setSchema (List<Schema> param)
		{
			List<Schema> list = new List<Schema> {
				new Schema(Schema.Type_Text, "id"),
				new Schema(Schema.Type_Text, "mission_id"),
				new Schema(Schema.Type_Text, "name"),
				new Schema(Schema.Type_Text, "level"),
				new Schema(Schema.Type_Text, "speed"),
				new Schema(Schema.Type_Text, "hp"),
				new Schema(Schema.Type_Text, "defence_power"),
				new Schema(Schema.Type_Text, "category"),
				new Schema(Schema.Type_Text, "asset_bundle_name"),
				new Schema(Schema.Type_Text, "entry_id")
			};

			// Adds element_attribute_1 up to element_attribute_N; with three element names this
			// gives element_attribute_1, element_attribute_2 and element_attribute_3.
			for(int i=0; i<ElementCount; i++)
			{
				list.Add(new Schema (Schema.Type_Text, "element_attribute_" + (i + 1)));
			}

			// A boss row is identified by entry_id and mission_id together, not by id.
			list.Add(new PrimaryKey(new string[]{ "entry_id", "mission_id" }));

			base.setSchema (list);
		}

		public override List<Column> serialize ()
		{
			List<Column> list = new List<Column> {
				new Column("id", Id),
				new Column("mission_id", MissionId),
				new Column("name", Name),
				new Column("level", Level.ToString()),
				new Column("speed", Speed.ToString()),
				new Column("hp", Hp.ToString()),
				new Column("defence_power", DefencePower.ToString()),
				new Column("category", ((int)Category).ToString()),
				new Column("asset_bundle_name", AssetName),
				new Column("entry_id", EntryId)
			};

			for(int i=0; i<ElementCount; i++)
			{
				list.Add(new Column("element_attribute_" + (i + 1), ((int)ElementAttribute[i]).ToString()));
			}
			return base.serialize(list);
		}

		public override void deserialize (Hashtable param)
		{
			base.deserialize (param);
			Id = (string)param["id"];
			MissionId = (string)param["mission_id"];
			Name = (string)param["name"];
			Level = long.Parse((string)param["level"]);
			Speed = long.Parse((string)param["speed"]);
			Hp = long.Parse((string)param ["hp"]);
			DefencePower = long.Parse((string)param["defence_power"]);
			Category = (GameEnum.EnemyCategory)int.Parse((string)param ["category"]);
			AssetName = (string)param ["asset_bundle_name"];
			EntryId = (string)param ["entry_id"];
			for(int i=0; i<ElementCount; i++)
			{
				// Each element column must hold an integer string; a missing or non-numeric value
				// makes long.Parse throw.
				ElementAttribute [i] = (GameEnum.ElementAttribute)long.Parse ((string)param ["element_attribute_" + (i + 1)]);
			}
		}
	}
}
