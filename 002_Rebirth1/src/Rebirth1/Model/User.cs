/*
 * Maps the user table's id and name onto a ModelBase subclass, and adds createUser to build a User
 * from a dictionary whose id arrives as a number.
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
	public class User : ModelBase
	{
		public User()
		{
		}

		/// <summary>
		/// テーブル名
		/// </summary>
		public override string TableName
		{
			get
			{
				return "user";
			}
		}

		//プロパティ;
	// ユーザーID
	public string Id {get; set;}

	// ユーザー名
	public string Name {get; set;}

/// <summary>
/// 作成
/// </summary>
/// <param name="param">キー：項目ID バリュー：結果</param>
public static User createUser(Dictionary<string, object> param)
{
	var user = new User();
	// The id must be a boxed long, which is turned into text for the TEXT column, e.g. 42 becomes
	// "42"; any other boxed type throws InvalidCastException.
	user.Id = ((long)param["id"]).ToString();
	user.Name = (string)param["name"];
	return user;
}

		/// <summary>
		/// スキーマの設定
		/// </summary>
		protected override void setSchema(List<Schema> param)
		{

			List<Schema> schemaList = new List<Schema>();

			schemaList.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
			schemaList.Add(new Schema("TEXT", "name"));
			base.setSchema(schemaList);
		}

		/// <summary>
		/// シリアライズ
		/// </summary>
		public override List<Column> serialize()
		{
			List<Column> columnList = new List<Column>();

			columnList.Add(new Column("id", Id, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("name", Name, Column.ConditionType.None, Column.ConjuctionType.None));

			return serialize(columnList);
		}

		/// <summary>
		/// デシリアライズ
		/// </summary>
		public override void deserialize(Hashtable param)
		{
			base.deserialize(param);
			// Here id is read back with a string cast, so the stored value must already be text,
			// unlike the long that createUser expects.
			Id = (string)param["id"];
			Name = (string)param["name"];
		}
	}
}
