/*
 * Maps one way_of_take_material row onto a ModelBase subclass: an item, the chapter and mission it
 * is tied to, a gasoline amount and two enemy slots, each with a type, an ID and an asset bundle
 * name. create builds an instance from a dictionary through toRecord and deserialize. setSchema
 * and serialize list the fourteen columns in the same order, with enum and number properties
 * written as text. deserialize converts every value back through ToString and, for numeric fields,
 * long.Parse, so it accepts numbers and numeric strings alike.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityLibs;
namespace Rebirth1.Model
{
	/// <summary>
	/// ModelClass(自動生成)
	/// </summary>
	public class WayOfTakeMaterial : ModelBase
	{
		public WayOfTakeMaterial()
		{
		}

		/// <summary>
		/// テーブル名
		/// </summary>
		public override string TableName
		{
			get
			{
				return "way_of_take_material";
			}
		}

		//プロパティ;
	// ID
	public string Id {get; set;}

	// アイテムID
	public string ItemId {get; set;}

	// ミッションタイプ
	public GameEnum.MissionCategory MissionCategory {get; set;}

	// 章ID
	public string ChapterId {get; set;}

	// 章名
	public string ChapterName {get; set;}

	// ミッションID
	public string MissionId {get; set;}

	// ミッション名
	public string MissionName {get; set;}

	// ガソリン
	public long Gasoline {get; set;}

	// エネミータイプ1
	public GameEnum.EnemyType EnemyType1 {get; set;}

	// エネミーID1
	public string EnemyId1 {get; set;}

	// エネミーアセットバンドル名1
	public string EnemyAssetBundleName1 {get; set;}

	// エネミータイプ2
	public GameEnum.EnemyType EnemyType2 {get; set;}

	// エネミーID2
	public string EnemyId2 {get; set;}

	// エネミーアセットバンドル名2
	public string EnemyAssetBundleName2 {get; set;}
 
		/// <summary>
		/// toRecord is called on the new instance and its result feeds deserialize, so the
		/// dictionary needs every key that deserialize reads.
		/// </summary>
		public static WayOfTakeMaterial create(Dictionary<string, object> param)
		{
			var wayOfTakeMaterial = new WayOfTakeMaterial();
			wayOfTakeMaterial.deserialize(wayOfTakeMaterial.toRecord(param));
			return wayOfTakeMaterial;
		}

		/// <summary>
		/// スキーマの設定
		/// </summary>
		protected override void setSchema(List<Schema> param)
		{
			List<Schema> schemaList = new List<Schema>();

			// id carries no primary key attribute here; the composite key added at the end of this
			// list covers it.
			schemaList.Add(new Schema("TEXT", "id"));
			schemaList.Add(new Schema("TEXT", "item_id"));
			schemaList.Add(new Schema("INTEGER", "mission_category"));
			schemaList.Add(new Schema("TEXT", "chapter_id"));
			schemaList.Add(new Schema("TEXT", "chapter_name"));
			schemaList.Add(new Schema("TEXT", "mission_id"));
			schemaList.Add(new Schema("TEXT", "mission_name"));
			schemaList.Add(new Schema("INTEGER", "gasoline"));
			schemaList.Add(new Schema("INTEGER", "enemy_type_1"));
			schemaList.Add(new Schema("TEXT", "enemy_id_1"));
			schemaList.Add(new Schema("TEXT", "enemy_asset_bundle_name_1"));
			schemaList.Add(new Schema("INTEGER", "enemy_type_2"));
			schemaList.Add(new Schema("TEXT", "enemy_id_2"));
			schemaList.Add(new Schema("TEXT", "enemy_asset_bundle_name_2"));
			// The key is id, item_id and mission_id together, so the same id may repeat across
			// different item and mission pairs; e.g. rows (1, A, M1) and (1, A, M2) can both
			// exist.
			schemaList.Add(new PrimaryKey(new string[] { "id", "item_id", "mission_id" }));

			base.setSchema(schemaList);
		}

		/// <summary>
		/// シリアライズ
		/// </summary>
		public override List<Column> serialize()
		{
			List<Column> columnList = new List<Column>();

			columnList.Add(new Column("id", Id, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("item_id", ItemId, Column.ConditionType.None, Column.ConjuctionType.None));
			// The enum is cast to int and written as decimal text, e.g. a category with value 3 is
			// stored as "3".
			columnList.Add(new Column("mission_category", ((int)MissionCategory).ToString(), Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("chapter_id", ChapterId, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("chapter_name", ChapterName, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("mission_id", MissionId, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("mission_name", MissionName, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("gasoline", Gasoline.ToString(), Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("enemy_type_1", ((int)EnemyType1).ToString(), Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("enemy_id_1", EnemyId1, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("enemy_asset_bundle_name_1", EnemyAssetBundleName1, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("enemy_type_2", ((int)EnemyType2).ToString(), Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("enemy_id_2", EnemyId2, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("enemy_asset_bundle_name_2", EnemyAssetBundleName2, Column.ConditionType.None, Column.ConjuctionType.None));

			return serialize(columnList);
		}

		/// <summary>
		/// デシリアライズ
		/// </summary>
		public override void deserialize(Hashtable param)
		{
			base.deserialize(param);
			Id = param["id"].ToString();
			ItemId = param["item_id"].ToString();
			// Every field is read through ToString, so a missing key (null from the Hashtable)
			// throws NullReferenceException; numeric fields then go through long.Parse, which
			// throws FormatException on non-numeric text. The long is cast straight to the enum
			// type, so any integer yields an enum value even when no named member has it.
			MissionCategory = (GameEnum.MissionCategory)long.Parse(param["mission_category"].ToString());
			ChapterId = param["chapter_id"].ToString();
			ChapterName = param["chapter_name"].ToString();
			MissionId = param["mission_id"].ToString();
			MissionName = param["mission_name"].ToString();
			// Gasoline round-trips as text: written with ToString and parsed back with long.Parse,
			// e.g. "120" becomes 120.
			Gasoline = long.Parse(param["gasoline"].ToString());
			EnemyType1 = (GameEnum.EnemyType)long.Parse(param["enemy_type_1"].ToString());
			EnemyId1 = param["enemy_id_1"].ToString();
			EnemyAssetBundleName1 = param["enemy_asset_bundle_name_1"].ToString();
			EnemyType2 = (GameEnum.EnemyType)long.Parse(param["enemy_type_2"].ToString());
			EnemyId2 = param["enemy_id_2"].ToString();
			EnemyAssetBundleName2 = param["enemy_asset_bundle_name_2"].ToString();
		}
	}
}
