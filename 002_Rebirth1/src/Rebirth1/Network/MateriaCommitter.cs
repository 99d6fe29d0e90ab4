/*
 * Turns a materia record into SQL. An update serializes a Materia model into one replace statement
 * for its table. A delete removes the row whose "id" equals the record's id.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

namespace Rebirth1.Network
{
    public class MateriaCommitter : CommitterBase
    {
        public MateriaCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            Materia materia = Materia.createMateria(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(materia.TableName, materia.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // A fresh Materia is made only for its table name. The "id" value must be boxed as
            // Int64 for the cast to succeed.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new Materia().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
