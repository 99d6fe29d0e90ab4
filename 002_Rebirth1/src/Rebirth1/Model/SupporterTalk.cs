/*
 * Maps one talk entry, a message tied to a supporter id, friendly level and talk state, to a row
 * of the supporter_talk table and back. serialize writes every field as text, with TalkState as
 * its integer value, and deserialize parses the same five keys. Unlike the other models, its
 * schema marks no key and it has no factory from a dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;

namespace Rebirth1.Model
{
	public class SupporterTalk : ModelBase
	{
		public SupporterTalk () {}
		
		public override string TableName
		{
			get
			{
				return "supporter_talk";
			}
		}
		
		public string Id {get; set;}
		public string SupporterId { get; set; }
		public long FriendlyLevel { get; set; }
		public GameEnum.SupporterTalkState TalkState { get; set; }
		public string Message { get; set; }
		
		protected override void setSchema( List<Schema> param )
		{
			List<Schema> mSchemaList = new List<Schema>();
			mSchemaList.Add(new Schema("TEXT", "id", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "supporter_id", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "friendly_level", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "talk_state", new Schema.Attribute[]{}));
			mSchemaList.Add(new Schema("TEXT", "message", new Schema.Attribute[]{}));
			
			base.setSchema(mSchemaList);
		}
		
		public override List<Column> serialize ()
		{
			List<Column> mColumnList = new List<Column>();
			
			mColumnList.Add(new Column( "id", this.Id));
			mColumnList.Add(new Column( "supporter_id", this.SupporterId));
			mColumnList.Add(new Column( "friendly_level", this.FriendlyLevel.ToString()));
			mColumnList.Add(new Column( "talk_state", ((int)TalkState).ToString()));
			mColumnList.Add(new Column( "message", Message));

			return this.serialize(mColumnList);
		}
		
		public override void deserialize( Hashtable param )
		{
			base.deserialize(param);
			
			this.Id = (string)param["id"];
			this.SupporterId = (string)param["supporter_id"];
			this.FriendlyLevel = Int64.Parse( (string)param["friendly_level"]);
			// TalkState is parsed as Int64 and cast, so any number is accepted even if no
			// SupporterTalkState member has that value.
			this.TalkState = (GameEnum.SupporterTalkState)Int64.Parse( (string)param["talk_state"]);
			this.Message = (string)param["message"];
		}
	}
}
