/*
 * Maps a user_icon row (id, icon ID, name, asset name) onto a ModelBase subclass that also
 * implements IAssetBundleIcon. createUserIcon passes a dictionary through toRecord and then
 * deserialize, so the dictionary must use the same column keys that deserialize reads.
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
	public class UserIcon : ModelBase, IAssetBundleIcon
	{
		public UserIcon()
		{
		}

		/// <summary>
		/// テーブル名
		/// </summary>
		public override string TableName
		{
			get
			{
				return "user_icon";
			}
		}

		//プロパティ;
	// ユーザーアイコンID
	public string Id {get; set;}

	// アイコンID
	public string IconId {get; set;}

	// アイコン名
	public string Name {get; set;}

	// アセット名
	public string AssetName {get; set;}
		/// <summary>
		/// toRecord is an instance method, so an empty instance is created first and then filled by
		/// deserialize from the record it returns.
		/// </summary>
		public static UserIcon createUserIcon(Dictionary<string, object> param)
		{
			var userIcon = new UserIcon();
			userIcon.deserialize(userIcon.toRecord(param));
			return userIcon;
		}

		/// <summary>
		/// スキーマの設定
		/// </summary>
		protected override void setSchema(List<Schema> param)
		{
			List<Schema> schemaList = new List<Schema>();

			schemaList.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
			schemaList.Add(new Schema("TEXT", "icon_id"));
			schemaList.Add(new Schema("TEXT", "name"));
			// AssetName is stored under asset_bundle_name, not asset_name; schema, serialize and
			// deserialize all use this key, so renaming it means changing all three.
			schemaList.Add(new Schema("TEXT", "asset_bundle_name"));
			base.setSchema(schemaList);
		}

		/// <summary>
		/// シリアライズ
		/// </summary>
		public override List<Column> serialize()
		{
			List<Column> columnList = new List<Column>();

			columnList.Add(new Column("id", Id, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("icon_id", IconId, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("name", Name, Column.ConditionType.None, Column.ConjuctionType.None));
			columnList.Add(new Column("asset_bundle_name", AssetName, Column.ConditionType.None, Column.ConjuctionType.None));

			return serialize(columnList);
		}

		/// <summary>
		/// デシリアライズ
		/// </summary>
		public override void deserialize(Hashtable param)
		{
			base.deserialize(param);
			Id = (string)param["id"];
			IconId = (string)param["icon_id"];
			Name = (string)param["name"];
			AssetName = (string)param["asset_bundle_name"];
		}
	}
}
