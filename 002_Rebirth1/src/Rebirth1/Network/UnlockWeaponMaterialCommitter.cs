/*
 * Writes the material requirements for unlocking weapons. Each record fills an
 * UnlockWeaponMaterial and becomes one replace statement, and a delete removes the row by id.
 */
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public class UnlockWeaponMaterialCommitter : CommitterBase
    {
        public UnlockWeaponMaterialCommitter()
        {
        }


        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // All four keys must hold boxed longs; any other type throws InvalidCastException
            // during unboxing.
            UnlockWeaponMaterial uwm = new UnlockWeaponMaterial();
            uwm.Id = ((long)data["id"]).ToString();
            uwm.WeaponId = ((long)data["weapon_id"]).ToString();
            // The material id is read from the item_id key, so a record with item_id 30 stores
            // "30" as MaterialId.
            uwm.MaterialId = ((long)data["item_id"]).ToString();
            uwm.Count = (long)data["count"];

            List<string> list = new List<string>();
            list.Add(SqlBuilder.replace(uwm.TableName, uwm.serialize().ToArray(), null));
            return list;
        }
        /// <summary>
        /// A delete matches on id only, ignoring the weapon and material columns.
        /// </summary>
        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            sql.Add(
                SqlBuilder.delete(
                    new UnlockWeaponMaterial().TableName,
                    new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq,
                               Column.ConjuctionType.None)
                )
            );
            return sql;
        }
    }
}
