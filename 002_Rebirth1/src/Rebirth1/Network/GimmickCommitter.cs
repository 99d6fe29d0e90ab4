/*
 * Maps gimmick records to SQL. An update becomes a replace of the row built by
 * Gimmick.createGimmick, and a delete removes the rows that match both entry_id and mission_id.
 * Each method returns exactly one statement.
 */
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public class GimmickCommitter : CommitterBase
    {
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // The factory builds the model from the raw dictionary, and its table name and
            // serialized columns feed the replace.
            Gimmick gimmick = Gimmick.createGimmick(data);

            List<string> list = new List<string>();
            list.Add(SqlBuilder.replace(gimmick.TableName, gimmick.serialize().ToArray(), null));
            return list;
        }


        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // A throwaway Gimmick supplies only the table name. The first condition has no
            // conjunction and the second is joined with And, so entry_id 5 and mission_id 12
            // target only the row holding both values. Both keys must hold boxed longs or the
            // casts throw.
            sql.Add(
                SqlBuilder.delete(
                    new Gimmick().TableName,
                    new Column("entry_id", ((long)data["entry_id"]).ToString(), Column.ConditionType.Eq,
                               Column.ConjuctionType.None),
                    new Column("mission_id", ((long)data["mission_id"]).ToString(), Column.ConditionType.Eq,
                               Column.ConjuctionType.And)
                )
            );
            return sql;
        }
    }
}
