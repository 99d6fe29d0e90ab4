/*
 * Holds one key/value setting stored in the config table, where key alone is the primary key.
 */
using System;
using UnityLibs;
using System.Collections.Generic;
using System.Collections;


namespace Rebirth1.Model
{
	public class Config : ModelBase
	{
		public override string TableName {
			get{ return "config"; }
		}
		public string Key { get; set; }

		public string Value { get; set; }


		public Config ()
		{
		}

		/// <summary>
		/// Builds a setting directly from its two strings without going through deserialize,
		/// logging both values through Logger.info first.
		/// </summary>
		public static Config createConfig( string key, string value)
		{
			Config config = new Config ();
			Logger.info ("=========Config -> key===========" + key);
			Logger.info ("==========Config -> Value==========" + value);
			config.Key = key;
			config.Value = value;

			return config;
		}

		protected override void setSchema (List<Schema> param)
		{	
			List<Schema> list = new List<Schema>
			{
				new Schema(Schema.Type_Text, "key", Schema.Attribute.Primary_Key),
				new Schema(Schema.Type_Text, "value")
			};

			base.setSchema (list);
		}

		public override List<Column> serialize ()
		{
			List<Column> list = new List<Column>
			{
				new Column("key", Key),
				new Column("value", Value)
			};

			return base.serialize (list);
		}

		/// <summary>
		/// Both columns are read as plain strings, so a missing one leaves the property null
		/// instead of throwing.
		/// </summary>
		public override void deserialize (Hashtable param)
		{
			base.deserialize (param);
			Key = (string)param ["key"];
			Value = (string)param ["value"];
		}

	}
}
