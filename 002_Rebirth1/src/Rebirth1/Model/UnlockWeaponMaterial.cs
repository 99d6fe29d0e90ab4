/*
 * Maps one unlock_weapon_material row (weapon ID, material ID, count) onto a ModelBase subclass.
 * setSchema declares four columns, serialize emits them as Column entries in that same order, and
 * deserialize reads them back from a Hashtable keyed by column name.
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
	public class UnlockWeaponMaterial : ModelBase
	{
		public UnlockWeaponMaterial()
		{
		}

		/// <summary>
		/// テーブル名
		/// </summary>
		public override string TableName
		{
			get
			{
				return "unlock_weapon_material";
			}
		}

		//プロパティ;
	// 物質ID
	public string Id {get; set;}

	// 武器ID
	public string WeaponId {get; set;}

	// 個数
	public long Count {get; set;}

	// 素材ID
	public string MaterialId {get; set;}

		/// <summary>
		/// スキーマの設定
		/// </summary>
		protected override void setSchema(List<Schema> param)
		{
			List<Schema> schemaList = new List<Schema>();

			// Only id is the primary key, so a row is identified by its id alone, not by the
			// weapon and material pair.
			schemaList.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
			schemaList.Add(new Schema("TEXT", "weapon_id"));
			schemaList.Add(new Schema("TEXT", "material_id"));
			schemaList.Add(new Schema("INTEGER", "count"));
			base.setSchema(schemaList);
		}

		/// <summary>
		/// シリアライズ
		/// </summary>
		public override List<Column> serialize()
		{
			List<Column> columnList = new List<Column>();

			columnList.Add(new Column("id", Id, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("weapon_id", WeaponId, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("material_id", MaterialId, Column.ConditionType.None, Column.ConjuctionType.None));
			// Count goes in as a long, not as text.
			columnList.Add(new Column("count", Count, Column.ConditionType.None, Column.ConjuctionType.None));

			return serialize(columnList);
		}

		/// <summary>
		/// デシリアライズ
		/// </summary>
		public override void deserialize(Hashtable param)
		{
			base.deserialize(param);
			Id = (string)param["id"];
			WeaponId = (string)param["weapon_id"];
			MaterialId = (string)param["material_id"];
			// The unboxing cast needs the stored value to be a boxed long; an int or a string
			// under count throws InvalidCastException.
			Count = (long)param["count"];
		}
	}
}
