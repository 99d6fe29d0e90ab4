/*
 * Information holds a notice with a title, description, priority and start and end dates, stored
 * in the "information" table keyed by id. createInformation turns a dictionary into a record with
 * toRecord and fills the properties through deserialize. serialize writes the same six columns and
 * stores priority and both dates as text.
 */
using UnityLibs;
using System.Collections.Generic;
using System.Collections;
namespace Rebirth1.Model
{
	public class Information :ModelBase
	{
	    public Information()
		{
		}
		
		public override string TableName{
			get{
				return "information";
			}
		}
		
		public string Id{
			set;
			get;
		}
		
		public string Title{
			set;
			get;
		}
		
		public string Description{
			set;
			get;
		}
		
		public long Priority{
			set;
			get;
		}
		
		public System.DateTime StartDate{
			set;
			get;
		}
		
		public System.DateTime EndDate{
			set;
			get;
		}
		
		public static Information createInformation(Dictionary<string, object> param)
		{
			var information = new Information();
			information.deserialize(information.toRecord(param));
			return information;
		}

		protected override void setSchema(List<Schema> param)
		{
			List<Schema> param_schema = new List<Schema>();
			param_schema.Add(new Schema("TEXT","id",Schema.Attribute.Primary_Key));
			param_schema.Add(new Schema("TEXT","title"));
			param_schema.Add(new Schema("TEXT","description"));
			param_schema.Add(new Schema("TEXT","priority"));
			param_schema.Add(new Schema("TEXT","start_date"));
			param_schema.Add(new Schema("TEXT","end_date"));
			base.setSchema(param_schema);
		}
		
		public override List<Column> serialize()
		{
			List<Column> param_columns = new List<Column>();
			param_columns.Add(new Column("id",Id));
			param_columns.Add(new Column("title",Title));
			param_columns.Add(new Column("description",Description));
			param_columns.Add(new Column("priority",Priority.ToString()));
			// Dates are stored with ToString and recovered with DateTime.Parse, both in the
			// current culture, so the stored text must parse under the culture that reads it back.
			param_columns.Add(new Column("start_date",StartDate.ToString()));
			param_columns.Add(new Column("end_date",EndDate.ToString()));
			return base.serialize (param_columns);
		}
		
		/// <summary>
		/// No column is optional here, because a missing key yields null from the Hashtable, and
		/// long.Parse or DateTime.Parse then throws ArgumentNullException.
		/// </summary>
		public override void deserialize(Hashtable param)
		{
			base.deserialize(param);
			Id = (string)param["id"];
			Title = (string)param["title"];
			Description = (string)param["description"];
			// priority is kept as text, so a stored "10" becomes 10 here.
			Priority = long.Parse((string)param["priority"]);
			StartDate = System.DateTime.Parse((string)param["start_date"]);
			EndDate = System.DateTime.Parse((string)param["end_date"]);
		}
	}
}
