/*
 * Maps the nationality table, with a text id as primary key and a text name after the update_date
 * column the base adds. serialize and deserialize use the same column keys, so a row written by
 * one reads back through the other.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using UnityLibs;

namespace Rebirth1.Model
{
    public class Nationality : ModelBase
    {
        public Nationality() {
        }

        public override string TableName {
            get{ return "nationality"; }
        }

        public string Id { get; set; }
        public string Name { get; set; }

        protected override void setSchema(List<Schema> param) {
            var s = new List<Schema>();
            s.Add(new Schema("TEXT", "id", Schema.Attribute.Primary_Key));
            s.Add(new Schema("TEXT", "name"));
            base.setSchema(s);
        }

        public override List<Column> serialize() {
            var s = new List<Column>();
            s.Add(new Column("id", Id));
            s.Add(new Column("name", Name));
            return serialize(s);
        }

        public override void deserialize(Hashtable param) {
            base.deserialize(param);
            Id = (string)param["id"];
            Name = (string)param["name"];
        }
    }
}
