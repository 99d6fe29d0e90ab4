/*
 * Holds one weapon record and converts it between three forms: an UnlockWeapon source, an
 * in-memory object, and a flat set of named columns in the "weapon" table. The constructor
 * allocates every array and list first. Both createWeapon overloads then fill the instance, one by
 * copying from an UnlockWeapon and the other by running a dictionary through toRecord and
 * deserialize. serialize and deserialize use the same column names. Fixed-size arrays and skills
 * are spread into 1-based numbered columns such as attack_element_1. The nested lists of
 * composition params, anti-enemies and decompose materials become MiniJSON strings, each stored in
 * a single text column. Each nested class has a createTable/deserialize pair that reads and writes
 * the same keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;
using MiniJSON;

namespace Rebirth1.Model
{
    /// <summary>
    /// Each persisted field is one of three kinds: a scalar column, a fixed-length array spread
    /// over numbered columns, or a list stored as JSON text. Computed members such as ItemType,
    /// CurrentLimitLevel and UnlockMateriaSlotNum are not stored.
    /// </summary>
    public class Weapon : ModelBase,
        IAssetBundleIcon, IRarity
    {
        //======================================================================
        // const, static
        //======================================================================
        private const int Element_Count = 10;
        /// <summary>
        /// serialize and deserialize both handle exactly three skill column groups. WeaponSkills
        /// must therefore hold at least three entries before serialize runs, or indexing it throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public const int Skill_Count = 3;//スキルの数
        /// <summary>
        /// Sets the length of MateriaReleaseLevel and MateriaReleaseOverLimit and the count of
        /// their numbered columns. The per-slot properties suffixed 1 to 4 follow the same slot
        /// numbering.
        /// </summary>
        public const int Materia_Slot_Count = 4;//マテリアスロット数

        /// <summary>
        /// Adds every element value to the base attack. For example, AttackPower 100 with two
        /// elements holding 20 and 5 and the rest 0 gives 125.
        /// </summary>
        public long getTotalAttackPower()
        {
            long power = this.AttackPower;//攻撃力

            // The loop is bounded by Element_Count, not by the array length. If AttackElement is
            // replaced through its setter with an array shorter than ten, this throws
            // IndexOutOfRangeException.
            for (int i = 0; i < Element_Count; ++i)
            {
                power += this.AttackElement[i];
            }
            return (power);
        }

        //======================================================================
        // field
        //======================================================================
        public Weapon()
        {
            // Allocating here lets createWeapon and deserialize index the arrays and call Add on
            // the lists without null checks. Arrays start zero-filled and lists start empty.
            AttackElement = new long[Element_Count];
            DecomposeMaterials = new List<CompositionMaterial>();
            WeaponSkills = new List<WeaponSkill>();
            MakoCompositionParams = new List<WeaponMakoCompositionParam>();
            MakoElementCompatibility = new long[Element_Count];
            MateriaReleaseLevel = new long[Materia_Slot_Count];
            MateriaReleaseOverLimit = new long[Materia_Slot_Count];

            AntiEnemies = new List<AntiEnemy>();
        }
        //======================================================================
        // ModelBase
        //======================================================================
        public override string TableName
        {
            // The table name this model reports to ModelBase. It stays a constant so every Weapon
            // maps to the same table.
            get { return "weapon"; }
        }

        //======================================================================
        // IAssetBundleIcon
        //======================================================================
        public string AssetName
        {
            // AssetName has no storage of its own and reads and writes AssetBundleName, so setting
            // either one changes both.
            get { return this.AssetBundleName; }
            set { this.AssetBundleName = value; }
        }

        //======================================================================
        // Column
        //======================================================================
        public string Id { get; set; }
        public string WeaponId { get; set; }
        public string Sort { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A numeric value despite its name. serialize stores it as text and deserialize reads it
        /// back with long.Parse.
        /// </summary>
        public long Description { get; set; }
        /// <summary>
        /// Stored as its integer value in text form and restored by casting the parsed long back to
        /// the enum.
        /// </summary>
        public GameEnum.Rarity Rarity { get; set; }

        public GameEnum.Item ItemType
        {
            // Fixed to Weapon for every instance and never persisted.
            get { return GameEnum.Item.Weapon; }
        }

        public GameEnum.ItemUseType UseType
        {
            // Fixed to None for every instance and not persisted.
            get { return GameEnum.ItemUseType.None; }
        }

        public long MakoCatalystRank
        {
            // Always 1 and not persisted, so it never reads a column.
            get { return 1; }
        }

        public long Level { get; set; }
        public long LimitLevel { get; set; }
        public long OverLimitLevel { get; set; }

        public long CurrentLimitLevel
        {
            // Computed on each read and never stored. For example, LimitLevel 50 and
            // OverLimitLevel 3 give 53.
            get { return this.LimitLevel + this.OverLimitLevel; }
        }

        public long StrengthenLimit { get; set; }
        public long CompositionCount { get; set; }
        public long AttackPower { get; set; }
        public long AttackingCount { get; set; }
        public long AttackingSpeed { get; set; }
        /// <summary>
        /// One value per element index, persisted as attack_element_1 through attack_element_10 and
        /// summed by getTotalAttackPower.
        /// </summary>
        public long[] AttackElement { get; set; }
        public string LimitBreakName { get; set; }
        public long LimitBreakLevel1 { get; set; }//限界突破に必要なLV
        public string LimitBreakBossName { get; set; }
        public long LimitBreakBossLevel1 { get; set; }

        public string EquippedMateriaId1 { get; set; }//装備中のマテリアID1
        public string EquippedMateriaId2 { get; set; }//装備中のマテリアID2
        public string EquippedMateriaId3 { get; set; }//装備中のマテリアID3
        public string EquippedMateriaId4 { get; set; }//装備中のマテリアID4

        public long MateriaPerformance1 { get; set; }//装備中のマテリアの性能1
        public long MateriaPerformance2 { get; set; }//装備中のマテリアの性能2
        public long MateriaPerformance3 { get; set; }//装備中のマテリアの性能3
        public long MateriaPerformance4 { get; set; }//装備中のマテリアの性能4

        public string MateriaAssetBundleName1 { get; set; }//マテリアのアセット名1
        public string MateriaAssetBundleName2 { get; set; }//マテリアのアセット名2
        public string MateriaAssetBundleName3 { get; set; }//マテリアのアセット名3
        public string MateriaAssetBundleName4 { get; set; }//マテリアのアセット名4

        public bool MateriaRelease1 { get; set; }//マテリアが開放されているか（武器LV）
        public bool MateriaRelease2 { get; set; }//マテリアが開放されているか（武器LV）
        public bool MateriaRelease3 { get; set; }//マテリアが開放されているか（武器LV）
        public bool MateriaRelease4 { get; set; }//マテリアが開放されているか（武器LV）

        /// <summary>
        /// Each slot is persisted as materia_release_level_N with N from 1 to 4.
        /// </summary>
        public long[] MateriaReleaseLevel { get; set; }//マテリアの開放LV
        /// <summary>
        /// Each slot is persisted as materia_release_over_limit_N alongside the release level of
        /// the same slot.
        /// </summary>
        public long[] MateriaReleaseOverLimit { get; set; }//マテリアの開放限界突破数

        /// <summary>
        /// Persisted under the column name relesable_materia_num. The isClosedMateriaN checks and
        /// getMaxMateriaSlot read it.
        /// </summary>
        public long MaxMateriaSlotNum { get; set; }

        public long UnlockMateriaSlotNum
        {
            get
            {
                // Comes from the release flags through getNowMateriaSlot, not from
                // MaxMateriaSlotNum, so the two values can differ.
                return (getNowMateriaSlot());
            }
        }

        public bool IsJoin1 { get; set; }
        /// <summary>
        /// Constant false with no backing column. Only is_join_1 and is_join_3 are written and
        /// read.
        /// </summary>
        public bool IsJoin2
        {
            get { return (false); }
        }
        public bool IsJoin3 { get; set; }

        public List<AntiEnemy> AntiEnemies { get; set; }
        public string AntiEnemyDescription { get; set; }
        public string AntiEnemyTarget { get; set; }
        /// <summary>
        /// Both dates round-trip through DateTime.ToString and DateTime.Parse, which use the
        /// current culture. The stored text parses back only when the same culture is in effect at
        /// both ends.
        /// </summary>
        public DateTime AntiEnemyStartDate { get; set; }
        public DateTime AntiEnemyEndDate { get; set; }

        /// <summary>
        /// The window is inclusive at both ends. With a start of 10:00 and an end of 12:00, a
        /// nowTime of exactly 12:00 returns true and 12:00:01 returns false.
        /// </summary>
        public bool isAntiEnemyEnable(DateTime nowTime)
        {
            return (this.AntiEnemyStartDate <= nowTime && nowTime <= this.AntiEnemyEndDate);//有効時間を判定
        }

        /// <summary>
        /// This flag, Protected and EnableStrengthen are stored as INTEGER 1 or 0, and deserialize
        /// restores each one by comparing the int to 1.
        /// </summary>
        public bool IsNew { get; set; }

        public bool Protected { get; set; }
        /// <summary>
        /// 強化できるか
        /// 
        /// <para>true : できる</para>
        /// <para>false : できない</para>
        /// </summary>
        public bool EnableStrengthen { get; set; }

        /// <summary>
        /// serialize calls ToString on this value, so it must be non-null by then or a
        /// NullReferenceException is thrown. createWeapon fills it from unlockWeapon.AssetName.
        /// </summary>
        public string AssetBundleName { get; set; }

        public long OverLimitCost { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// createWeapon resets this to 0, while the limit is copied from the source.
        /// </summary>
        public long MakoCompositionCount { get; set; }
        public long MakoCompositionLimitCount { get; set; }

        /// <summary>
        /// createWeapon resets this to 0. The limit frame count also sets how many empty
        /// composition params are pre-added.
        /// </summary>
        public long MakoCompositionFrameCount { get; set; }
        public long MakoCompositionLimitFrameCount { get; set; }

        /// <summary>
        /// One value per element index, persisted as mako_element_compatibility_1 through
        /// mako_element_compatibility_10.
        /// </summary>
        public long[] MakoElementCompatibility { get; set; }

        /// <summary>
        /// Returns the stored flag for slot 1. createWeapon copies that flag from UnlockWeapon, and
        /// deserialize reads it from materia_release_1.
        /// </summary>
        public bool isReleaseMateria1()
        {
            return (this.MateriaRelease1);
        }
        /// <summary>
        /// Returns the stored slot 2 flag as is, whatever level is passed.
        /// </summary>
        public bool isReleaseMateria2(long? level = null)
        {
            return (this.MateriaRelease2);
        }

        /// <summary>
        /// Returns the stored slot 3 flag as is, whatever level is passed.
        /// </summary>
        public bool isReleaseMateria3(long? level = null)
        {
            return (this.MateriaRelease3);
        }

        /// <summary>
        /// Returns the stored slot 4 flag as is, whatever level is passed.
        /// </summary>
        public bool isReleaseMateria4(long? level = null)
        {
            return (this.MateriaRelease4);
        }


        /// <summary>
        /// A slot counts as closed when its number is greater than MaxMateriaSlotNum. With
        /// MaxMateriaSlotNum 0, slot 1 and all later slots are closed.
        /// </summary>
        public bool isClosedMateria1()
        {
            return (this.MaxMateriaSlotNum < 1);
        }

        /// <summary>
        /// For example, MaxMateriaSlotNum 2 leaves slots 1 and 2 open, and this returns false.
        /// </summary>
        public bool isClosedMateria2()
        {
            return (this.MaxMateriaSlotNum < 2);
        }

        public bool isClosedMateria3()
        {
            // With MaxMateriaSlotNum 2 this returns true, since 2 < 3.
            return (this.MaxMateriaSlotNum < 3);
        }

        public bool isClosedMateria4()
        {
            // Slot 4 is open only when MaxMateriaSlotNum is 4 or more.
            return (this.MaxMateriaSlotNum < 4);
        }

        /// <summary>
        /// Checks from slot 4 down and returns the first released slot, so the result is the
        /// highest released slot number, not a count. Flags for slots 1 and 3 set gives 3, and no
        /// flags set gives 0.
        /// </summary>
        public int getNowMateriaSlot()
        {
            if (isReleaseMateria4()) return (4);
            if (isReleaseMateria3()) return (3);
            if (isReleaseMateria2()) return (2);
            if (isReleaseMateria1()) return (1);
            return (0);
        }

        /// <summary>
        /// Sorts in place by element, lowest enum value first, with Element.None entries placed
        /// after every other element. Within one element, higher CompositionRank comes first, and
        /// equal ranks fall back to ascending Id. Default params from createWeapon have Element
        /// None, so they end up after the configured ones.
        /// </summary>
        public void sortMakoCompositionParams()
        {
            this.MakoCompositionParams.Sort((x, y) =>
            {
                if (x.Element == y.Element)
                {
                    if (x.CompositionRank == y.CompositionRank)
                    {
                        // The Id tiebreak applies only when element and rank both match. For
                        // example, Ids 7 and 3 give 1, so Id 3 comes first.
                        return (x.Id >= y.Id ? 1 : -1);
                    }
                    //else
                    {
                        // Reversed subtraction sorts rank in descending order. x rank 1 and y rank
                        // 3 give 3 - 1 = 2, so y comes before x.
                        return ((int)y.CompositionRank - (int)x.CompositionRank);
                    }
                }
                //else
                {
                    // Exactly one side is None here, because equal elements were handled above.
                    // The None side is always ordered after the other.
                    if (x.Element == GameEnum.Element.None || y.Element == GameEnum.Element.None)
                    {
                        if (x.Element == GameEnum.Element.None) return (1);
                        else return (-1);
                    }
                    else
                    {
                        // Neither side is None, so elements sort ascending by integer value.
                        // Elements 4 and 2 give 2, and 2 comes first.
                        return ((int)x.Element - (int)y.Element);
                    }
                }
            });
        }

        /// <summary>
        /// Filled only by deserialize from the decompose_material JSON column. createWeapon leaves
        /// it empty.
        /// </summary>
        public List<CompositionMaterial> DecomposeMaterials { get; set; }
        /// <summary>
        /// Stored as JSON in mako_composition_param. Its order follows the list and changes only
        /// when sortMakoCompositionParams is called.
        /// </summary>
        public List<WeaponMakoCompositionParam> MakoCompositionParams { get; set; }
        /// <summary>
        /// serialize reads indexes 0 to 2, so this needs at least three entries before the weapon
        /// is written.
        /// </summary>
        public List<WeaponSkill> WeaponSkills { get; set; }

        public int getMaxMateriaSlot()
        {
            // An int copy of MaxMateriaSlotNum. Unlike getNowMateriaSlot, it ignores the release
            // flags.
            return ((int)this.MaxMateriaSlotNum);
        }

        /// <summary>
        /// Persisted as text in limit_point. createWeapon does not set it, so it stays 0 there.
        /// </summary>
        public long LimitPoint { get; set; }


        /// <summary>
        /// Compares the id against all four slots by string equality. A weapon straight from
        /// createWeapon holds "0" in every slot, so isEquipMateria("0") returns true for it.
        /// </summary>
        public bool isEquipMateria(string materiaId)
        {
            return (
                this.EquippedMateriaId1 == materiaId ||
                this.EquippedMateriaId2 == materiaId ||
                this.EquippedMateriaId3 == materiaId ||
                this.EquippedMateriaId4 == materiaId
            );
        }

        //======================================================================
        // static
        //======================================================================
        public static Weapon createWeapon(UnlockWeapon unlockWeapon)
        {
            // Builds a weapon from an UnlockWeapon. Fields not assigned below keep their defaults,
            // such as Description, OverLimitLevel, StrengthenLimit, CompositionCount,
            // OverLimitCost and LimitPoint at 0, IsNew, Protected and EnableStrengthen false, and
            // DecomposeMaterials empty.
            Weapon weapon = new Weapon();
            weapon.Id = unlockWeapon.Id;
            weapon.WeaponId = unlockWeapon.WeaponId;
            weapon.Sort = unlockWeapon.Sort;
            weapon.Name = unlockWeapon.Name;
            weapon.Rarity = unlockWeapon.Rarity;
            weapon.Level = unlockWeapon.Level;
            weapon.LimitLevel = unlockWeapon.LimitLevel;
            weapon.AttackPower = unlockWeapon.AttackPower;
            weapon.AttackingCount = unlockWeapon.AttackingCount;
            weapon.AttackingSpeed = unlockWeapon.AttackingSpeed;
            // Copies value by value into the array the constructor allocated, so the weapon never
            // holds the source array. The source array must have at least ten entries.
            for (int i = 0, max = Element_Count; i < max; ++i) weapon.AttackElement[i] = unlockWeapon.AttackElement[i];
            weapon.LimitBreakName = unlockWeapon.LimitBreakName;
            weapon.LimitBreakLevel1 = unlockWeapon.LimitBreakLevel1;
            weapon.LimitBreakBossName = unlockWeapon.LimitBreakBossName;
            weapon.LimitBreakBossLevel1 = unlockWeapon.LimitBreakBossLevel1;

            // Every slot starts with equipped id "0" and an empty materia asset name, whatever the
            // source holds.
            weapon.EquippedMateriaId1 = "0";
            weapon.EquippedMateriaId2 = "0";
            weapon.EquippedMateriaId3 = "0";
            weapon.EquippedMateriaId4 = "0";
            // Performance values come from the source's MateriaStrengthenCorrect fields, slot for
            // slot.
            weapon.MateriaPerformance1 = unlockWeapon.MateriaStrengthenCorrect1;
            weapon.MateriaPerformance2 = unlockWeapon.MateriaStrengthenCorrect2;
            weapon.MateriaPerformance3 = unlockWeapon.MateriaStrengthenCorrect3;
            weapon.MateriaPerformance4 = unlockWeapon.MateriaStrengthenCorrect4;
            weapon.MateriaAssetBundleName1 = string.Empty;
            weapon.MateriaAssetBundleName2 = string.Empty;
            weapon.MateriaAssetBundleName3 = string.Empty;
            weapon.MateriaAssetBundleName4 = string.Empty;
            weapon.MateriaRelease1 = unlockWeapon.MateriaRelease1;
            weapon.MateriaRelease2 = unlockWeapon.MateriaRelease2;
            weapon.MateriaRelease3 = unlockWeapon.MateriaRelease3;
            weapon.MateriaRelease4 = unlockWeapon.MateriaRelease4;

            weapon.MaxMateriaSlotNum = unlockWeapon.MaxMateriaSlotNum;

            weapon.IsJoin1 = unlockWeapon.IsJoin1;
            weapon.IsJoin3 = unlockWeapon.IsJoin3;

            weapon.AntiEnemyDescription = unlockWeapon.AntiEnemyDescription;
            weapon.AntiEnemyTarget = unlockWeapon.AntiEnemyTarget;
            weapon.AntiEnemyStartDate = unlockWeapon.AntiEnemyStartDate;
            weapon.AntiEnemyEndDate = unlockWeapon.AntiEnemyEndDate;
            // The source's AssetName becomes AssetBundleName, which is also what this weapon's
            // AssetName returns.
            weapon.AssetBundleName = unlockWeapon.AssetName;

            // Current counts start at 0, and only the limits are taken from the source.
            weapon.MakoCompositionCount = 0;
            weapon.MakoCompositionLimitCount = unlockWeapon.MakoCompositionLimitCount;
            weapon.MakoCompositionFrameCount = 0;
            weapon.MakoCompositionLimitFrameCount = unlockWeapon.MakoCompositionLimitFrameCount;//コンポジションフレーム最大値を設定

            // Adds one default param per frame. A limit of 3 yields three entries with Id 0,
            // Element None and rank None, and a limit of 0 or less adds none.
            for (long i = 0; i < weapon.MakoCompositionLimitFrameCount; ++i) weapon.MakoCompositionParams.Add(new WeaponMakoCompositionParam());

            // Copied element by element, so unlockWeapon.MakoElementCompatibility needs at least
            // ten entries.
            for (int i = 0, max = Element_Count; i < max; ++i) weapon.MakoElementCompatibility[i] = unlockWeapon.MakoElementCompatibility[i];
            // Both per-slot arrays are copied in one pass. Each source array needs at least four
            // entries.
            for (int i = 0, max = Materia_Slot_Count; i < max; ++i) { weapon.MateriaReleaseLevel[i] = unlockWeapon.MateriaReleaseLevel[i]; weapon.MateriaReleaseOverLimit[i] = unlockWeapon.MateriaReleaseOverLimit[i]; }

            // There is no null check here, so unlockWeapon.Skills must be non-null. The skill
            // count matches the source's, and serialize later needs at least three.
            foreach (var skill in unlockWeapon.Skills)
            {
                // Only five values are copied. Id stays empty, Type stays 0 and IsRelease stays
                // false.
                var wSkill = new WeaponSkill();
                wSkill.Description = skill.Description;
                wSkill.BaseSkillValue = skill.BaseSkillValue;
                wSkill.AddSkillValue = skill.AddSkillValue;
                wSkill.SkillValue = skill.SkillValue;
                wSkill.ReleaseSkillLevel = skill.ReleaseSkillLevel;

                weapon.WeaponSkills.Add(wSkill);
            }

            // A null AntiEnemies list on the source is allowed and leaves the weapon's list empty.
            if (unlockWeapon.AntiEnemies != null)
            {
                foreach (var d in unlockWeapon.AntiEnemies)
                {
                    // Each entry is copied into a new AntiEnemy, so later changes to the source
                    // entries do not reach this weapon.
                    var ae = new AntiEnemy();
                    ae.AntiEnemyAssetName = d.AntiEnemyAssetName;
                    ae.AntiEnemyValue = d.AntiEnemyValue;
                    weapon.AntiEnemies.Add(ae);
                }
            }

            return (weapon);
        }

        public static Weapon createWeapon(Dictionary<string, object> param)
        {
            // The dictionary goes through toRecord first, and deserialize then reads every column
            // from the result. The record must contain every key deserialize reads, with the type
            // each cast expects.
            var weapon = new Weapon();
            weapon.deserialize(weapon.toRecord(param));
            return weapon;
        }

        //======================================================================
        // ModelBase
        //======================================================================
        protected override void setSchema(List<Schema> param)
        {
            // カラムを登録
            List<Schema> set = new List<Schema>() {
				new Schema ("TEXT",    "id",                    Schema.Attribute.Primary_Key),
                new Schema ("TEXT",    "weapon_id"),
                new Schema ("TEXT",    "sort"),
                new Schema ("TEXT",    "name"),
                new Schema ("TEXT",    "description"),
                new Schema ("TEXT",    "rarity"),
                new Schema ("TEXT",    "level"),
                new Schema ("TEXT",    "limit_level"),
                new Schema ("TEXT",    "over_limit_level"),
                new Schema ("TEXT",    "over_limit_cost"),
                new Schema ("TEXT",    "strengthen_limit"),
                new Schema ("TEXT",    "composition_count"),
                new Schema ("TEXT",    "attack_power"),
                new Schema ("TEXT",    "attacking_count"),
                new Schema ("TEXT",    "attacking_speed"),
            };

            // Columns after the initial block. Flags use INTEGER, and everything else, numbers
            // included, is TEXT, matching serialize, which writes numbers with ToString and flags
            // as the ints 1 or 0.
            set.Add(new Schema("TEXT", "limit_break_name"));
            set.Add(new Schema("TEXT", "limit_break_level_1"));
            set.Add(new Schema("TEXT", "limit_break_boss_name"));
            set.Add(new Schema("TEXT", "limit_break_boss_level_1"));

            set.Add(new Schema("TEXT", "equipped_materia_id_1"));
            set.Add(new Schema("TEXT", "equipped_materia_id_2"));
            set.Add(new Schema("TEXT", "equipped_materia_id_3"));
            set.Add(new Schema("TEXT", "equipped_materia_id_4"));

            set.Add(new Schema("TEXT", "materia_performance_1"));
            set.Add(new Schema("TEXT", "materia_performance_2"));
            set.Add(new Schema("TEXT", "materia_performance_3"));
            set.Add(new Schema("TEXT", "materia_performance_4"));

            set.Add(new Schema("TEXT", "materia_asset_bundle_name_1"));
            set.Add(new Schema("TEXT", "materia_asset_bundle_name_2"));
            set.Add(new Schema("TEXT", "materia_asset_bundle_name_3"));
            set.Add(new Schema("TEXT", "materia_asset_bundle_name_4"));

            // These four flags are written as 1 or 0 and read back with an int cast.
            set.Add(new Schema("INTEGER", "materia_release_1"));
            set.Add(new Schema("INTEGER", "materia_release_2"));
            set.Add(new Schema("INTEGER", "materia_release_3"));
            set.Add(new Schema("INTEGER", "materia_release_4"));

            // MaxMateriaSlotNum is stored under this name, and serialize and deserialize use the
            // same spelling.
            set.Add(new Schema("TEXT", "relesable_materia_num"));

            // Holds the JSON array built from AntiEnemies, each element being the dictionary from
            // AntiEnemy.createTable.
            set.Add(new Schema("TEXT", "anti_enemy_info"));
            set.Add(new Schema("TEXT", "anti_enemy_description"));
            set.Add(new Schema("TEXT", "anti_enemy_target"));
            set.Add(new Schema("TEXT", "anti_enemy_id_start_date"));
            set.Add(new Schema("TEXT", "anti_enemy_id_end_date"));

            set.Add(new Schema("INTEGER", "is_join_1"));
            set.Add(new Schema("INTEGER", "is_join_3"));
            set.Add(new Schema("INTEGER", "is_new"));
            set.Add(new Schema("INTEGER", "protected"));
            set.Add(new Schema("INTEGER", "enable_strengthen"));
            set.Add(new Schema("TEXT", "asset_bundle_name"));
            set.Add(new Schema("TEXT", "limit_point"));

            set.Add(new Schema("TEXT", "mako_composition_count"));
            set.Add(new Schema("TEXT", "mako_composition_limit_count"));
            set.Add(new Schema("TEXT", "mako_composition_frame_count"));
            set.Add(new Schema("TEXT", "mako_composition_limit_frame_count"));
            // Holds the JSON array of MakoCompositionParams entries produced by their createTable.
            set.Add(new Schema("TEXT", "mako_composition_param"));

            // Holds the JSON array of DecomposeMaterials entries.
            set.Add(new Schema("TEXT", "decompose_material"));

            long i = 0;
            // Column names are 1-based, so index 0 becomes attack_element_1 and index 9 becomes
            // attack_element_10.
            for (i = 0; i < Element_Count; ++i) set.Add(new Schema("TEXT", string.Concat("attack_element_", (i + 1))));

            // Adds eight columns per skill, 24 in all for the three skills.
            for (i = 0; i < Skill_Count; ++i)
            {
                set.Add(new Schema("TEXT", string.Concat("weapon_skill_id_", (i + 1))));
                set.Add(new Schema("TEXT", string.Concat("weapon_skill_name_", (i + 1))));
                set.Add(new Schema("TEXT", string.Concat("weapon_skill_description_", (i + 1))));
                set.Add(new Schema("TEXT", string.Concat("weapon_skill_type_", (i + 1))));
                set.Add(new Schema("TEXT", string.Concat("weapon_skill_base_skill_value_", (i + 1))));
                set.Add(new Schema("TEXT", string.Concat("weapon_skill_add_skill_value_", (i + 1))));
                set.Add(new Schema("TEXT", string.Concat("weapon_skill_value_", (i + 1))));
                set.Add(new Schema("TEXT", string.Concat("weapon_skill_release_level_", (i + 1))));
            }

            // Ten numbered columns, one per MakoElementCompatibility entry.
            for (i = 0; i < Element_Count; ++i) set.Add(new Schema("TEXT", string.Concat("mako_element_compatibility_", (i + 1))));

            // Each slot adds its release level column followed by its over-limit column, eight
            // columns in all.
            for (i = 0; i < Materia_Slot_Count; ++i)
            {
                set.Add(new Schema("TEXT", string.Concat("materia_release_level_", (i + 1))));
                set.Add(new Schema("TEXT", string.Concat("materia_release_over_limit_", (i + 1))));
            }

            // The finished list is passed to ModelBase to register the columns.
            base.setSchema(set);
        }


        /// <summary>
        /// Builds one Column per schema name from the current field values and hands them to the
        /// base serialize. Nested lists are first turned into dictionaries with createTable and
        /// then into JSON text.
        /// </summary>
        public override List<Column> serialize()
        {
            // Each list becomes a List of dictionaries for Json.Serialize. An empty list gives an
            // empty JSON array, which deserialize reads back as no entries.
            List<object> makoCompositionParamList = new List<object>();
            foreach (WeaponMakoCompositionParam param in this.MakoCompositionParams)
            {
                makoCompositionParamList.Add(param.createTable());
            }
            List<object> antiEnemyList = new List<object>();
            foreach (AntiEnemy param in this.AntiEnemies)
            {
                antiEnemyList.Add(param.createTable());
            }
            List<object> decomList = new List<object>();
            foreach (CompositionMaterial param in this.DecomposeMaterials)
            {
                decomList.Add(param.createTable());
            }

            // カラムを登録
            List<Column> set = new List<Column>() {
				new Column("id"                   , this.Id),
                new Column("weapon_id"            , this.WeaponId),
                new Column("sort"                 , this.Sort),
                new Column("name"                 , this.Name),
                new Column("description"          , this.Description.ToString()),
                new Column("rarity"               , ((int)this.Rarity).ToString()),
                new Column("level"                , this.Level.ToString()),
                new Column("limit_level"          , this.LimitLevel.ToString ()),
                new Column("over_limit_level"     , this.OverLimitLevel.ToString()),
                new Column("over_limit_cost"      , this.OverLimitCost.ToString()),
                new Column("strengthen_limit"     , this.StrengthenLimit.ToString()),
                new Column("composition_count"    , this.CompositionCount.ToString()),
                new Column("attack_power"         , this.AttackPower.ToString()),
                new Column("attacking_count"      , this.AttackingCount.ToString()),
                new Column("attacking_speed"      , this.AttackingSpeed.ToString()),
                new Column("limit_break_name"     , this.LimitBreakName),
                new Column("limit_break_level_1"  , this.LimitBreakLevel1.ToString()),
                new Column("limit_break_boss_name", this.LimitBreakBossName),
                new Column("limit_break_boss_level_1", this.LimitBreakBossLevel1.ToString()),
                new Column("equipped_materia_id_1", this.EquippedMateriaId1),
                new Column("equipped_materia_id_2", this.EquippedMateriaId2),
                new Column("equipped_materia_id_3", this.EquippedMateriaId3),
                new Column("equipped_materia_id_4", this.EquippedMateriaId4),
                new Column("materia_performance_1", this.MateriaPerformance1.ToString()),
                new Column("materia_performance_2", this.MateriaPerformance2.ToString()),
                new Column("materia_performance_3", this.MateriaPerformance3.ToString()),
                new Column("materia_performance_4", this.MateriaPerformance4.ToString()),
                new Column("materia_asset_bundle_name_1", this.MateriaAssetBundleName1),
                new Column("materia_asset_bundle_name_2", this.MateriaAssetBundleName2),
                new Column("materia_asset_bundle_name_3", this.MateriaAssetBundleName3),
                new Column("materia_asset_bundle_name_4", this.MateriaAssetBundleName4),
                new Column("materia_release_1", this.MateriaRelease1 ? 1 : 0),
                new Column("materia_release_2", this.MateriaRelease2 ? 1 : 0),
                new Column("materia_release_3", this.MateriaRelease3 ? 1 : 0),
                new Column("materia_release_4", this.MateriaRelease4 ? 1 : 0),
                new Column("relesable_materia_num", this.MaxMateriaSlotNum.ToString()),
                new Column("anti_enemy_info", Json.Serialize(antiEnemyList)),
                new Column("anti_enemy_description", this.AntiEnemyDescription),
                new Column("anti_enemy_target", this.AntiEnemyTarget),
                new Column("anti_enemy_id_start_date", this.AntiEnemyStartDate.ToString()),
                new Column("anti_enemy_id_end_date", this.AntiEnemyEndDate.ToString()),
                new Column("is_join_1"            , this.IsJoin1 ? 1 : 0),
                new Column("is_join_3"            , this.IsJoin3 ? 1 : 0),
                new Column("is_new"               , this.IsNew ? 1 : 0),
                new Column("protected"            , this.Protected ? 1: 0),
                new Column("enable_strengthen"    , this.EnableStrengthen ? 1 : 0),
                new Column("asset_bundle_name"    , this.AssetBundleName.ToString()),
                new Column("limit_point"          , this.LimitPoint.ToString()),
                new Column("mako_composition_count", this.MakoCompositionCount.ToString()),
                new Column("mako_composition_limit_count", this.MakoCompositionLimitCount.ToString()),
				new Column("mako_composition_frame_count", this.MakoCompositionFrameCount.ToString()),
				new Column("mako_composition_limit_frame_count", this.MakoCompositionLimitFrameCount.ToString()),
				new Column("mako_composition_param", Json.Serialize(makoCompositionParamList)),
                new Column("decompose_material", Json.Serialize(decomList)),
            };

            // Numbered columns are added after the fixed block, using the same 1-based names that
            // setSchema registers.
            long i = 0;
            for (i = 0; i < Element_Count; ++i) set.Add(new Column(string.Concat("attack_element_", (i + 1)), this.AttackElement[i].ToString()));
            // Reads WeaponSkills entries 0 to 2 directly, so fewer than three entries throws here.
            for (i = 0; i < Skill_Count; ++i)
            {
                set.Add(new Column(string.Concat("weapon_skill_id_", (i + 1)),               this.WeaponSkills[(int)i].Id));
                set.Add(new Column(string.Concat("weapon_skill_description_", (i + 1)),      this.WeaponSkills[(int)i].Description.ToString()));
                set.Add(new Column(string.Concat("weapon_skill_type_", (i + 1)),             this.WeaponSkills[(int)i].Type.ToString()));
                set.Add(new Column(string.Concat("weapon_skill_base_skill_value_", (i + 1)), this.WeaponSkills[(int)i].BaseSkillValue.ToString()));
                set.Add(new Column(string.Concat("weapon_skill_add_skill_value_", (i + 1)),  this.WeaponSkills[(int)i].AddSkillValue.ToString()));
                set.Add(new Column(string.Concat("weapon_skill_value_", (i + 1)),            this.WeaponSkills[(int)i].SkillValue.ToString()));
                set.Add(new Column(string.Concat("weapon_skill_release_level_", (i + 1)),    this.WeaponSkills[(int)i].ReleaseSkillLevel.ToString()));
            }
            // One column per element from MakoElementCompatibility.
            for (i = 0; i < Element_Count; ++i)
            {
                set.Add(new Column(string.Concat("mako_element_compatibility_", (i + 1)), this.MakoElementCompatibility[i].ToString()));
            }
            // Both per-slot arrays are written from the same index, so their columns pair up by
            // slot number.
            for (i = 0; i < Materia_Slot_Count; ++i)
            {
                set.Add(new Column(string.Concat("materia_release_level_", (i + 1)), this.MateriaReleaseLevel[i].ToString()));
                set.Add(new Column(string.Concat("materia_release_over_limit_", (i + 1)), this.MateriaReleaseOverLimit[i].ToString()));
            }

            // The assembled list is passed to the base serialize overload.
            return serialize(set);
        }

        /// <summary>
        /// ModelBase handles param first, and then each field is read from its column. Text columns
        /// are cast to string, and flag columns are unboxed as int. A flag stored as a boxed long
        /// or string throws InvalidCastException.
        /// </summary>
        public override void deserialize(Hashtable param)
        {
            base.deserialize(param);

            this.Id = (string)param["id"];

            this.WeaponId = (string)param["weapon_id"];
            this.Sort = (string)param["sort"];
            this.Name = (string)param["name"];
            // long.Parse throws FormatException on non-numeric text and ArgumentNullException on
            // null. Every numeric column therefore has to be present and numeric.
            this.Description = long.Parse((string)param["description"]);
            this.Rarity = (GameEnum.Rarity)(long.Parse((string)param["rarity"]));
            this.Level = long.Parse((string)param["level"]);
            this.LimitLevel = long.Parse((string)param["limit_level"]);
            this.OverLimitLevel = long.Parse((string)param["over_limit_level"]);
            this.OverLimitCost = long.Parse((string)param["over_limit_cost"]);
            this.StrengthenLimit = long.Parse((string)param["strengthen_limit"]);
            this.CompositionCount = long.Parse((string)param["composition_count"]);
            this.AttackPower = long.Parse((string)param["attack_power"]);
            this.AttackingCount = long.Parse((string)param["attacking_count"]);
            this.AttackingSpeed = long.Parse((string)param["attacking_speed"]);
            this.LimitBreakName = (string)param["limit_break_name"];
            this.LimitBreakLevel1 = long.Parse((string)param["limit_break_level_1"]);
            this.LimitBreakBossName = (string)param["limit_break_boss_name"];
            this.LimitBreakBossLevel1 = long.Parse((string)param["limit_break_boss_level_1"]);

            this.EquippedMateriaId1 = (string)param["equipped_materia_id_1"];
            this.EquippedMateriaId2 = (string)param["equipped_materia_id_2"];
            this.EquippedMateriaId3 = (string)param["equipped_materia_id_3"];
            this.EquippedMateriaId4 = (string)param["equipped_materia_id_4"];
            this.MateriaPerformance1 = long.Parse((string)param["materia_performance_1"]);
            this.MateriaPerformance2 = long.Parse((string)param["materia_performance_2"]);
            this.MateriaPerformance3 = long.Parse((string)param["materia_performance_3"]);
            this.MateriaPerformance4 = long.Parse((string)param["materia_performance_4"]);
            // Read with ToString instead of a cast, so any stored value type is accepted. A null
            // value throws NullReferenceException.
            this.MateriaAssetBundleName1 = param["materia_asset_bundle_name_1"].ToString();
            this.MateriaAssetBundleName2 = param["materia_asset_bundle_name_2"].ToString();
            this.MateriaAssetBundleName3 = param["materia_asset_bundle_name_3"].ToString();
            this.MateriaAssetBundleName4 = param["materia_asset_bundle_name_4"].ToString();
            // Only the int value 1 gives true. Zero or any other number gives false.
            this.MateriaRelease1 = ((int)param["materia_release_1"] == 1);
            this.MateriaRelease2 = ((int)param["materia_release_2"] == 1);
            this.MateriaRelease3 = ((int)param["materia_release_3"] == 1);
            this.MateriaRelease4 = ((int)param["materia_release_4"] == 1);
            this.MaxMateriaSlotNum = long.Parse((string)param["relesable_materia_num"]);

            this.IsJoin1 = ((int)param["is_join_1"] == 1);
            this.IsJoin3 = ((int)param["is_join_3"] == 1);

            this.AntiEnemyDescription = (string)param["anti_enemy_description"];
            this.AntiEnemyTarget = (string)param["anti_enemy_target"];
            // Parsed with the current culture, as serialize wrote it with DateTime.ToString.
            this.AntiEnemyStartDate = DateTime.Parse((string)param["anti_enemy_id_start_date"]);
            this.AntiEnemyEndDate = DateTime.Parse((string)param["anti_enemy_id_end_date"]);

            this.IsNew = ((int)param["is_new"] == 1);
            this.Protected = ((int)param["protected"] == 1);
            this.EnableStrengthen = ((int)param["enable_strengthen"] == 1);
            this.AssetBundleName = (string)param["asset_bundle_name"];
            this.LimitPoint = long.Parse((string)param["limit_point"]);

            this.MakoCompositionCount = long.Parse((string)param["mako_composition_count"]);
            this.MakoCompositionLimitCount = long.Parse((string)param["mako_composition_limit_count"]);
            this.MakoCompositionFrameCount = long.Parse((string)param["mako_composition_frame_count"]);
            this.MakoCompositionLimitFrameCount = long.Parse((string)param["mako_composition_limit_frame_count"]);

            // Parsed entries are appended to the existing list. createWeapon(Dictionary) calls
            // this on a new Weapon whose lists start empty, so the result matches what was stored.
            List<object> makoCompositionParamList = Json.Deserialize((string)param["mako_composition_param"]) as List<object>;
            foreach (object obj in makoCompositionParamList)
            {
                WeaponMakoCompositionParam tempParam = new WeaponMakoCompositionParam();
                // MiniJSON returns JSON objects as Dictionary<string, object>, which is the form
                // the nested deserialize expects.
                tempParam.deserialize(obj as Dictionary<string, object>);
                this.MakoCompositionParams.Add(tempParam);
            }

            // Rebuilds AntiEnemies from the JSON array written from AntiEnemy.createTable.
            List<object> antiEnemyList = Json.Deserialize((string)param["anti_enemy_info"]) as List<object>;
            foreach (object obj in antiEnemyList)
            {
                AntiEnemy tempParam = new AntiEnemy();
                tempParam.deserialize(obj as Dictionary<string, object>);
                this.AntiEnemies.Add(tempParam);
            }

            // Fills the ten constructor-allocated slots from attack_element_1 through
            // attack_element_10.
            for (int i = 0, max = Element_Count; i < max; ++i) this.AttackElement[i] = long.Parse((string)param["attack_element_" + (i + 1)]);

            // Rebuilds the decompose materials from their JSON column in stored order.
            List<object> decomMaterialList = Json.Deserialize((string)param["decompose_material"]) as List<object>;
            foreach (object obj in decomMaterialList)
            {
                CompositionMaterial tempParam = new CompositionMaterial();
                tempParam.deserialize(obj as Dictionary<string, object>);
                this.DecomposeMaterials.Add(tempParam);
            }

            // Always rebuilds exactly three skills from the numbered columns. IsRelease is not
            // stored, so it stays false.
            for (int i = 0, max = Skill_Count; i < max; ++i)
            {
                string index = (i + 1).ToString();
                this.WeaponSkills.Add(new WeaponSkill()
                {
                    Id = (string)param["weapon_skill_id_" + index],
                    Description = long.Parse((string)param["weapon_skill_description_" + index]),
                    Type = long.Parse((string)param["weapon_skill_type_" + index]),
                    BaseSkillValue = long.Parse((string)param["weapon_skill_base_skill_value_" + index]),
                    AddSkillValue = long.Parse((string)param["weapon_skill_add_skill_value_" + index]),
                    SkillValue = long.Parse((string)param["weapon_skill_value_" + index]),
                    ReleaseSkillLevel = long.Parse((string)param["weapon_skill_release_level_" + index])
                });
            }

            // Restores each element compatibility from its 1-based column.
            for (int i = 0, max = Element_Count; i < max; ++i)
            {
                string index = (i + 1).ToString();
                this.MakoElementCompatibility[i] = long.Parse((string)param["mako_element_compatibility_" + index]);
            }

            // Restores the per-slot release level and over-limit value in a single pass.
            for (int i = 0, max = Materia_Slot_Count; i < max; ++i)
            {
                string index = (i + 1).ToString();
                this.MateriaReleaseLevel[i] = long.Parse((string)param["materia_release_level_" + index]);
                this.MateriaReleaseOverLimit[i] = long.Parse((string)param["materia_release_over_limit_" + index]);
            }
        }

        //======================================================================
        // inner class
        //======================================================================
        public class CompositionMaterial : IAssetBundleIcon
        {
            /// <summary>
            /// Starts with an empty id and asset name, zero name and count, Rarity None and the
            /// GilAndGem background.
            /// </summary>
            public CompositionMaterial()
            {
                ItemId = string.Empty;
                Name = 0;
                Count = 0;
                Rarity = GameEnum.Rarity.None;
                IconBackground = GameEnum.IconBackground.GilAndGem;

                AssetName = string.Empty;
            }

            public string ItemId { get; set; }
            public long Name { get; set; }
            public long Count { get; set; }
            public GameEnum.Rarity Rarity { get; set; }
            public GameEnum.IconBackground IconBackground { get; set; }

            public string AssetName { get; set; }

            /// <summary>
            /// Values are read through ToString and then parsed. Numbers stored as strings, as
            /// createTable writes them, and plain JSON numbers both parse.
            /// </summary>
            public void deserialize(Dictionary<string, object> param)
            {
                this.ItemId = param["item_id"].ToString();
                this.Name = long.Parse(param["name"].ToString());
                this.Count = long.Parse(param["count"].ToString());
                this.Rarity = (GameEnum.Rarity)int.Parse(param["rarity"].ToString());
                this.IconBackground = (GameEnum.IconBackground)int.Parse(param["icon_background"].ToString());
                this.AssetName = param["asset_bundle_name"].ToString();
            }

            /// <summary>
            /// Numbers and enums are written as strings, so the JSON keeps them as text. Its keys
            /// match the ones deserialize reads.
            /// </summary>
            public Dictionary<string, object> createTable()
            {
                Dictionary<string, object> table = new Dictionary<string, object>();
                table.Add("item_id",this.ItemId);
                table.Add("name", this.Name.ToString());
                table.Add("count", this.Count.ToString());
                table.Add("rarity", ((int)this.Rarity).ToString());
                table.Add("icon_background", ((int)this.IconBackground).ToString());
                table.Add("asset_bundle_name", this.AssetName);
                return table;
            }
        }

        /// <summary>
        /// A skill entry copied from the source or restored from numbered columns.
        /// </summary>
        public class WeaponSkill : IWeaponSkill
        {
            /// <summary>
            /// All numeric values start at 0 and the id starts empty. createWeapon leaves Id and
            /// Type at these defaults.
            /// </summary>
            public WeaponSkill()
            {
                Id = string.Empty;
                Description = 0;
                Type = 0;
                BaseSkillValue = 0;
                AddSkillValue = 0;
                SkillValue = 0;
                ReleaseSkillLevel = 0;
            }

            public string Id { get; set; }

            public long Description { get; set; }

            public long Type { get; set; }

            //WS初期値
            public long BaseSkillValue { get; set; }

            //WS強化値
            public long AddSkillValue { get; set; }

            //スキルの値
            public long SkillValue { get; set; }

            //WS開放レベル
            public long ReleaseSkillLevel { get; set; }

            /// <summary>
            /// Not persisted and not set by createWeapon or deserialize, so it stays false until
            /// other code sets it.
            /// </summary>
            public bool IsRelease { get; set; }
        }

        /// <summary>
        /// One composition entry, stored as part of the mako_composition_param JSON and ordered by
        /// sortMakoCompositionParams.
        /// </summary>
        public class WeaponMakoCompositionParam
        {
            /// <summary>
            /// Element None and rank None are the defaults, so sortMakoCompositionParams places
            /// unfilled entries last.
            /// </summary>
            public WeaponMakoCompositionParam()
            {
                Id = 0;
                CompositionName = string.Empty;
                Element = GameEnum.Element.None;
                EffectValue = 0;
                CompositionRank = GameEnum.MakoCompositionRank.None;
            }

            public long Id { get; set; }

            public string CompositionName { get; set; }

            public GameEnum.Element Element { get; set; }

            public long EffectValue { get; set; }

            public GameEnum.MakoCompositionRank CompositionRank { get; set; }

            /// <summary>
            /// Keys match createTable. Values pass through ToString before parsing, so each key
            /// must be present and non-null.
            /// </summary>
            public void deserialize(Dictionary<string, object> param)
            {
                this.Id = long.Parse(param["id"].ToString());
                this.CompositionName = param["composition_name"].ToString();
                this.Element = (GameEnum.Element)int.Parse(param["element"].ToString());
                this.EffectValue = long.Parse(param["effect_value"].ToString());
                this.CompositionRank = (GameEnum.MakoCompositionRank)int.Parse(param["composition_rank"].ToString());
            }

            /// <summary>
            /// Every value is written as a string, with enums as their integer values.
            /// </summary>
            public Dictionary<string, object> createTable()
            {
                Dictionary<string, object> table = new Dictionary<string, object>();
                table.Add("id", this.Id.ToString());
                table.Add("composition_name", this.CompositionName);
                table.Add("element", ((int)this.Element).ToString());
                table.Add("effect_value", this.EffectValue.ToString());
                table.Add("composition_rank", ((int)this.CompositionRank).ToString());
                return table;
            }
        }

        /// <summary>
        /// One anti-enemy entry, stored inside the anti_enemy_info JSON.
        /// </summary>
        public class AntiEnemy
        {
            // アンチエネミーのアセットバンドル名
            public string AntiEnemyAssetName { get; set; }

            // アンチエネミーの倍率
            public long AntiEnemyValue { get; set; }

            /// <summary>
            /// The value defaults to 1, not 0.
            /// </summary>
            public AntiEnemy()
            {
                AntiEnemyAssetName = string.Empty;
                AntiEnemyValue = 1;
            }

            /// <summary>
            /// The value is read from the key anti_enemy_id_value, the same key createTable writes.
            /// </summary>
            public void deserialize(Dictionary<string, object> param)
            {
                AntiEnemyAssetName = param["anti_enemy_asset_bundle_name"].ToString();
                AntiEnemyValue = long.Parse(param["anti_enemy_id_value"].ToString());
            }

            /// <summary>
            /// Writes the value as a string so deserialize can parse it back with long.Parse.
            /// </summary>
            public Dictionary<string, object> createTable()
            {
                Dictionary<string, object> table = new Dictionary<string, object>();
                table.Add("anti_enemy_asset_bundle_name", AntiEnemyAssetName);
                table.Add("anti_enemy_id_value", AntiEnemyValue.ToString());
                return table;
            }
        }
    }
}
