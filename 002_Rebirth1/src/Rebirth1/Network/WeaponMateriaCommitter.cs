/*
 * Records which materia sits in which weapon slot. createUpdateSql copies a record into a
 * WeaponMateria and emits one replace statement for it, while createDeleteSql removes the row with
 * the record's id.
 */
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;
namespace Rebirth1.Network
{
    public class WeaponMateriaCommitter : CommitterBase
    {
        public WeaponMateriaCommitter() {}


        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // Ids are kept as decimal strings, so weapon_id 4L becomes "4", while the slot number
            // stays numeric.
            WeaponMateria weaponMateria = new WeaponMateria();
            weaponMateria.Id = ((long)data["id"]).ToString();
            weaponMateria.WeaponId = ((long)data["weapon_id"]).ToString();
            weaponMateria.MateriaId = ((long)data["materia_id"]).ToString();
            // slot_number is unboxed as long and stored unchanged, with no range check here.
            weaponMateria.SlotNumber = (long)data["slot_number"];


            List<string> list = new List<string>();
            list.Add(SqlBuilder.replace(weaponMateria.TableName, weaponMateria.serialize().ToArray(), null));
            return list;
        }


        /// <summary>
        /// Only the id column forms the condition, so a delete record needs id even when its other
        /// keys are absent.
        /// </summary>
        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            sql.Add(
                SqlBuilder.delete(
                    new WeaponMateria().TableName,
                    new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq,
                               Column.ConjuctionType.None)
                )
            );
            return sql;
        }
    }
}
