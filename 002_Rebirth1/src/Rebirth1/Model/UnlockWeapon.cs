/*
 * Holds one row of the unlock_weapon table and converts it to and from that table's text columns.
 * The row covers a weapon's stats, creation materials, materia slot state, anti-enemy data,
 * limit-break and mako values, and three skills. setSchema declares the columns, serialize turns
 * the properties into Column values, and deserialize reads them back from a Hashtable. Repeated
 * groups are spelled out as numbered columns, such as attack_element_1 to attack_element_10. The
 * parameterless constructor allocates the fixed-size arrays, and the dictionary constructor chains
 * to it so deserialize has arrays to write into. A few helpers derive total attack and materia
 * slot counts from the loaded values.
 */
namespace Rebirth1.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections;

    using UnityLibs;

    /// <summary>
    /// Model for one unlock_weapon row; AssetName carries the asset_bundle_name column, and each
    /// CreateMaterial entry carries its own bundle name.
    /// </summary>
    public class UnlockWeapon : ModelBase, IAssetBundleIcon
    {
        /// <summary>
        /// 属性の数
        /// </summary>
        private const int Element_Count = 10;
        /// <summary>
        /// 作成に必要な素材数
        /// </summary>
        private const int Material_Count = 6;
        /// <summary>
        /// 武器スキルの数
        /// </summary>
        private const int Skill_Count = 3;
        /// <summary>
        /// マテリアスロット数
        /// </summary>
        private const int Materia_Slot_Count = 4;
        /// <summary>
        /// Sizes every array from the class constants. The numbered-column loops in setSchema,
        /// serialize and deserialize run to the same constants, so changing one constant changes
        /// both the array length and the set of columns.
        /// </summary>
        public UnlockWeapon()
        {
            AttackElement = new long[Element_Count];
            // Materials and Skills start as arrays of null references and only deserialize fills
            // them. serialize dereferences every entry, so it can only run after the arrays have
            // been populated.
            Materials = new CreateMaterial[Material_Count];
            Skills = new WeaponSkill[Skill_Count];
            MakoElementCompatibility = new long[Element_Count];
            MateriaReleaseLevel = new long[Materia_Slot_Count];
            MateriaReleaseOverLimit = new long[Materia_Slot_Count];

            // Starting with an empty list lets serialize write anti_enemy_info as an empty JSON
            // array even before any row has been read.
            AntiEnemies = new List<Weapon.AntiEnemy>();
        }

        /// <summary>
        /// Name of the table these rows are stored in; setSchema builds its column list.
        /// </summary>
        public override string TableName { get { return "unlock_weapon"; } }

        public string Id { get; set; }
        public string WeaponId { get; set; }
        /// <summary>
        /// 武器の順序を決めるID
        /// </summary>
        public string Sort { get; set; }
        public string Name { get; set; }
        public long Level { get; set; }
        public long LimitLevel { get; set; }
        public long AttackPower { get; set; }
        /// <summary>
        /// Indexed 0 to 9 and stored as attack_element_1 to attack_element_10; getTotalAttackPower
        /// adds these values on top of AttackPower.
        /// </summary>
        public long[] AttackElement { get; set; }
        public long AttackingCount { get; set; }
        public long AttackingSpeed { get; set; }
        public GameEnum.Rarity Rarity { get; set; }
        public bool IsJoin1 { get; set; }
        public bool IsJoin3 { get; set; }

        public bool IsCreate { get; set; }
        public long CreateCost { get; set; }
        public CreateMaterial[] Materials { get; set; }

        public bool MateriaRelease1 { get; set; }
        public bool MateriaRelease2 { get; set; }
        public bool MateriaRelease3 { get; set; }
        public bool MateriaRelease4 { get; set; }
        public long[] MateriaReleaseLevel { get; set; }
        public long[] MateriaReleaseOverLimit { get; set; }
        /// <summary>
        /// Stored in the relesable_materia_num column. The isClosedMateria methods compare slot
        /// numbers against it, and getMaxMateriaSlot returns it.
        /// </summary>
        public long MaxMateriaSlotNum { get; set; }
        public long UnlockMateriaSlotNum { get; set; }
        /// <summary>
        /// MateriaStrengthenCorrect1 to MateriaStrengthenCorrect4 map to the columns
        /// materia_performance_1 to materia_performance_4.
        /// </summary>
        public long MateriaStrengthenCorrect1 { get; set; }
        public long MateriaStrengthenCorrect2 { get; set; }
        public long MateriaStrengthenCorrect3 { get; set; }
        public long MateriaStrengthenCorrect4 { get; set; }

        public List<Weapon.AntiEnemy> AntiEnemies { get; set; }
        public string AntiEnemyDescription { get; set; }
        public string AntiEnemyTarget { get; set; }
        public DateTime AntiEnemyStartDate { get; set; }
        public DateTime AntiEnemyEndDate { get; set; }
        public string AssetName { get; set; }

        public string LimitBreakName { get; set; }
        public long LimitBreakLevel1 { get; set; }

        public string LimitBreakBossName { get; set; }
        public long LimitBreakBossLevel1 { get; set; }

        public long MakoCompositionLimitCount { get; set; }
        public long MakoCompositionLimitFrameCount { get; set; }
        /// <summary>
        /// Ten values, one per element index, stored as mako_element_compatibility_1 to
        /// mako_element_compatibility_10.
        /// </summary>
        public long[] MakoElementCompatibility { get; set; }

        //武器スキル
        public WeaponSkill[] Skills { get; set; }

        /// <summary>
        /// Sums AttackPower with all ten AttackElement entries. For example, AttackPower 100 with
        /// element values 20 and 5 and the rest 0 gives 125.
        /// </summary>
        public long getTotalAttackPower()
        {
            long total = AttackPower;
            for (int cnt = 0; cnt < Element_Count; cnt++)
            {
                total += AttackElement[cnt];
            }

            return total;
        }


        /// <summary>
        /// マテリア1が使用可能かどうか
        /// </summary>
        /// <returns>The materia1.</returns>
        public bool isReleaseMateria1()
        {
            // Returns the stored materia_release_1 flag as is; unlike isClosedMateria1, it ignores
            // MaxMateriaSlotNum.
            return MateriaRelease1;
        }

        /// <summary>
        /// マテリア2が使用可能かどうか
        /// </summary>
        public bool isReleaseMateria2()
        {
            return MateriaRelease2;
        }

        /// <summary>
        /// Same pattern as the first two, reading the materia_release_3 flag.
        /// </summary>
        public bool isReleaseMateria3()
        {
            return MateriaRelease3;
        }

        public bool isReleaseMateria4()
        {
            return MateriaRelease4;
        }

        /// <summary>
        /// マテリア1が使用できるかどうか(ストーリーによる解除状態は考慮しない）
        /// </summary>
        public bool isClosedMateria1()
        {
            // A slot is closed when its number exceeds MaxMateriaSlotNum. For example, a value of
            // 2 leaves slots 1 and 2 open and closes slots 3 and 4.
            return MaxMateriaSlotNum < 1;
        }

        /// <summary>
        /// Closed when MaxMateriaSlotNum is below 2, so a value of 0 or 1 closes this slot.
        /// </summary>
        public bool isClosedMateria2()
        {
            return MaxMateriaSlotNum < 2;
        }

        public bool isClosedMateria3()
        {
            return MaxMateriaSlotNum < 3;
        }

        public bool isClosedMateria4()
        {
            return MaxMateriaSlotNum < 4;
        }

        /// <summary>
        /// Returns the highest slot number whose release flag is set, checking slot 4 first and
        /// working down. Lower flags are not required: if only MateriaRelease3 is true, the result
        /// is still 3. If no flag is set, the result is 0.
        /// </summary>
        public int getNowMateriaSlot()
        {
            if (isReleaseMateria4())
            {
                return 4;
            }
            else if (isReleaseMateria3())
            {
                return 3;
            }
            else if (isReleaseMateria2())
            {
                return 2;
            }
            else if (isReleaseMateria1())
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns MaxMateriaSlotNum narrowed to int; this is the same count the isClosedMateria
        /// methods compare against.
        /// </summary>
        public int getMaxMateriaSlot()
        {
            return (int)MaxMateriaSlotNum;
        }

        /// <summary>
        /// The call to this() runs first, so the arrays exist before deserialize writes into them
        /// by index. toRecord supplies the Hashtable that deserialize reads.
        /// </summary>
        public UnlockWeapon(Dictionary<string, object> param) : this()
        {
            deserialize(toRecord(param));
        }

        /// <summary>
        /// Builds the full column list itself and ignores the param argument.
        /// </summary>
        protected override void setSchema(List<Schema> param)
        {
            // Every column is declared TEXT, so serialize writes numbers, enums and flags as
            // strings and deserialize parses them back.
            List<Schema> newSchema = new List<Schema> {
          new Schema("TEXT", "id", Schema.Attribute.Primary_Key),
          new Schema("TEXT", "name"),
          new Schema("TEXT", "weapon_id"),
          new Schema("TEXT", "sort"),
          new Schema("TEXT", "level"),
          new Schema("TEXT", "limit_level"),
          new Schema("TEXT", "attack_power"),
          new Schema("TEXT", "attacking_count"),
          new Schema("TEXT", "attacking_speed"),
          new Schema("TEXT", "rarity"),
          new Schema("TEXT", "is_join_1"),
          new Schema("TEXT", "is_join_3"),
          new Schema("TEXT", "is_create"),
          new Schema("TEXT", "create_cost"),
          new Schema("TEXT", "materia_release_1"),
          new Schema("TEXT", "materia_release_2"),
          new Schema("TEXT", "materia_release_3"),
          new Schema("TEXT", "materia_release_4"),
          new Schema("TEXT", "relesable_materia_num"),
          new Schema("TEXT", "unlock_materia_slot_num"),
          new Schema("TEXT", "materia_performance_1"),
          new Schema("TEXT", "materia_performance_2"),
          new Schema("TEXT", "materia_performance_3"),
          new Schema("TEXT", "materia_performance_4"),
          new Schema("TEXT", "asset_bundle_name"),
          new Schema("TEXT", "anti_enemy_info"),
          new Schema("TEXT", "anti_enemy_description"),
          new Schema("TEXT", "anti_enemy_target"),
          new Schema("TEXT", "anti_enemy_id_start_date"),
          new Schema("TEXT", "anti_enemy_id_end_date"),
          new Schema("TEXT", "limit_break_name"),
          new Schema("TEXT", "limit_break_level_1"),
          new Schema("TEXT", "limit_break_boss_name"),
          new Schema("TEXT", "limit_break_boss_level_1"),
          new Schema("TEXT", "mako_composition_limit_count"),
          new Schema("TEXT", "mako_composition_limit_frame_count")
      };

            //attack_element_1~
            for (int cnt = 0; cnt < Element_Count; cnt++)
            {
                // Adds ten columns, attack_element_1 to attack_element_10, one per AttackElement
                // index.
                newSchema.Add(new Schema("TEXT", "attack_element_" + (cnt + 1)));
            }

            //create_material_1~
            for (int cnt = 0; cnt < Material_Count; cnt++)
            {
                // Adds five columns for each of the six materials, 30 columns in all, all sharing
                // the same numeric suffix.
                newSchema.Add(new Schema("TEXT", "item_id_" + (cnt + 1)));
                newSchema.Add(new Schema("TEXT", "create_material_count_" + (cnt + 1)));
                newSchema.Add(new Schema("TEXT", "asset_bundle_name_" + (cnt + 1)));
                newSchema.Add(new Schema("TEXT", "rarity_" + (cnt + 1)));
                newSchema.Add(new Schema("TEXT", "icon_background_" + (cnt + 1)));
            }

            //武器スキル
            for (int i = 0; i < Skill_Count; i++)
            {
                // Adds six columns for each of the three skills, all sharing the same numeric
                // suffix.
                newSchema.Add(new Schema("TEXT", "weapon_skill_name_" + (i + 1)));
                newSchema.Add(new Schema("TEXT", "weapon_skill_description_" + (i + 1)));
                newSchema.Add(new Schema("TEXT", "weapon_skill_base_skill_value_" + (i + 1)));
                newSchema.Add(new Schema("TEXT", "weapon_skill_add_skill_value_" + (i + 1)));
                newSchema.Add(new Schema("TEXT", "weapon_skill_value_" + (i + 1)));
                newSchema.Add(new Schema("TEXT", "weapon_skill_release_level_" + (i + 1)));
            }

            //mako_element_compatibility_1~
            for (int cnt = 0; cnt < Element_Count; cnt++)
            {
                newSchema.Add(new Schema("TEXT", "mako_element_compatibility_" + (cnt + 1)));
            }

            //materia_release_level_1~
            for (int cnt = 0; cnt < Materia_Slot_Count; cnt++)
            {
                // Each of the four slots gets a pair of columns: a release level and an over-limit
                // value.
                newSchema.Add(new Schema("TEXT", "materia_release_level_" + (cnt + 1)));
                newSchema.Add(new Schema("TEXT", "materia_release_over_limit_" + (cnt + 1)));
            }

            // Passes the list built here to the base class, not the param that came in.
            base.setSchema(newSchema);
        }

        /// <summary>
        /// Writes the fixed columns first, then the numbered groups in the same order and with the
        /// same suffixes that setSchema uses. Flags are written as "1" or "0" and enums as their
        /// int values.
        /// </summary>
        public override List<Column> serialize()
        {
            List<Column> columns = new List<Column>
      {
        new Column("id", Id),
        new Column("weapon_id", WeaponId),
        new Column("sort", Sort),
        new Column("name", Name),
        new Column("level", Level.ToString()),
        new Column("limit_level", LimitLevel.ToString()),
        new Column("attack_power", AttackPower.ToString()),
        new Column("attacking_count", AttackingCount.ToString()),
        new Column("attacking_speed", AttackingSpeed.ToString()),
        new Column("rarity", ((int)Rarity).ToString()),
        new Column("is_join_1", (IsJoin1 ? "1" : "0")),
        new Column("is_join_3", (IsJoin3 ? "1" : "0")),
        new Column("is_create", (IsCreate ? "1" : "0")),
        new Column("create_cost", CreateCost.ToString()),
        new Column("materia_performance_1", MateriaStrengthenCorrect1.ToString()),
        new Column("materia_performance_2", MateriaStrengthenCorrect2.ToString()),
        new Column("materia_performance_3", MateriaStrengthenCorrect3.ToString()),
        new Column("materia_performance_4", MateriaStrengthenCorrect4.ToString()),
        new Column("asset_bundle_name", AssetName),
        new Column("materia_release_1", (MateriaRelease1 ? "1" : "0")),
        new Column("materia_release_2", (MateriaRelease2 ? "1" : "0")),
        new Column("materia_release_3", (MateriaRelease3 ? "1" : "0")),
        new Column("materia_release_4", (MateriaRelease4 ? "1" : "0")),
        new Column("relesable_materia_num", MaxMateriaSlotNum.ToString()),
        new Column("unlock_materia_slot_num", UnlockMateriaSlotNum.ToString()),
        new Column("anti_enemy_info", MiniJSON.Json.Serialize(AntiEnemies.ConvertAll<object>(e => e.createTable()))),
        new Column("anti_enemy_description", AntiEnemyDescription),
        new Column("anti_enemy_target", AntiEnemyTarget),
        new Column("anti_enemy_id_start_date", AntiEnemyStartDate.ToString()),
        new Column("anti_enemy_id_end_date", AntiEnemyEndDate.ToString()),
        new Column("limit_break_name", LimitBreakName),
        new Column("limit_break_level_1", LimitBreakLevel1.ToString()),
        new Column("limit_break_boss_name", LimitBreakBossName),
        new Column("limit_break_boss_level_1", LimitBreakBossLevel1.ToString()),
        new Column("mako_composition_limit_count", MakoCompositionLimitCount.ToString()),
        new Column("mako_composition_limit_frame_count", MakoCompositionLimitFrameCount.ToString())
      };

            // Writes the numbered element columns in step with setSchema, reading AttackElement
            // from index 0 to 9.
            for (int cnt = 0; cnt < Element_Count; cnt++)
            {
                columns.Add(new Column("attack_element_" + (cnt + 1), AttackElement [cnt].ToString()));
            }

            for (int cnt = 0; cnt < Material_Count; cnt++)
            {
                // ToString is called on MaterialId, so a material whose id is null makes serialize
                // throw. AssetName, by contrast, is passed through unchanged.
                columns.Add(new Column("item_id_" + (cnt + 1), Materials [cnt].MaterialId.ToString()));
                columns.Add(new Column("create_material_count_" + (cnt + 1), Materials [cnt].Count.ToString()));
                columns.Add(new Column("asset_bundle_name_" + (cnt + 1), Materials [cnt].AssetName));
                columns.Add(new Column("rarity_" + (cnt + 1), ((int)Materials [cnt].Rarity).ToString()));
                columns.Add(new Column("icon_background_" + (cnt + 1), ((int)Materials [cnt].IconBackground).ToString()));
            }

            //武器スキル
            for (int i = 0; i < Skill_Count; i++)
            {
                // Each skill's long fields are written as decimal text under the same numeric
                // suffix used for that skill in setSchema.
                columns.Add(new Column("weapon_skill_description_" + (i + 1), Skills [i].Description.ToString()));
                columns.Add(new Column("weapon_skill_base_skill_value_" + (i + 1), Skills [i].BaseSkillValue.ToString()));
                columns.Add(new Column("weapon_skill_add_skill_value_" + (i + 1), Skills [i].AddSkillValue.ToString()));
                columns.Add(new Column("weapon_skill_value_" + (i + 1), Skills [i].SkillValue.ToString()));
                columns.Add(new Column("weapon_skill_release_level_" + (i + 1), Skills [i].ReleaseSkillLevel.ToString()));
            }

            //mako_element_compatibility_1~
            for (int cnt = 0; cnt < Element_Count; cnt++)
            {
                columns.Add(new Column("mako_element_compatibility_" + (cnt + 1), MakoElementCompatibility [cnt].ToString()));
            }

            //materia_release_level_1~
            for (int cnt = 0; cnt < Materia_Slot_Count; cnt++)
            {
                // Writes both values for each slot under the shared suffix, matching the pairs
                // declared in setSchema.
                columns.Add(new Column("materia_release_level_" + (cnt + 1), MateriaReleaseLevel [cnt].ToString()));
                columns.Add(new Column("materia_release_over_limit_" + (cnt + 1), MateriaReleaseOverLimit [cnt].ToString()));
            }

            return base.serialize(columns);
        }

        public override void deserialize(Hashtable param)
        {
            // The base class reads the Hashtable first, and then this class pulls its own columns
            // out of it.
            base.deserialize(param);

            // String columns are copied as they are; a key missing from the Hashtable yields null
            // rather than an exception.
            Id = (string)param["id"];
            Name = (string)param["name"];
            WeaponId = (string)param["weapon_id"];
            Sort = (string)param["sort"];
            // long.Parse throws when a column is missing (null) or holds non-numeric text, so each
            // of these columns must be present and numeric.
            Level = long.Parse((string)param["level"]);
            LimitLevel = long.Parse((string)param["limit_level"]);
            AttackPower = long.Parse((string)param["attack_power"]);
            AttackingCount = long.Parse((string)param["attacking_count"]);
            AttackingSpeed = long.Parse((string)param["attacking_speed"]);
            // Parsed as long, narrowed to int, then cast to the enum, which mirrors how serialize
            // writes the enum's int value.
            Rarity = (GameEnum.Rarity)(int)long.Parse((string)param["rarity"]);
            // Only the exact text "1" reads as true. Any other value, including "true" or a
            // missing column, reads as false.
            IsJoin1 = ((string)param["is_join_1"]) == "1";
            IsJoin3 = ((string)param["is_join_3"]) == "1";
            IsCreate = ((string)param["is_create"]) == "1";
            CreateCost = long.Parse((string)param["create_cost"]);
            MateriaRelease1 = ((string)param["materia_release_1"]) == "1";
            MateriaRelease2 = ((string)param["materia_release_2"]) == "1";
            MateriaRelease3 = ((string)param["materia_release_3"]) == "1";
            MateriaRelease4 = ((string)param["materia_release_4"]) == "1";
            // relesable_materia_num is the column behind MaxMateriaSlotNum.
            MaxMateriaSlotNum = long.Parse((string)param["relesable_materia_num"]);
            UnlockMateriaSlotNum = long.Parse((string)param["unlock_materia_slot_num"]);
            MateriaStrengthenCorrect1 = long.Parse((string)param["materia_performance_1"]);
            MateriaStrengthenCorrect2 = long.Parse((string)param["materia_performance_2"]);
            MateriaStrengthenCorrect3 = long.Parse((string)param["materia_performance_3"]);
            MateriaStrengthenCorrect4 = long.Parse((string)param["materia_performance_4"]);

            // Each entry is read as Weapon reads its own anti-enemy list.
            AntiEnemies = new List<Weapon.AntiEnemy>();
            // The JSON is expected to be an array. If it parses to anything else, the as-cast
            // gives null and the foreach throws.
            foreach (object obj in MiniJSON.Json.Deserialize((string)param["anti_enemy_info"]) as List<object>)
            {
                Weapon.AntiEnemy antiEnemy = new Weapon.AntiEnemy();
                antiEnemy.deserialize(obj as Dictionary<string, object>);
                AntiEnemies.Add(antiEnemy);
            }
            AntiEnemyDescription = (string)param["anti_enemy_description"];
            AntiEnemyTarget = (string)param["anti_enemy_target"];
            // serialize writes this date with DateTime.ToString and it is read back here with
            // DateTime.Parse. Both use the current culture, so reading depends on the culture
            // matching the one the row was written under.
            AntiEnemyStartDate = DateTime.Parse((string)param["anti_enemy_id_start_date"]);
            AntiEnemyEndDate = DateTime.Parse((string)param["anti_enemy_id_end_date"]);
            AssetName = (string)param["asset_bundle_name"];

            LimitBreakName = (string)param["limit_break_name"];
            LimitBreakLevel1 = long.Parse((string)param["limit_break_level_1"]);
            LimitBreakBossName = (string)param["limit_break_boss_name"];
            LimitBreakBossLevel1 = long.Parse((string)param["limit_break_boss_level_1"]);

            MakoCompositionLimitCount = long.Parse((string)param["mako_composition_limit_count"]);
            MakoCompositionLimitFrameCount = long.Parse((string)param["mako_composition_limit_frame_count"]);

            // Writes into the array the constructor allocated, replacing values by index rather
            // than creating a new array.
            for (int cnt = 0; cnt < Element_Count; cnt++)
            {
                AttackElement [cnt] = long.Parse((string)param["attack_element_" + (cnt + 1)]);
            }

            for (int i = 0; i < Material_Count; ++i)
            {
                string index = (i + 1).ToString();
                // Each material is rebuilt as a new object. icon_background_N is the only numbered
                // column guarded by ContainsKey; when it is absent, the enum's default value is
                // used instead of throwing.
                Materials [i] = new CreateMaterial {
                    MaterialId = (string)param["item_id_" + index],
                    Count = long.Parse((string)param["create_material_count_" + index]),
                    AssetName = (string)param["asset_bundle_name_" + index],
                    Rarity = (GameEnum.Rarity)(int)long.Parse((string)param["rarity_" + index]),
                    IconBackground = (param.ContainsKey("icon_background_" + index)) ? (GameEnum.IconBackground)(int)long.Parse((string)param["icon_background_" + index]) : default(GameEnum.IconBackground),
                };
            }
            //武器スキル
            for (int i = 0; i < Skill_Count; i++)
            {
                string index = (i + 1).ToString();
                // Each skill is replaced with a new WeaponSkill built from five parsed columns
                // sharing the same numeric suffix.
                Skills [i] = new WeaponSkill() {
                    Description = long.Parse((string)param["weapon_skill_description_" + index]),
                    BaseSkillValue = long.Parse((string)param["weapon_skill_base_skill_value_" + index]),
                    AddSkillValue = long.Parse((string)param["weapon_skill_add_skill_value_" + index]),
                    SkillValue = long.Parse((string)param["weapon_skill_value_" + index]),
                    ReleaseSkillLevel = long.Parse((string)param["weapon_skill_release_level_" + index]),
                };
            }
            for (int i = 0; i < Element_Count; i++)
            {
                string index = (i + 1).ToString();
                MakoElementCompatibility [i] = long.Parse((string)param["mako_element_compatibility_" + index]);
            }
            //materia_release_level_1~
            for (int i = 0; i < Materia_Slot_Count; i++)
            {
                string index = (i + 1).ToString();
                // Both arrays are filled from paired columns with the same suffix, in the same
                // order serialize writes them.
                MateriaReleaseLevel [i] = long.Parse((string)param["materia_release_level_" + index]);
                MateriaReleaseOverLimit [i] = long.Parse((string)param["materia_release_over_limit_" + index]);
            }
        }


        /// <summary>
        /// One of the six creation materials. deserialize builds these from numbered columns and
        /// serialize writes them back under the same suffixes.
        /// </summary>
        public class CreateMaterial : IAssetBundleIcon
        {
            public CreateMaterial()
            {
            }

            public string MaterialId { get; set; }
            public string AssetName { get; set; }
            public long Count { get; set; }
            public GameEnum.Rarity Rarity { get; set; }
            public GameEnum.IconBackground IconBackground { get; set; }
        }

        //武器スキル
        public class WeaponSkill : IWeaponSkill
        {
            /// <summary>
            /// Sets every field to 0. A skill built by this constructor and never filled from a row
            /// still serializes as all zeros.
            /// </summary>
            public WeaponSkill()
            {
                Description = 0;
                BaseSkillValue = 0;
                AddSkillValue = 0;
                SkillValue = 0;
                ReleaseSkillLevel = 0;
            }

            public long Description { get; set; }
            public long BaseSkillValue { get; set; }
            public long AddSkillValue { get; set; }
            public long SkillValue { get; set; }
            public long ReleaseSkillLevel { get; set; }
        }
    }
}
