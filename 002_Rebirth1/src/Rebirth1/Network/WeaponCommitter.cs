/*
 * Turns a weapon record into SQL. An update builds a Weapon through its factory and serializes it
 * into one replace statement for its table. A delete removes the row whose "id" matches the
 * record's id.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;

namespace Rebirth1.Network
{
    public class WeaponCommitter : CommitterBase
    {
        public WeaponCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            Weapon weapon = Weapon.createWeapon(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(weapon.TableName, weapon.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // A fresh Weapon is made only for its table name. The id must be boxed as Int64, so 15
            // becomes the text "15".
            sql.Add(
                UnityLibs.SqlBuilder.delete(new Weapon().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
