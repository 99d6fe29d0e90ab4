/*
 * Turns a gift record into SQL strings. An update builds a Gift through its factory and serializes
 * it into a replace statement. A delete targets the row whose "id" column equals the record's id.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

namespace Rebirth1.Network
{
    public class GiftCommitter : CommitterBase
    {
        public GiftCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            Gift gift = Gift.createGift(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(gift.TableName, gift.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // The throwaway Gift supplies the table name. A missing "id" key or a value not boxed
            // as Int64 makes this line throw.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new Gift().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
