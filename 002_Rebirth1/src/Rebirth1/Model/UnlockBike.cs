/*
 * Maps one row of the unlock_bike table to a bike record and back. setSchema declares every column
 * as TEXT, serialize turns each property into a string column, and deserialize parses those
 * strings back into typed values. Defence and mako compatibility are each stored as ten numbered
 * columns, and the six crafting materials as five numbered columns per slot, so the same fixed
 * counts drive the schema, serialize and deserialize loops. The anti-enemy list travels as a
 * single JSON string column. The dictionary constructor runs the default constructor first, so the
 * arrays exist before deserialize fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityLibs;
using MiniJSON;

namespace Rebirth1.Model
{
  /// <summary>
  /// Holds a bike's displayed stats and skill together with its creation cost and materials, as
  /// flat properties that mirror the table columns one for one.
  /// </summary>
  public class UnlockBike : ModelBase, IAssetBundleIcon, IBikeSkill
  {
    #region consts
    /// <summary>要素分類数</summary>
    private const int Element_Count = 10;
    /// <summary>
    /// Number of crafting material slots; each slot becomes five columns, so six slots add thirty
    /// columns to the schema.
    /// </summary>
    private const int Material_Count = 6;
    #endregion

    /// <summary>
    /// Allocates the fixed-size arrays and an empty anti-enemy list. Materials slots stay null
    /// until deserialize creates a CreateMaterial for each one, so serialize needs an instance that
    /// was deserialized or had every slot filled.
    /// </summary>
    public UnlockBike()
    {
      DefenceElement = new long[Element_Count];
      Materials = new CreateMaterial[Material_Count];
      MakoElementCompatibility = new long[Element_Count];
      AntiEnemies = new List<Bike.AntiEnemy>();
    }

    #region properties

    public override string TableName
    {
      get
      {
        return "unlock_bike";
      }
    }
    public string Id { get; set; }
    public string BikeId { get; set; }
    public string Sort { get; set; }
    public string Name { get; set; }
    public GameEnum.Rarity Rarity { get; set; }
    public long Level { get; set; }
    public long MaxLevel { get; set; }
    public long Quality { get; set; }
    public long HitPoint { get; set; }
    public long Handling { get; set; }
    public long Acceleration { get; set; }
    public long Defence { get; set; }
    public long[] DefenceElement { get; set; }
    public bool Equipped { get; set; }
    public string SkillName { get; set; }
    public string SkillDescription { get; set; }
    public string SkillType { get; set; }
    public long SkillValue { get; set; }
    public long CreateCost { get; set; }
    public bool IsCreate { get; set; }
    public string AssetName { get; set; }

    public long MakoCompositionLimitCount { get; set; }
    public long MakoCompositionLimitFrameCount { get; set; }
    public long[] MakoElementCompatibility { get; set; }
    public List<Bike.AntiEnemy> AntiEnemies { get; set; }
    public string AntiEnemyDescription { get; set; }
    public string AntiEnemyTarget { get; set; }
    /// <summary>
    /// Written with DateTime.ToString and read back with DateTime.Parse, so both directions rely on
    /// the same culture's date format.
    /// </summary>
    public DateTime AntiEnemyStartDate { get; set; }
    public DateTime AntiEnemyEndDate { get; set; }

    public CreateMaterial[] Materials { get; set; }
    #endregion

    /// <summary>
    /// Adds the base Defence to all ten per-element values; for example, Defence 100 with elements
    /// 5 and 3 and the rest zero gives 108. DefenceElement must hold at least Element_Count entries
    /// or the loop throws.
    /// </summary>
    public long getTotalDefence()
    {
      long total = this.Defence;

      for (int i = 0; i < Element_Count; i++)
      {
        total += this.DefenceElement[i];
      }

      return total;
    }

    /// <summary>
    /// this() runs first so DefenceElement, MakoElementCompatibility and Materials are allocated,
    /// then the dictionary goes through toRecord and the result is handed to deserialize.
    /// </summary>
    public UnlockBike(Dictionary<string, object> param) : this()
    {
      deserialize(toRecord(param));
    }

    #region override
    /// <summary>
    /// Ignores its argument and passes its own list to the base. Every column is TEXT, so numbers,
    /// flags and dates are stored as strings and parsed back in deserialize.
    /// </summary>
    protected override void setSchema(List<UnityLibs.Schema> param)
    {
      var schema = new List<UnityLibs.Schema>()
      {
        new Schema("TEXT", "id", UnityLibs.Schema.Attribute.Primary_Key),
        new Schema("TEXT", "bike_id"),
        new Schema("TEXT", "sort"),
        new Schema("TEXT", "name"),
        new Schema("TEXT", "rarity"),
        new Schema("TEXT", "level"),
        new Schema("TEXT", "max_level"),
        new Schema("TEXT", "quality"),
        new Schema("TEXT", "hit_point"),
        new Schema("TEXT", "handling"),
        new Schema("TEXT", "acceleration"),
        new Schema("TEXT", "defence"),
        new Schema("TEXT", "skill_name"),
        new Schema("TEXT", "skill_description"),
        new Schema("TEXT", "skill_type"),
        new Schema("TEXT", "skill_value"),
        new Schema("TEXT", "create_cost"),
        new Schema("TEXT", "is_create"),
        new Schema("TEXT", "asset_bundle_name"),
        new Schema("TEXT", "mako_composition_limit_count"),
        new Schema("TEXT", "mako_composition_limit_frame_count"),
        new Schema("TEXT", "anti_enemy_info"),
        new Schema("TEXT", "anti_enemy_description"),
        new Schema("TEXT", "anti_enemy_target"),
        new Schema("TEXT", "anti_enemy_id_start_date"),
        new Schema("TEXT", "anti_enemy_id_end_date"),
      };

      // Produces defence_element_1 to defence_element_10; the literal 10 has to stay equal to
      // Element_Count, since serialize and deserialize loop over Element_Count when writing and
      // reading these names.
      for (int i = 0; i < 10; i++ )
      {
        schema.Add(new Schema("TEXT", "defence_element_" + (i+1)));
      }

      for (int i = 0; i < 10; i++)
      {
        schema.Add(new Schema("TEXT", "mako_element_compatibility_" + (i + 1)));
      }

      // Starts at 1 so the names match the suffixes serialize and deserialize build from i + 1;
      // slot 1 gives item_id_1, create_material_count_1, asset_bundle_name_1, rarity_1 and
      // icon_background_1.
      for (int i = 1; i <= Material_Count; i++ )
      {
        schema.Add(new Schema("TEXT", "item_id_" + i));
        schema.Add(new Schema("TEXT", "create_material_count_" + i));
        schema.Add(new Schema("TEXT", "asset_bundle_name_" + i));
        schema.Add(new Schema("TEXT", "rarity_" + i));
        schema.Add(new Schema("TEXT", "icon_background_" + i));
      }
    
      base.setSchema(schema);
    }

    public override List<UnityLibs.Column> serialize()
    {
      // Booleans go out as "1" or "0", enums as their integer value (Rarity 3 becomes "3"), and
      // the anti-enemy list as a JSON array built from each entry's createTable; deserialize
      // expects exactly these forms.
      var param = new List<UnityLibs.Column>()
      {
        new Column("id", this.Id),
        new Column("bike_id", this.BikeId),
        new Column("sort", this.Sort),
        new Column("name", this.Name), 
        new Column("rarity", ((int)this.Rarity).ToString()),
        new Column("level", this.Level.ToString()),
        new Column("max_level", this.MaxLevel.ToString()),
        new Column("quality", this.Quality.ToString()),
        new Column("hit_point", this.HitPoint.ToString()),
        new Column("handling", this.Handling.ToString()),
        new Column("acceleration", this.Acceleration.ToString()),
        new Column("defence", this.Defence.ToString()),
        new Column("skill_name", this.SkillName),
        new Column("skill_description", this.SkillDescription),
        new Column("skill_type", this.SkillType),
        new Column("skill_value", this.SkillValue.ToString()),
        new Column("create_cost", this.CreateCost.ToString()),
        new Column("is_create", IsCreate ? "1" : "0"),
        new Column("asset_bundle_name",this.AssetName),
        new Column("mako_composition_limit_count", this.MakoCompositionLimitCount.ToString()),
        new Column("mako_composition_limit_frame_count", this.MakoCompositionLimitFrameCount.ToString()),
        new Column("anti_enemy_info", Json.Serialize(this.AntiEnemies.ConvertAll<object>(e => e.createTable()))),
        new Column("anti_enemy_description", this.AntiEnemyDescription),
        new Column("anti_enemy_target", this.AntiEnemyTarget),
        new Column("anti_enemy_id_start_date", this.AntiEnemyStartDate.ToString()),
        new Column("anti_enemy_id_end_date", this.AntiEnemyEndDate.ToString()),
      };

      for (int i = 0; i < Element_Count; i++)
      {
        param.Add(new Column("defence_element_" + (i + 1), DefenceElement[i].ToString()));
      }

      for (int i = 0; i < Element_Count; i++)
      {
        param.Add(new Column("mako_element_compatibility_" + (i + 1), MakoElementCompatibility[i].ToString()));
      }

      for (int i = 0; i < Material_Count; i++ )
      {
        // Reads every slot, so any null entry in Materials throws here.
        param.Add(new Column("item_id_" + (i+1), Materials[i].MaterialId.ToString()));
        param.Add(new Column("create_material_count_" + (i+1), Materials[i].Count.ToString()));
        param.Add(new Column("asset_bundle_name_" + (i+1), Materials[i].AssetName));
        param.Add(new Column("rarity_" + (i+1), ((int)Materials[i].Rarity).ToString()));
        param.Add(new Column("icon_background_" + (i+1), ((int)Materials[i].IconBackground).ToString()));
      }

      return base.serialize(param);
    }

    /// <summary>
    /// Casts and long.Parse each column, so a missing numeric or date column, or non-numeric text,
    /// throws, while a missing text column just leaves null. Only skill_value and the
    /// icon_background columns are checked for presence, falling back to 0 and the enum default.
    /// </summary>
    public override void deserialize(Hashtable param)
    {
      base.deserialize(param);
      this.Id = (string)param["id"];
      this.BikeId = (string)param["bike_id"];
      this.Sort = (string)param["sort"];
      this.Name = (string)param["name"];
      this.Rarity = (GameEnum.Rarity)int.Parse((string)param["rarity"]);
      this.Level = long.Parse((string)param["level"]);
      this.MaxLevel = long.Parse((string)param["max_level"]);
      this.Quality = long.Parse((string)param["quality"]);
      this.HitPoint = long.Parse((string)param["hit_point"]);
      this.Handling = long.Parse((string)param["handling"]);
      this.Acceleration = long.Parse((string)param["acceleration"]);
      this.Defence = long.Parse((string)param["defence"]);
      this.SkillName = (string)param["skill_name"];
      this.SkillDescription = (string)param["skill_description"];
      this.SkillType = (string)param["skill_type"];
      this.SkillValue = param.ContainsKey("skill_value") ? long.Parse((string)param["skill_value"]) : 0;
      // Only the exact string "1" counts as true; "0", "true" or null all give false.
      this.IsCreate = (string)param["is_create"] == "1" ? true : false;
      this.CreateCost = long.Parse((string)param["create_cost"]);
      this.AssetName = (string)param["asset_bundle_name"];
      this.MakoCompositionLimitCount = long.Parse((string)param["mako_composition_limit_count"]);
      this.MakoCompositionLimitFrameCount = long.Parse((string)param["mako_composition_limit_frame_count"]);
      // Each entry is read as Bike reads its own anti-enemy list.
      this.AntiEnemies = new List<Bike.AntiEnemy>();
      // anti_enemy_info must hold a JSON array; if it parses to anything else, the as cast yields
      // null and the foreach throws.
      foreach (var e in Json.Deserialize((string)param["anti_enemy_info"]) as List<object>)
      {
        var enemy = new Bike.AntiEnemy();
        enemy.deserialize(e as Dictionary<string, object>);
        this.AntiEnemies.Add(enemy);
      }
      this.AntiEnemyDescription = (string)param["anti_enemy_description"];
      this.AntiEnemyTarget = (string)param["anti_enemy_target"];
      // Parsed with the current culture, matching the ToString used in serialize.
      this.AntiEnemyStartDate = DateTime.Parse((string)param["anti_enemy_id_start_date"]);
      this.AntiEnemyEndDate = DateTime.Parse((string)param["anti_enemy_id_end_date"]);

      for (int i = 0; i < Element_Count; i++)
      {
        this.DefenceElement[i] = long.Parse((string)param["defence_element_" + (i + 1)]);
      }

      for (int i = 0; i < Element_Count; i++)
      {
        this.MakoElementCompatibility[i] = long.Parse((string)param["mako_element_compatibility_" + (i + 1)]);
      }

      // Replaces each slot with a new CreateMaterial; rarity is parsed as long and then cast to
      // the enum, so "2" becomes Rarity value 2.
      for (int i = 0; i < Material_Count; i++ )
      {
        var num = (i + 1).ToString();
        Materials[i] = new CreateMaterial()
        {
          MaterialId = (string)param["item_id_" + num],
          Count = long.Parse((string)param["create_material_count_" + num]),
          AssetName = (string)param["asset_bundle_name_" + num],
          Rarity = (GameEnum.Rarity)long.Parse((string)param["rarity_" + num]),
          IconBackground = param.ContainsKey("icon_background_" + num) ? (GameEnum.IconBackground)long.Parse((string)param["icon_background_" + num]) : default(GameEnum.IconBackground),
        };
      }
    }
    #endregion

    /// <summary>
    /// One crafting requirement: which item, how many of it, and the icon data needed to display
    /// it.
    /// </summary>
    public class CreateMaterial : IAssetBundleIcon
    {
      public string MaterialId { get; set; }
      public string AssetName { get; set; }
      public GameEnum.Rarity Rarity { get; set; }
      public GameEnum.IconBackground IconBackground { get; set; }
      public long Count { get; set; }
    }
  }
}
