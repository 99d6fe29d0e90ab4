/*
 * Maps one weapon_materia row to and from this object. setSchema declares four TEXT columns, with
 * id as the primary key. serialize turns the properties into Column values, and deserialize reads
 * them back from a row's Hashtable after the base class has handled it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityLibs;

namespace Rebirth1.Model
{
  /// <summary>
  /// A materia set into one slot of a weapon, stored in the weapon_materia table.
  /// </summary>
  public class WeaponMateria : ModelBase
  {
    public WeaponMateria() { }

    public override string TableName
    {
      get
      {
        return "weapon_materia";
      }
    }

    public string Id { get; set; }
    public string WeaponId { get; set; }
    public string MateriaId { get; set; }
    public long SlotNumber { get; set; }
    protected override void setSchema(List<Schema> param)
    {
      List<Schema> schema = new List<Schema>()
      {
        new Schema("TEXT", "id", Schema.Attribute.Primary_Key),
        new Schema("TEXT", "weapon_id"),
        new Schema("TEXT", "materia_id"),
        new Schema("TEXT", "slot_number"),
      };
      base.setSchema(schema);
    }

    public override List<Column> serialize()
    {
      var param = new List<Column>()
      {
        new Column("id", Id),
        new Column("weapon_id", WeaponId),
        new Column("materia_id", MateriaId),
        new Column("slot_number", SlotNumber.ToString()),
      };
      return serialize(param);
    }

    public override void deserialize(Hashtable param)
    {
      base.deserialize(param);

      Id = (string)param["id"];
      WeaponId = (string)param["weapon_id"];
      MateriaId = (string)param["materia_id"];
      // long.Parse throws if slot_number is absent (null) or is not an integer string, so such a
      // row cannot be loaded.
      SlotNumber = long.Parse((string)param["slot_number"]);
    }
  }
}
