/*
 * HelperUser keeps a helper's user id, name and level in its own "helper_user" table keyed by
 * user_id. It overrides the table name, schema, column list and reading of OtherUser with just
 * these three columns. deserialize recovers the level by parsing its text with long.Parse.
 */
using UnityLibs;
using System.Collections.Generic;
using System.Collections;
namespace Rebirth1.Model
{
	public class HelperUser : OtherUser
	{
		public HelperUser()
		{
		}
		
		public override string TableName{
			get{
				return "helper_user";
			}
		}

		protected override void setSchema(List<Schema> param)
		{
			List<Schema> param_schema = new List<Schema>();
			param_schema.Add(new Schema("TEXT","user_id",Schema.Attribute.Primary_Key));
			param_schema.Add(new Schema("TEXT","name"));
			param_schema.Add(new Schema("TEXT","level"));
			base.setSchema(param_schema);
		}
		
		public override List<Column> serialize()
		{
			List<Column> param_columns = new List<Column>();
			param_columns.Add(new Column("user_id",UserId));
			param_columns.Add(new Column("name",Name));
			param_columns.Add(new Column("level",Level));
			return base.serialize(param_columns);
		}
		
		public override void deserialize(Hashtable param)
		{
			base.deserialize(param);
			UserId = (string)param["user_id"];
			Name = (string)param["name"];
			Level = long.Parse((string)param["level"]);
		}
	}
}
