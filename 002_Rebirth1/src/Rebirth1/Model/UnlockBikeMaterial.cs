/*
 * Maps a row of unlock_bike_material, linking a material group id to one material id and the count
 * needed. Unlike UnlockBike, count is an INTEGER column passed as a long rather than a string, and
 * deserialize unboxes it with a direct (long) cast, so the stored value must come back as a boxed
 * long.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityLibs;

namespace Rebirth1.Model
{
  public class UnlockBikeMaterial : ModelBase
  {
    public UnlockBikeMaterial() { }

    public override string TableName
    {
      get
      {
        return "unlock_bike_material";
      }
    }

    public string Id { get; set; }
    public string BikeMterialGroupId { get; set; }
    public long Count { get; set; }
    public string MaterialId { get; set; }
    protected override void setSchema(List<Schema> param)
    {
      List<Schema> schema = new List<Schema>()
      {
        new Schema("TEXT", "id", Schema.Attribute.Primary_Key),
        new Schema("TEXT", "bike_material_group_id"),
        new Schema("TEXT", "material_id"),
        new Schema("INTEGER", "count"),
      };
      base.setSchema(schema);
    }

    public override List<Column> serialize()
    {
      UnlockBikeMaterial inst = this;

      var param = new List<Column>()
      {
        new Column("id", this.Id),
        new Column("bike_material_group_id", this.BikeMterialGroupId),
        new Column("material_id", MaterialId),
        new Column("count", Count),
      };
      // inst is this, so this calls the serialize overload that takes the column list, not this
      // parameterless override again.
      return inst.serialize(param);
    }

    public override void deserialize(Hashtable param)
    {
      base.deserialize(param);

      Id = (string)param["id"];
      BikeMterialGroupId = (string)param["bike_material_group_id"];
      MaterialId = (string)param["material_id"];
      Count = (long)param["count"];
    }
  }
}
