/*
 * Turns a nationality record into SQL. An update builds a Nationality by hand from the
 * "nationality_id" and "name" keys and writes it with a replace statement. A delete removes the
 * row whose "id" matches. The update and delete read their keys under different names.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public class NationalityCommitter : CommitterBase
    {
        public NationalityCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            Nationality nationality = new Nationality();
            // Both fields are read as boxed Int64 and stored as their decimal text. For example, 3
            // becomes "3".
            nationality.Id = ((Int64)data["nationality_id"]).ToString();
            nationality.Name = ((Int64)data["name"]).ToString();
            
            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(nationality.TableName, nationality.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // The delete keys on "id", not on "nationality_id" as the update does.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new Nationality().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
