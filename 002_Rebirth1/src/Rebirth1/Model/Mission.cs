/*
 * Defines a mission record that round-trips through a string-valued table row. setSchema declares
 * the column names and types, serialize flattens the mission and its nested reward objects into
 * columns, and deserialize rebuilds them from a Hashtable with the same keys. Every column is
 * declared as TEXT, so numbers and enum values are written as strings (enums as their int value)
 * and parsed back with Int64.Parse, long.Parse or float.Parse. serialize and deserialize share one
 * set of column keys, so renaming a key means editing both.
 */
namespace Rebirth1.Model {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using UnityLibs;

  public class Mission : ModelBase, IAssetBundleIcon {
    /// <summary>
    /// EventMissionId is read with ToString, so a numeric 0 in the row also becomes "0" and
    /// compares equal to this constant.
    /// </summary>
    public const string Not_Event_Mission_Id = "0";

    /// <summary>
    /// A plain index/unit pair. createTable is its only conversion, and Mission's own serialize
    /// does not use it.
    /// </summary>
    public class Course {
      public long Index { get; set; }
      public long Unit { get; set; }

      /// <summary>
      /// Returns a new dictionary on each call with keys "index" and "unit" holding the boxed long
      /// values. For example, Index 2 and Unit 5 give {index: 2, unit: 5}. The values stay longs,
      /// unlike Mission's string columns.
      /// </summary>
      public Dictionary<string, object> createTable () {
        var param = new Dictionary<string, object> ();
        param.Add ("index", this.Index);
        param.Add ("unit", this.Unit);
        return param;
      }
    }

    /// <summary>
    /// Flattened into four columns per use (material_name, name, rarity, asset_bundle_name) under
    /// the first_rank_reward_creatable, clear_reward_creatable and item_bonus_creatable prefixes.
    /// </summary>
    public class CreatableEquipment : IAssetBundleIcon {
      public long MaterialName { get; set; }
      public long Name { get; set; }
      public GameEnum.Rarity Rarity { get; set; }
      public string AssetName { get; set; }

      /// <summary>
      /// The defaults are zero ids, Rarity.None and an empty asset name. deserialize builds
      /// instances with an object initializer that overwrites all four values after this runs.
      /// </summary>
      public CreatableEquipment () {
        this.MaterialName = 0;
        this.Name = 0;
        this.Rarity = GameEnum.Rarity.None;
        this.AssetName = string.Empty;
      }
    }

    /// <summary>
    /// Flattened into six columns per use under the first_rank_reward_recommend and
    /// item_bonus_recommend prefixes; Count and IconBackground are the two fields
    /// CreatableEquipment lacks.
    /// </summary>
    public class RecommendItem : IAssetBundleIcon {
      public long Name { get; set; }
      public GameEnum.Item ItemType { get; set; }
      public GameEnum.Rarity Rarity { get; set; }
      public GameEnum.IconBackground IconBackground { get; set; }
      public string AssetName { get; set; }
      public long Count { get; set; }

      /// <summary>
      /// IconBackground defaults to GilAndGem, the same fallback deserialize uses when an
      /// icon_background column is missing, so a fresh instance and a row without that column
      /// agree.
      /// </summary>
      public RecommendItem () {
        this.Name = 0;
        this.ItemType = GameEnum.Item.None;
        this.Rarity = GameEnum.Rarity.None;
        this.IconBackground = GameEnum.IconBackground.GilAndGem;
        this.AssetName = string.Empty;
        this.Count = 0;
      }
    }

    /// <summary>
    /// Pairs an id string with an Int64 weight, both set through the constructor though both
    /// setters stay public.
    /// </summary>
    public class LotteryReward {
      public LotteryReward (string id, Int64 weight) {
        this.Id = id;
        this.Weight = weight;
      }

      public string Id { get; set; }
      public Int64 Weight { get; set; }
    }

    /// <summary>
    /// Leaves every reference property null, including the five nested reward objects. serialize
    /// dereferences those objects and the string fields, so they must be set (for example by
    /// deserialize) before it is called.
    /// </summary>
    public Mission () { }

    public override string TableName { get { return "mission"; } }
    public string Id { get; set; }
    public GameEnum.MissionCategory Category { get; set; }
    public string ChapterId { get; set; }
    public GameEnum.MissionTheme Theme { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Stored under the "stamina" column key; serialize and deserialize both use that key for this
    /// property.
    /// </summary>
    public Int64 Gasoline { get; set; }
    public Int64 ClearCount { get; set; }
    public Int64 PlayCount { get; set; }
    public GameEnum.ClearRank ClearRank { get; set; }
    public string AssetName { get; set; }
    public Int64 DemoOnStart { get; set; }
    /// <summary>
    /// CourseGroup, like BossList, LotteryRewards and ClearRewards, has no column. serialize and
    /// deserialize never touch it, so it stays null after deserialize unless assigned.
    /// </summary>
    public List<Course> CourseGroup { get; set; }
    public string EventMissionId { get; set; }
    public CreatableEquipment CreatableFromFirstReward { get; set; }
    public CreatableEquipment CreatableFromClearReward { get; set; }
    public CreatableEquipment CreatableFromItemBonus { get; set; }
    public RecommendItem RecommendFromFirstReward { get; set; }
    public RecommendItem RecommendFromClearReward { get; set; }
    public Int64 Gil { get; set; }
    public Int64 Experience { get; set; }
    public Int64 MateriaExperience { get; set; }
    public Int64 GimmickNiceLimitPoint { get; set; }
    public Int64 GimmickCoolLimitPoint { get; set; }
    public Int64 BossAttackNiceLimitPoint { get; set; }
    public Int64 BossAttackCoolLimitPoint { get; set; }
    public float MissionLimitRate { get; set; }
    public float WeakElementLimitRate { get; set; }
    public float StrongElementLimitRate { get; set; }
    /// <summary>
    /// Holds the reward_items text unparsed; the model only copies it in and out.
    /// </summary>
    public string RewardJsonString { get; set; }
    public List<string> BossList { get; set; }
    public List<LotteryReward> LotteryRewards { get; set; }
    public List<string> ClearRewards { get; set; }

    /// <summary>
    /// Builds a mission from a loose dictionary. toRecord's result is passed as the Hashtable
    /// deserialize reads, and deserialize then needs every key it reads to be present.
    /// </summary>
    public Mission(Dictionary<string, object> param)
    {
      deserialize(toRecord(param));
    }

    /// <summary>
    /// Builds a fresh list declaring every column as TEXT, with only "id" as primary key, and hands
    /// it to base.setSchema; the list passed in is not read.
    /// </summary>
    protected override void setSchema (List<Schema> param) {
      var schemata = new List<Schema> ();
      // id is the only key column, so Id must be unique among stored missions.
      schemata.Add (new Schema ("TEXT", "id", new Schema.Attribute[] { Schema.Attribute.Primary_Key }));
      schemata.Add (new Schema ("TEXT", "mission_category", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "chapter_id", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "theme", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "description", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "stamina", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_rank", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_count", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "play_count", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "asset_bundle_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "demo_on_start", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "gil", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "experience", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "materia_experience", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "event_mission_id", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_creatable_material_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_creatable_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_creatable_rarity", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_creatable_asset_bundle_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_creatable_material_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_creatable_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_creatable_rarity", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_creatable_asset_bundle_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_creatable_asset_Count", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_creatable_material_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_creatable_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_creatable_rarity", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_creatable_asset_bundle_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_recommend_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_recommend_type", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_recommend_rarity", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_recommend_icon_background", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_recommend_asset_bundle_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "first_rank_reward_recommend_count", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_recommend_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_recommend_type", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_recommend_rarity", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "clear_reward_recommend_asset_bundle_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_recommend_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_recommend_type", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_recommend_rarity", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_recommend_icon_background", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_recommend_asset_bundle_name", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "item_bonus_recommend_count", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "gimmick_nice_limit_point", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "gimmick_cool_limit_point", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "boss_attack_nice_limit_point", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "boss_attack_cool_limit_point", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "mission_limit_rate", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "weak_element_limit_rate", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "strong_element_limit_rate", new Schema.Attribute[] { }));
      schemata.Add (new Schema ("TEXT", "reward_items", new Schema.Attribute[] { }));
      base.setSchema (schemata);
    }

    /// <summary>
    /// Produces one Column per value in a fixed key order, passes the list to base.serialize and
    /// returns that result. Enum values become their int text: a Category whose numeric value is 3
    /// is written as "3", and deserialize casts that number back to the enum. ToString on Name,
    /// Description, AssetName or EventMissionId, and dereferencing the five nested objects, throw
    /// NullReferenceException if any of them is null.
    /// </summary>
    public override List<Column> serialize () {
      var param = new List<Column> ();
      param.Add (new Column ("id", this.Id));
      param.Add (new Column ("mission_category", ((int) this.Category).ToString ()));
      param.Add (new Column ("chapter_id", this.ChapterId));
      param.Add (new Column ("theme", ((int) this.Theme).ToString ()));
      param.Add (new Column ("name", this.Name.ToString ()));
      param.Add (new Column ("description", this.Description.ToString ()));
      param.Add (new Column ("stamina", this.Gasoline.ToString ()));
      param.Add (new Column ("clear_rank", ((int) this.ClearRank).ToString ()));
      param.Add (new Column ("clear_count", this.ClearCount.ToString ()));
      param.Add (new Column ("play_count", this.PlayCount.ToString ()));
      param.Add (new Column ("asset_bundle_name", this.AssetName.ToString ()));
      param.Add (new Column ("demo_on_start", this.DemoOnStart.ToString ()));
      param.Add (new Column ("gil", this.Gil.ToString ()));
      param.Add (new Column ("experience", this.Experience.ToString ()));
      param.Add (new Column ("materia_experience", this.MateriaExperience.ToString ()));
      param.Add (new Column ("event_mission_id", this.EventMissionId.ToString ()));
      param.Add (new Column ("first_rank_reward_creatable_material_name", this.CreatableFromFirstReward.MaterialName.ToString ()));
      param.Add (new Column ("first_rank_reward_creatable_name", this.CreatableFromFirstReward.Name.ToString ()));
      param.Add (new Column ("first_rank_reward_creatable_rarity", ((int) this.CreatableFromFirstReward.Rarity).ToString ()));
      // Nested asset names are passed as they are rather than through ToString, so a null here
      // does not throw at this line.
      param.Add (new Column ("first_rank_reward_creatable_asset_bundle_name", this.CreatableFromFirstReward.AssetName));
      param.Add (new Column ("clear_reward_creatable_material_name", this.CreatableFromClearReward.MaterialName.ToString ()));
      param.Add (new Column ("clear_reward_creatable_name", this.CreatableFromClearReward.Name.ToString ()));
      param.Add (new Column ("clear_reward_creatable_rarity", ((int) this.CreatableFromClearReward.Rarity).ToString ()));
      param.Add (new Column ("clear_reward_creatable_asset_bundle_name", this.CreatableFromClearReward.AssetName));
      param.Add (new Column ("item_bonus_creatable_material_name", this.CreatableFromItemBonus.MaterialName.ToString ()));
      param.Add (new Column ("item_bonus_creatable_name", this.CreatableFromItemBonus.Name.ToString ()));
      param.Add (new Column ("item_bonus_creatable_rarity", ((int) this.CreatableFromItemBonus.Rarity).ToString ()));
      param.Add (new Column ("item_bonus_creatable_asset_bundle_name", this.CreatableFromItemBonus.AssetName));
      param.Add (new Column ("first_rank_reward_recommend_name", this.RecommendFromFirstReward.Name.ToString ()));
      param.Add (new Column ("first_rank_reward_recommend_type", ((int) this.RecommendFromFirstReward.ItemType).ToString ()));
      param.Add (new Column ("first_rank_reward_recommend_rarity", ((int) this.RecommendFromFirstReward.Rarity).ToString ()));
      param.Add (new Column ("first_rank_reward_recommend_icon_background", ((int) this.RecommendFromFirstReward.IconBackground).ToString ()));
      param.Add (new Column ("first_rank_reward_recommend_asset_bundle_name", this.RecommendFromFirstReward.AssetName));
      param.Add (new Column ("first_rank_reward_recommend_count", this.RecommendFromFirstReward.Count.ToString ()));
      // RecommendFromClearReward is written under the item_bonus_recommend_* keys. deserialize
      // reads it back from those same keys, so the two methods must change together.
      param.Add (new Column ("item_bonus_recommend_name", this.RecommendFromClearReward.Name.ToString ()));
      param.Add (new Column ("item_bonus_recommend_type", ((int) this.RecommendFromClearReward.ItemType).ToString ()));
      param.Add (new Column ("item_bonus_recommend_rarity", ((int) this.RecommendFromClearReward.Rarity).ToString ()));
      param.Add (new Column ("item_bonus_recommend_icon_background", ((int) this.RecommendFromClearReward.IconBackground).ToString ()));
      param.Add (new Column ("item_bonus_recommend_asset_bundle_name", this.RecommendFromClearReward.AssetName));
      param.Add (new Column ("item_bonus_recommend_count", this.RecommendFromClearReward.Count.ToString ()));
      param.Add (new Column ("gimmick_nice_limit_point", this.GimmickNiceLimitPoint.ToString ()));
      param.Add (new Column ("gimmick_cool_limit_point", this.GimmickCoolLimitPoint.ToString ()));
      param.Add (new Column ("boss_attack_nice_limit_point", this.BossAttackNiceLimitPoint.ToString ()));
      param.Add (new Column ("boss_attack_cool_limit_point", this.BossAttackCoolLimitPoint.ToString ()));
      // float.ToString formats with the current culture, so deserialize's float.Parse must run
      // under the same culture to read the value back.
      param.Add (new Column ("mission_limit_rate", this.MissionLimitRate.ToString ()));

      param.Add (new Column ("weak_element_limit_rate", this.WeakElementLimitRate.ToString ()));
      param.Add (new Column ("strong_element_limit_rate", this.StrongElementLimitRate.ToString ()));
      // RewardJsonString is passed without ToString, so a null here does not throw, unlike the
      // string fields converted above.
      param.Add (new Column ("reward_items", this.RewardJsonString));
      return base.serialize (param);
    }

    /// <summary>
    /// Calls base.deserialize first, then reads each key without a presence check, except the two
    /// icon_background keys. A missing key gives null from the Hashtable, and the following parse
    /// or ToString throws. Values read with a (string) cast must already be strings, or the cast
    /// throws InvalidCastException. event_mission_id and every nested-object field go through
    /// ToString, so they also accept boxed numbers: a long 12 becomes "12" and parses to 12. Each
    /// call replaces the five nested objects with new instances.
    /// </summary>
    public override void deserialize (Hashtable param) {
      base.deserialize (param);
      this.Id = (string) param["id"];
      // The stored int text is parsed as a long and cast to the enum without a range check, so an
      // unknown number yields an enum value with no named member.
      this.Category = (GameEnum.MissionCategory) long.Parse ((string) param["mission_category"]);
      this.ChapterId = (string) param["chapter_id"];
      this.Theme = (GameEnum.MissionTheme) long.Parse ((string) param["theme"]);
      // Name and Description are taken as plain strings; a null passes here but makes serialize
      // throw later.
      this.Name = (string) param["name"];
      this.Description = (string) param["description"];
      this.Gasoline = Int64.Parse ((string) param["stamina"]);
      this.ClearRank = (GameEnum.ClearRank) long.Parse ((string) param["clear_rank"]);
      this.ClearCount = Int64.Parse ((string) param["clear_count"]);
      this.PlayCount = Int64.Parse ((string) param["play_count"]);
      this.AssetName = (string) param["asset_bundle_name"];
      this.Gil = Int64.Parse ((string) param["gil"]);
      this.Experience = Int64.Parse ((string) param["experience"]);
      this.MateriaExperience = Int64.Parse ((string) param["materia_experience"]);
      this.DemoOnStart = Int64.Parse ((string) param["demo_on_start"]);
      // Read with ToString rather than a cast, so this is the only top-level column that accepts a
      // non-string value. A missing key throws NullReferenceException.
      this.EventMissionId = param["event_mission_id"].ToString ();
      this.GimmickNiceLimitPoint = Int64.Parse ((string) param["gimmick_nice_limit_point"]);
      this.GimmickCoolLimitPoint = Int64.Parse ((string) param["gimmick_cool_limit_point"]);
      this.BossAttackNiceLimitPoint = Int64.Parse ((string) param["boss_attack_nice_limit_point"]);
      this.BossAttackCoolLimitPoint = Int64.Parse ((string) param["boss_attack_cool_limit_point"]);
      // Parsed with the current culture, matching serialize's float.ToString; "0.5" reads as 0.5
      // under a period decimal separator.
      this.MissionLimitRate = float.Parse ((string) param["mission_limit_rate"]);
      this.WeakElementLimitRate = float.Parse ((string) param["weak_element_limit_rate"]);
      this.StrongElementLimitRate = float.Parse ((string) param["strong_element_limit_rate"]);
      // Copied as raw text without parsing. The nested reward objects built after this line read
      // their columns through ToString and then Int64.Parse or long.Parse.
      this.RewardJsonString = (string) param["reward_items"];

      // 最初クリア報酬で手に入る作成可能装備情報
      this.CreatableFromFirstReward = new CreatableEquipment () {
        MaterialName = Int64.Parse (param["first_rank_reward_creatable_material_name"].ToString ()),
          Name = Int64.Parse (param["first_rank_reward_creatable_name"].ToString ()),
          Rarity = (GameEnum.Rarity) long.Parse (param["first_rank_reward_creatable_rarity"].ToString ()),
          AssetName = (string) param["first_rank_reward_creatable_asset_bundle_name"]
      };

      // クリア時報酬で手に入る作成可能装備情報
      this.CreatableFromClearReward = new CreatableEquipment () {
        MaterialName = Int64.Parse (param["clear_reward_creatable_material_name"].ToString ()),
          Name = Int64.Parse (param["clear_reward_creatable_name"].ToString ()),
          Rarity = (GameEnum.Rarity) long.Parse (param["clear_reward_creatable_rarity"].ToString ()),
          AssetName = (string) param["clear_reward_creatable_asset_bundle_name"]
      };

      // 獲得アイテム数報酬で手に入る作成可能装備情報
      this.CreatableFromItemBonus = new CreatableEquipment () {
        MaterialName = Int64.Parse (param["item_bonus_creatable_material_name"].ToString ()),
          Name = Int64.Parse (param["item_bonus_creatable_name"].ToString ()),
          Rarity = (GameEnum.Rarity) long.Parse (param["item_bonus_creatable_rarity"].ToString ()),
          AssetName = (string) param["item_bonus_creatable_asset_bundle_name"]
      };

      // 最初クリア報酬で手に入るおすすめ育成アイテム情報
      this.RecommendFromFirstReward = new RecommendItem () {
        Name = Int64.Parse (param["first_rank_reward_recommend_name"].ToString ()),
          Rarity = (GameEnum.Rarity) long.Parse (param["first_rank_reward_recommend_rarity"].ToString ()),
          IconBackground = param.ContainsKey ("first_rank_reward_recommend_icon_background") ? (GameEnum.IconBackground) long.Parse (param["first_rank_reward_recommend_icon_background"].ToString ()) : GameEnum.IconBackground.GilAndGem,
          ItemType = (GameEnum.Item) long.Parse (param["first_rank_reward_recommend_type"].ToString ()),
          AssetName = (string) param["first_rank_reward_recommend_asset_bundle_name"],
          Count = Int64.Parse (param["first_rank_reward_recommend_count"].ToString ())
      };

      // 獲得アイテム数報酬で手に入るクリア時報酬のおすすめ育成アイテム情報
      this.RecommendFromClearReward = new RecommendItem () {
        Name = Int64.Parse (param["item_bonus_recommend_name"].ToString ()),
          Rarity = (GameEnum.Rarity) long.Parse (param["item_bonus_recommend_rarity"].ToString ()),
          IconBackground = param.ContainsKey ("item_bonus_recommend_icon_background") ? (GameEnum.IconBackground) long.Parse (param["item_bonus_recommend_icon_background"].ToString ()) : GameEnum.IconBackground.GilAndGem,
          ItemType = (GameEnum.Item) long.Parse (param["item_bonus_recommend_type"].ToString ()),
          AssetName = (string) param["item_bonus_recommend_asset_bundle_name"],
          Count = Int64.Parse (param["item_bonus_recommend_count"].ToString ())
      };
    }
  }
}
