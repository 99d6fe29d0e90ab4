/*
 * Gimmick maps one entry of the "gimmick" table to typed properties, and the row is identified by
 * the pair entry_id and mission_id. The constructor sizes Param first because deserialize writes
 * into it by index. createGimmick converts a dictionary with toRecord and then deserializes it.
 * serialize emits one column per schema entry, with numbers as decimal text and the three flags as
 * integers 1 or 0.
 */
using UnityLibs;
using System.Collections.Generic;
using System.Collections;

namespace Rebirth1.Model
{
	public class Gimmick :ModelBase {
	    public Gimmick()
		{
			// Param must hold Param_Count slots before deserialize runs, because a shorter array
			// would make its loop throw IndexOutOfRangeException.
			Param = new long[Param_Count];
		}

		public override string TableName{
			get{
				return "gimmick";
			}
		}

		public string Id{
			set;
			get;
		}
		
		public string MissionId{
			set;
			get;
		}
		
		public long Type{
			set;
			get;
		}
		
		public long[] Param{
			set;
			get;
		}
		
		public string EntryId{
			set;
			get;
		}
		
		public long UnitStart{
			set;
			get;
		}

		public long UnitEnd{
			set;
			get;
		}
		
		public long Group{
			set;
			get;
		}
		
		public long Lane{
			set;
			get;
		}
		
		public long Place{
			set;
			get;
		}
		
		public long Delay{
			set;
			get;
		}
		
		public long Behavior{
			set;
			get;
		}
		
		public long Argument{
			set;
			get;
		}
		
		public bool RefFlag{
			set;
			get;
		}
		
		public bool RefExFlag{
			set;
			get;
		}
		
		public bool OnFlag{
			set;
			get;
		}
		
		public long Priority{
			set;
			get;
		}

		/// <summary>
		/// Param_Count drives the param_N columns in setSchema, serialize and deserialize alike, so
		/// with 3 the columns are param_1, param_2 and param_3 in all three.
		/// </summary>
		public const int Param_Count = 3;

		public static Gimmick createGimmick(Dictionary<string, object> param)
		{
			var gimmick = new Gimmick();
			gimmick.deserialize(gimmick.toRecord(param));
			return gimmick;
		}

		protected override void setSchema(List<Schema> param)
		{
			List<Schema> param_schema = new List<Schema>();
			// id is a plain column here, and rows are keyed by the composite key on entry_id and
			// mission_id that is added after the param columns.
			param_schema.Add(new Schema("TEXT","id"));
			param_schema.Add(new Schema("TEXT","mission_id"));
			param_schema.Add(new Schema("TEXT","type"));
			param_schema.Add(new Schema("TEXT","entry_id"));
			param_schema.Add(new Schema("TEXT","unit_start"));
			param_schema.Add(new Schema("TEXT","unit_end"));
			// The Group property is stored under enemy_group, and serialize and deserialize use
			// the same name.
			param_schema.Add(new Schema("TEXT","enemy_group"));
			param_schema.Add(new Schema("TEXT","lane"));
			param_schema.Add(new Schema("TEXT","place"));
			param_schema.Add(new Schema("TEXT","delay"));
			param_schema.Add(new Schema("TEXT","behavior"));
			param_schema.Add(new Schema("TEXT","argument"));
			param_schema.Add(new Schema("INTEGER","ref_flag"));
			param_schema.Add(new Schema("INTEGER","ref_ex_flag"));
			param_schema.Add(new Schema("INTEGER","on_flag"));
			param_schema.Add(new Schema("TEXT","priority"));

			// i starts at 0 but column names start at 1, so i = 0 gives param_1 and i = 2 gives
			// param_3.
			for(int i = 0; i < Param_Count; i++){
				param_schema.Add(new Schema("TEXT","param_"+(i+1)));
			}

			// primaryKeyの作成

			param_schema.Add(new PrimaryKey(new string[]{""+"entry_id", ""+"mission_id"}));
			
			base.setSchema(param_schema);
		}

		public override List<Column> serialize()
		{
			List<Column> param_columns = new List<Column>();
			param_columns.Add(new Column("id",Id));
			param_columns.Add(new Column("mission_id",MissionId));
			param_columns.Add(new Column("type",this.Type.ToString()));
			param_columns.Add(new Column("entry_id",EntryId));
			param_columns.Add(new Column("unit_start",UnitStart.ToString()));
			param_columns.Add(new Column("unit_end",UnitEnd.ToString()));
			param_columns.Add(new Column("enemy_group",Group.ToString()));
			param_columns.Add(new Column("lane",Lane.ToString()));
			param_columns.Add(new Column("place",Place.ToString()));
			param_columns.Add(new Column("delay",Delay.ToString()));
			param_columns.Add(new Column("behavior",Behavior.ToString()));
			param_columns.Add(new Column("argument",Argument.ToString()));
			param_columns.Add(new Column("ref_flag",RefFlag?1:0));
			param_columns.Add(new Column("ref_ex_flag",RefExFlag?1:0));
			param_columns.Add(new Column("on_flag",OnFlag?1:0));
			param_columns.Add(new Column("priority",Priority.ToString()));

			for(int i = 0; i < Param_Count; i++){
				// Each Param slot is written as decimal text and parsed back with long.Parse in
				// the same order.
				param_columns.Add(new Column("param_"+(i+1),Param[i].ToString()));
			}
			
			return serialize(param_columns);
		}

		public override void deserialize (Hashtable param)
		{
			base.deserialize (param);
			Id = (string)param["id"];
			MissionId = (string)param["mission_id"];
			// type is converted with ToString rather than a string cast, so it reads whether the
			// record holds text or another boxed value, while the other numeric columns must be
			// strings.
			Type = long.Parse(param["type"].ToString());
			for(int i = 0; i < Param_Count; i++){
				Param[i] = long.Parse((string)param["param_"+(i+1)]);
			}
			EntryId = (string)param["entry_id"];
			UnitStart = long.Parse((string)param["unit_start"]);
			UnitEnd = long.Parse((string)param["unit_end"]);
			Group = long.Parse((string)param["enemy_group"]);
			Lane = long.Parse((string)param["lane"]);
			Place = long.Parse((string)param["place"]);
			Delay = long.Parse((string)param["delay"]);
			Behavior = long.Parse((string)param["behavior"]);
			Argument = long.Parse((string)param["argument"]);
			// Each flag is true only when the stored integer is exactly 1.
			RefFlag = (int)param["ref_flag"]==1;
			RefExFlag = (int)param["ref_ex_flag"]==1;
			OnFlag = (int)param["on_flag"]==1;
			Priority = long.Parse((string)param["priority"]);
		}
	}
}
