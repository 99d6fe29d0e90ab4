/*
 * Turns a bike record from a dictionary into SQL strings. An update builds a Bike model and turns
 * it into one replace statement for its table. A delete removes the row whose id matches the
 * record's "id".
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

namespace Rebirth1.Network
{
    public class BikeCommitter : CommitterBase
    {
        public BikeCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            Bike bike = Bike.createBike(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(bike.TableName, bike.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // A new Bike is made only to read its table name. "id" must be present and boxed as
            // Int64, or the lookup or cast throws.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new Bike().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
