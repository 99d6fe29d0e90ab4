/*
 * Base for records kept in local database tables: each subclass names its table, lists its columns
 * through setSchema, writes itself as Column values in serialize and reads a Hashtable row back in
 * deserialize. The base puts an update_date text column in front of every schema and every
 * serialized column list. toRecord reshapes a server dictionary into the same row shape the
 * database returns, so one deserialize can read both.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using UnityLibs;

namespace Rebirth1.Model
{
    public abstract class ModelBase : IModel
    {
        /// <summary>
        /// Built on first read of Schemas, not in the constructor.
        /// </summary>
        private List<Schema> schemas;
        protected ModelBase() {}

        public List<Schema> Schemas {
            get{ 
                // The first read calls the virtual setSchema; the overrides here ignore the null
                // argument and pass their own column list to the base.
                if(schemas == null) {
                    setSchema(null);
                }
                return schemas;
            }
        }
        
        public abstract string TableName { get; }

        private string updateDate;
        
        public DateTime UpdateDate
        {
            get
            {
                // Kept as text. An unset date reads as the current time, so serialize then writes
                // the moment of the call.
                return updateDate != null ? DateTime.Parse(updateDate) : DateTime.Now;
            }
            set
            {
                updateDate = value.ToString();
            }
        }

        public virtual void deserialize(Hashtable param)
        {
            updateDate =(string)param["update_date"];
        }
        
        public abstract List<Column> serialize();
        
        /// <summary>
        /// Turns a row from the server into the record the database gives back, so deserialize
        /// reads both alike: flags as 1/0, INTEGER columns as int, nested data as JSON text and
        /// everything else as text.
        /// </summary>
        protected Hashtable toRecord(Dictionary<string, object> param) {
            var record = new Hashtable();
            foreach (var pair in param) {
                // Bools become 1 or 0 first, so true in an INTEGER column ends as int 1 and in a
                // TEXT column as the string "1". A long 42 for a TEXT column becomes "42". A key
                // not found in Schemas gets no schema and falls through to text, and null stays
                // null.
                object value = pair.Value is bool ? ((bool)pair.Value ? 1 : 0) : pair.Value;
                Schema schema = Schemas.Find((x) => x.Name == pair.Key);
                if (value is IList || value is IDictionary) {
                    value = Json.Serialize(value);
                } else if (value != null && schema != null && schema.Type == Schema.Type_Integer) {
                    value = Convert.ToInt32(value);
                } else if (value != null) {
                    value = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                record[pair.Key] = value;
            }
            return record;
        }

        /// <summary>
        /// Whatever list the override passes is appended after update_date, so update_date is
        /// always the first schema entry.
        /// </summary>
        protected virtual void setSchema(List<Schema> param) {
            schemas = new List<Schema>();                  
            schemas.Add(new Schema("TEXT", "update_date", new Schema.Attribute[0]));
            schemas.AddRange(param);
        }
        
        protected virtual List<Column> serialize(List<Column> param) {
            List<Column> temp = new List<Column> ();
            // Column order matches the schema order: update_date first, then the subclass columns.
            temp.Add(new Column("update_date", UpdateDate.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
            temp.AddRange (param);
            return temp;
        }
    }
}
