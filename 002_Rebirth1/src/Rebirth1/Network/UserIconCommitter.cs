/*
 * Turns a user icon record into SQL. An update builds a UserIcon through its factory and
 * serializes it into one replace statement. A delete removes the row whose "id" equals the id in
 * the record.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

namespace Rebirth1.Network
{
    public class UserIconCommitter : CommitterBase
    {
        public UserIconCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            UserIcon userIcon = UserIcon.createUserIcon(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(userIcon.TableName, userIcon.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // The UserIcon here is made only for its table name. A missing or non-Int64 "id"
            // throws.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new UserIcon().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
