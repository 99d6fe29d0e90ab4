/*
 * Translates material records into SQL by filling a Material field by field before replacing its
 * row; a delete removes the row by id.
 */
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;

namespace Rebirth1.Network
{
    public class MaterialCommitter : CommitterBase
    {
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // Every value is unboxed as long, so each key must exist and hold a boxed long. A
            // missing key throws KeyNotFoundException, and an int or a string throws
            // InvalidCastException. Name and Description are read the same way and stored as the
            // number's decimal text.
            Material material = new Material();
            material.Id = ((long)data["id"]).ToString();
            material.MaterialId = ((long)data["material_id"]).ToString();
            material.Name = ((long)data["name"]).ToString();
            material.Description = ((long)data["description"]).ToString();
            // The long is narrowed to int before becoming an enum, and nothing checks that the
            // result is a defined member; 2L becomes the member whose value is 2.
            material.Rarity = (GameEnum.Rarity)(int)(long)data["rarity"];
            material.Type = (GameEnum.MaterialType)(int)(long)data["type"];
            material.EffectType = (GameEnum.AddEffectType)(int)(long)data["effect_type"];
            material.EffectValue = (long)data["effect_value"];
            material.Price = (long)data["price"];
            material.Count = (long)data["count"];

            List<string> list = new List<string>();
            list.Add(SqlBuilder.replace(material.TableName, material.serialize().ToArray(), null));
            return list;
        }
        /// <summary>
        /// Removes the single row whose id equals the record's id, converted to decimal text.
        /// </summary>
        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            sql.Add(
                SqlBuilder.delete(
                    new Material().TableName,
                    new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq,
                               Column.ConjuctionType.None)
                )
            );
            return sql;
        }
    }
}
