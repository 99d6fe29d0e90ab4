/*
 * Turns an item record into SQL. An update yields one replace statement built from the serialized
 * Item model. A delete yields one delete statement that matches on the "id" column.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

namespace Rebirth1.Network
{
    public class ItemCommitter : CommitterBase
    {
        public ItemCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            Item item = Item.createItem(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(item.TableName, item.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // An empty Item gives the table name. The record's "id" must be a boxed Int64, so a
            // value like 42 becomes the condition text "42".
            sql.Add(
                UnityLibs.SqlBuilder.delete(new Item().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
