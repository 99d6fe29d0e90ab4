/*
 * Turns an unlocked bike record into SQL. An update builds an UnlockBike from the dictionary and
 * emits a replace statement for its table. A delete removes the row whose "id" equals the record's
 * id.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public class UnlockBikeCommitter : CommitterBase
    {
        public UnlockBikeCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            UnlockBike unlockBike = new UnlockBike(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(unlockBike.TableName, unlockBike.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // A blank UnlockBike is made only for its table name. The id must be a boxed Int64.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new UnlockBike().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
