/*
 * Turns a roulette info record into SQL and refreshes the matching cached entries. A record is
 * identified by Id and Type together. An update builds a RouletteInfo and replaces every entry in
 * gv.Instance.ChargeRouletteInfoList that has the same Id and Type. It then emits a replace
 * statement. A delete removes the row only where both id and type match.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

namespace Rebirth1.Network
{
    public class RouletteInfoCommitter : CommitterBase
    {
        public RouletteInfoCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            RouletteInfo rouletteInfo = RouletteInfo.createRouletteInfo(data);

            // A null list is skipped, so the SQL is still produced when nothing is cached.
            if (gv.Instance.ChargeRouletteInfoList != null) {
                // The loop does not stop at the first hit, so duplicate Id and Type entries are
                // all overwritten.
                for(int i = 0; i < gv.Instance.ChargeRouletteInfoList.Count; i++) {
                    // Matching on Id alone is not enough. Entries with the same Id but a different
                    // Type are left as they are.
                    if (gv.Instance.ChargeRouletteInfoList[i].Id == rouletteInfo.Id
                        && gv.Instance.ChargeRouletteInfoList[i].Type == rouletteInfo.Type)
                    {
                        // The slot is overwritten by index. Assigning during a for loop is
                        // allowed, unlike in a foreach.
                        gv.Instance.ChargeRouletteInfoList[i] = rouletteInfo;
                    }
                }
            }


            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(rouletteInfo.TableName, rouletteInfo.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // Two conditions are joined with And. For id 5 and type 2, only the row with id 5 and
            // type 2 is removed.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new RouletteInfo().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()),
                                            new UnityLibs.Column("type", ((Int64)data["type"]).ToString(),
                                                                 UnityLibs.Column.ConditionType.Eq, UnityLibs.Column.ConjuctionType.And)
                                            )
            );

            return sql;
        }
    }
}
