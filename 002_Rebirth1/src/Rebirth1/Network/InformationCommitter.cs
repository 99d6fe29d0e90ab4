/*
 * Produces SQL for information records: an update replaces the row created by
 * Information.createInformation, and a delete removes the row whose id matches.
 */
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;
namespace Rebirth1.Network
{
    public class InformationCommitter : CommitterBase
    {
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // The factory builds the model from the raw record, and its TableName and serialize
            // output drive the replace statement.
            Information info = Information.createInformation(data);

            List<string> list = new List<string>();
            list.Add(SqlBuilder.replace(info.TableName, info.serialize().ToArray(), null));
            return list;
        }


        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // A delete keys on id alone, so data["id"] = 7L matches id 7; a value that is not a
            // boxed long throws InvalidCastException.
            sql.Add(
                SqlBuilder.delete(
                    new Information().TableName,
                    new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq,
                               Column.ConjuctionType.None)
                )
            );
            return sql;
        }
    }
}
