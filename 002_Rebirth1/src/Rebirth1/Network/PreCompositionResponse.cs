/*
 * Turns a composition preview reply into typed results: weapon, bike and materia previews, a mako
 * composition table and a great-success probability. Each nested value type has a create factory
 * that reads the decoded dictionary through the shared toLong and toMaterials helpers.
 * PreWeaponValue and PreBikeValue also have factories that derive a preview as the difference
 * between a base model and a result model. success sets only the results whose keys are present,
 * updates fever info when sent, and calls complete without any table update. Element arrays and
 * element loops are all sized by ElementCount.
 */
using System;
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public partial class PreCompositionResponse : ResponseBase
	{
		/// <summary>
		/// Counted from the names of GameEnum.Element on every access; all element arrays here are
		/// sized by it and all element loops run up to it, so indexes 0 to ElementCount-1 stay in
		/// range.
		/// </summary>
		public static int ElementCount { get { return Enum.GetNames(typeof(GameEnum.Element)).Length; } }

		/// <summary>
		/// Reads a whole number sent as text or as a JSON number; an absent key reads as 0.
		/// </summary>
		private static long toLong(Dictionary<string, object> param, string key)
		{
			// A present key whose value is not numeric text makes long.Parse throw instead of
			// returning 0.
			return param.ContainsKey(key) ? long.Parse(param[key].ToString()) : 0;
		}

		/// <summary>
		/// Builds one CompositionMaterial per entry of strengthen_materials, casting each entry to
		/// a dictionary in the foreach; an absent key yields an empty list.
		/// </summary>
		private static List<CompositionMaterial> toMaterials(Dictionary<string, object> param)
		{
			var materials = new List<CompositionMaterial>();

			if (param.ContainsKey("strengthen_materials")) {
				foreach (Dictionary<string, object> d in (List<object>)param["strengthen_materials"]) {
					materials.Add(new CompositionMaterial(d));
				}
			}

			return materials;
		}


		public partial class PreWeaponValue
		{
			/// <summary>
			/// The element array is sized and the lists start empty, so create can index and Add
			/// without null checks, and a preview built from two weapons keeps an empty
			/// StrengthenMaterials.
			/// </summary>
			public PreWeaponValue()
			{
				this.AttackElement = new long[ElementCount];
				this.WeaponSkills = new List<Model.Weapon.WeaponSkill>();
				this.StrengthenMaterials = new List<CompositionMaterial>();
			}

			public long Level { get; set; }
			public long LimitLevel { get; set; }
			public long Rarity { get; set; }
			public long AttackPower { get; set; }
			public long[] AttackElement { get; set; }
			public long AttackingSpeed { get; set; }
			public long AttackingCount { get; set; }
			public long WeaponSkillValue1 { get; set; }
			public long WeaponSkillValue2 { get; set; }
			public long WeaponSkillValue3 { get; set; }
			public long MateriaPerformance1 { get; set; }
			public long MateriaPerformance2 { get; set; }
			public long MateriaPerformance3 { get; set; }
			public long MateriaPerformance4 { get; set; }
			public bool IsMateriaRelease1 { get; set; }
			public bool IsMateriaRelease2 { get; set; }
			public bool IsMateriaRelease3 { get; set; }
			public bool IsMateriaRelease4 { get; set; }
			public List<Model.Weapon.WeaponSkill> WeaponSkills { get; set; }
			public List<CompositionMaterial> StrengthenMaterials { get; set; }
			public long StrengthenCost { get; set; }

			/// <summary>
			/// Sums the base attack and every element attack: AttackPower 100 with element values
			/// 10 and 5 (others 0) returns 115. On a preview the fields are gains, so this is the
			/// total gain.
			/// </summary>
			public long getTotalAttackPower()
			{
				long total = this.AttackPower;

				for (int i = 0; i < PreCompositionResponse.ElementCount; i++) {
					total += this.AttackElement[i];
				}

				return total;
			}

			/// <summary>
			/// Derives a preview as result minus base for each numeric stat, so Level 10 to 15
			/// gives 5 and a drop gives a negative value. WeaponSkillValue1-3, StrengthenMaterials
			/// and StrengthenCost are not set and keep 0 or the empty list.
			/// </summary>
			public static PreWeaponValue create(Model.Weapon baseData, Model.Weapon resultData)
			{
				PreWeaponValue ret = new PreWeaponValue();
				ret.Level = resultData.Level - baseData.Level;
				ret.LimitLevel = resultData.LimitLevel - baseData.LimitLevel;
				ret.Rarity = (long)resultData.Rarity - (long)baseData.Rarity;
				ret.AttackPower = resultData.AttackPower - baseData.AttackPower;

				for (int i = 0; i < PreCompositionResponse.ElementCount; i++) {
					ret.AttackElement[i] = resultData.AttackElement[i] - baseData.AttackElement[i];
				}

				ret.AttackingSpeed = resultData.AttackingSpeed - baseData.AttackingSpeed;
				ret.AttackingCount = resultData.AttackingCount - baseData.AttackingCount;
				ret.MateriaPerformance1 = resultData.MateriaPerformance1 - baseData.MateriaPerformance1;
				ret.MateriaPerformance2 = resultData.MateriaPerformance2 - baseData.MateriaPerformance2;
				ret.MateriaPerformance3 = resultData.MateriaPerformance3 - baseData.MateriaPerformance3;
				ret.MateriaPerformance4 = resultData.MateriaPerformance4 - baseData.MateriaPerformance4;
				// True only for a newly released slot: base false and result true gives true,
				// while true in both gives false.
				ret.IsMateriaRelease1 = resultData.MateriaRelease1 && !baseData.MateriaRelease1;
				ret.IsMateriaRelease2 = resultData.MateriaRelease2 && !baseData.MateriaRelease2;
				ret.IsMateriaRelease3 = resultData.MateriaRelease3 && !baseData.MateriaRelease3;
				ret.IsMateriaRelease4 = resultData.MateriaRelease4 && !baseData.MateriaRelease4;

				foreach (Model.Weapon.WeaponSkill skill in resultData.WeaponSkills) {
					// A result skill is kept only when no base skill has the same Id, so existing
					// skills whose values changed are not listed.
					Model.Weapon.WeaponSkill baseSkill = baseData.WeaponSkills.Find(x => x.Id == skill.Id);

					if (baseSkill == null) {
						ret.WeaponSkills.Add(skill);
					}
				}

				return ret;
			}

			/// <summary>
			/// The server's pre-computed values; weapon_skills holds the skills to gain.
			/// </summary>
			public static PreWeaponValue create(Dictionary<string, object> param)
			{
				PreWeaponValue ret = new PreWeaponValue();
				// Every numeric key goes through toLong, so any stat the server omits reads as 0
				// rather than throwing.
				ret.Level = toLong(param, "level");
				ret.LimitLevel = toLong(param, "limit_level");
				ret.Rarity = toLong(param, "rarity");
				ret.AttackPower = toLong(param, "attack_power");

				for (int i = 0; i < PreCompositionResponse.ElementCount; i++) {
					// Keys are numbered from 1: index 0 reads attack_element_1 and the last index
					// reads attack_element_ followed by ElementCount.
					ret.AttackElement[i] = toLong(param, "attack_element_" + (i + 1));
				}

				ret.AttackingSpeed = toLong(param, "attacking_speed");
				ret.AttackingCount = toLong(param, "attacking_count");
				ret.WeaponSkillValue1 = toLong(param, "weapon_skill_value_1");
				ret.WeaponSkillValue2 = toLong(param, "weapon_skill_value_2");
				ret.WeaponSkillValue3 = toLong(param, "weapon_skill_value_3");
				ret.MateriaPerformance1 = toLong(param, "materia_performance_1");
				ret.MateriaPerformance2 = toLong(param, "materia_performance_2");
				ret.MateriaPerformance3 = toLong(param, "materia_performance_3");
				ret.MateriaPerformance4 = toLong(param, "materia_performance_4");
				// Only the value 1 counts as released; 0, an absent key or any other number gives
				// false.
				ret.IsMateriaRelease1 = toLong(param, "materia_release_1") == 1;
				ret.IsMateriaRelease2 = toLong(param, "materia_release_2") == 1;
				ret.IsMateriaRelease3 = toLong(param, "materia_release_3") == 1;
				ret.IsMateriaRelease4 = toLong(param, "materia_release_4") == 1;

				if (param.ContainsKey("weapon_skills")) {
					foreach (Dictionary<string, object> d in (List<object>)param["weapon_skills"]) {
						Model.Weapon.WeaponSkill skill = new Model.Weapon.WeaponSkill();
						// id is read directly and must be present; the other skill fields fall
						// back to 0 through toLong.
						skill.Id = d["id"].ToString();
						skill.Description = toLong(d, "description");
						skill.Type = toLong(d, "type");
						skill.BaseSkillValue = toLong(d, "base_skill_value");
						skill.AddSkillValue = toLong(d, "add_skill_value");
						skill.SkillValue = toLong(d, "skill_value");
						skill.ReleaseSkillLevel = toLong(d, "release_level");
						ret.WeaponSkills.Add(skill);
					}
				}

				// Replaces the constructor's list with the one toMaterials builds, which is empty
				// when the key is absent.
				ret.StrengthenMaterials = toMaterials(param);
				ret.StrengthenCost = toLong(param, "strengthen_cost");
				return ret;
			}
		}

		public partial class PreMateriaValue : Model.IMateriaSkill
		{
			/// <summary>
			/// Both element arrays are allocated even for a strengthen preview, so the effect-value
			/// loops never meet a null array.
			/// </summary>
			public PreMateriaValue()
			{
				this.AttackElement = new long[ElementCount];
				this.EvolveAttackElement = new long[ElementCount];
			}

			public long Name { get; set; }
			public long Level { get; set; }
			public long LimitLevel { get; set; }
			public long Experience { get; set; }
			public long NextExperience { get; set; }
			public GameEnum.MateriaType MateriaType { get; set; }
			public GameEnum.MateriaEffectType EffectType { get; set; }
			public long EffectDescription { get; set; }
			public long AttackPower { get; set; }
			public long[] AttackElement { get; set; }
			public long RecoveryTime { get; set; }

			/// <summary>
			/// Takes the largest of AttackPower and all element values: AttackPower 30 with
			/// elements 0, 45 and 10 gives 45. Elements can only raise the result, never lower it
			/// below AttackPower.
			/// </summary>
			public long EffectValue {
				get {
					long effectValue = this.AttackPower;

					for (int i = 0; i < PreCompositionResponse.ElementCount; i++) {
						if (this.AttackElement[i] > effectValue) {
							effectValue = this.AttackElement[i];
						}
					}

					return effectValue;
				}
			}

			public long EvolveName { get; set; }
			public long EvolveLevel { get; set; }
			public long EvolveLimitLevel { get; set; }
			public long EvolveExperience { get; set; }
			public long EvolveNextExperience { get; set; }
			public long EvolveRarity { get; set; }
			public GameEnum.MateriaEffectType EvolveEffectType { get; set; }
			public long EvolveAttackPower { get; set; }
			public long[] EvolveAttackElement { get; set; }
			public long EvolveRecoveryTime { get; set; }
			public string EvolveEffectDescription { get; set; }

			/// <summary>
			/// Same maximum rule over the evolve fields; when no evolve keys are sent every input
			/// is 0, so it returns 0.
			/// </summary>
			public long EvolveEffectValue {
				get {
					long effectValue = this.EvolveAttackPower;

					for (int i = 0; i < ElementCount; i++) {
						if (this.EvolveAttackElement[i] > effectValue) {
							effectValue = this.EvolveAttackElement[i];
						}
					}

					return effectValue;
				}
			}

			public string EvolveAssetBundleName { get; set; }

			/// <summary>
			/// The evolve_ keys are sent only for an evolution; for a strengthen they stay 0 and
			/// null.
			/// </summary>
			public static PreMateriaValue create(Dictionary<string, object> param)
			{
				PreMateriaValue ret = new PreMateriaValue();
				ret.Name = toLong(param, "name");
				ret.Level = toLong(param, "level");
				ret.LimitLevel = toLong(param, "limit_level");
				ret.Experience = toLong(param, "experience");
				ret.NextExperience = toLong(param, "next_experience");
				// An absent materia_type or effect_type reads as 0 through toLong and becomes enum
				// value 0.
				ret.MateriaType = (GameEnum.MateriaType)toLong(param, "materia_type");
				ret.EffectType = (GameEnum.MateriaEffectType)toLong(param, "effect_type");
				ret.EffectDescription = toLong(param, "effect_description");
				ret.AttackPower = toLong(param, "attack_power");
				ret.RecoveryTime = toLong(param, "recovery_time");
				ret.EvolveName = toLong(param, "evolve_name");
				ret.EvolveLevel = toLong(param, "evolve_level");
				ret.EvolveLimitLevel = toLong(param, "evolve_limit_level");
				ret.EvolveExperience = toLong(param, "evolve_experience");
				ret.EvolveNextExperience = toLong(param, "evolve_next_experience");
				ret.EvolveRarity = toLong(param, "evolve_rarity");
				ret.EvolveEffectType = (GameEnum.MateriaEffectType)toLong(param, "evolve_effect_type");
				ret.EvolveAttackPower = toLong(param, "evolve_attack_power");
				ret.EvolveRecoveryTime = toLong(param, "evolve_recovery_time");

				// One loop fills both arrays using the same 1-based key suffix.
				for (int i = 0; i < ElementCount; i++) {
					ret.AttackElement[i] = toLong(param, "attack_element_" + (i + 1));
					ret.EvolveAttackElement[i] = toLong(param, "evolve_attack_element_" + (i + 1));
				}

				// The two evolve strings are read only when present and otherwise stay null.
				if (param.ContainsKey("evolve_effect_description")) {
					ret.EvolveEffectDescription = param["evolve_effect_description"].ToString();
				}

				if (param.ContainsKey("evolve_asset_bundle_name")) {
					ret.EvolveAssetBundleName = param["evolve_asset_bundle_name"].ToString();
				}

				return ret;
			}
		}

		public partial class PreBikeValue : Model.IBikeSkill
		{
			/// <summary>
			/// DefenceElement is sized by ElementCount and the material list starts empty; the
			/// skill strings start null.
			/// </summary>
			public PreBikeValue()
			{
				this.DefenceElement = new long[ElementCount];
				this.StrengthenMaterials = new List<CompositionMaterial>();
			}

			public long Level { get; set; }
			public long LimitLevel { get; set; }
			public long Rarity { get; set; }
			public long HitPoint { get; set; }
			public long Handling { get; set; }
			public long Acceleration { get; set; }
			public long Defence { get; set; }
			public long[] DefenceElement { get; set; }
			public string SkillName { get; set; }
			public string SkillDescription { get; set; }
			public string SkillType { get; set; }
			public List<CompositionMaterial> StrengthenMaterials { get; set; }
			public long StrengthenCost { get; set; }

			/// <summary>
			/// Derives a bike preview as result minus base per stat, e.g. HitPoint 500 to 650 gives
			/// 150, with each DefenceElement index subtracted the same way. The skill fields are
			/// copied only when the base had no skill name and the result has one; otherwise they
			/// stay null. StrengthenMaterials stays empty and StrengthenCost stays 0.
			/// </summary>
			public static PreBikeValue create(Model.Bike baseData, Model.Bike resultData)
			{
				PreBikeValue ret = new PreBikeValue();
				ret.Level = resultData.Level - baseData.Level;
				ret.LimitLevel = resultData.LimitLevel - baseData.LimitLevel;
				ret.Rarity = (long)resultData.Rarity - (long)baseData.Rarity;
				ret.HitPoint = resultData.HitPoint - baseData.HitPoint;
				ret.Handling = resultData.Handling - baseData.Handling;
				ret.Acceleration = resultData.Acceleration - baseData.Acceleration;
				ret.Defence = resultData.Defence - baseData.Defence;

				for (int i = 0; i < PreCompositionResponse.ElementCount; i++) {
					ret.DefenceElement[i] = resultData.DefenceElement[i] - baseData.DefenceElement[i];
				}

				if (!string.IsNullOrEmpty(resultData.SkillName) && string.IsNullOrEmpty(baseData.SkillName)) {
					ret.SkillName = resultData.SkillName;
					ret.SkillDescription = resultData.SkillDescription;
					ret.SkillType = resultData.SkillType;
				}

				return ret;
			}

			/// <summary>
			/// The server's pre-computed values; the skill keys are sent only for a new skill.
			/// </summary>
			public static PreBikeValue create(Dictionary<string, object> param)
			{
				PreBikeValue ret = new PreBikeValue();
				ret.Level = toLong(param, "level");
				ret.LimitLevel = toLong(param, "limit_level");
				ret.Rarity = toLong(param, "rarity");
				ret.HitPoint = toLong(param, "hit_point");
				ret.Handling = toLong(param, "handling");
				ret.Acceleration = toLong(param, "acceleration");
				ret.Defence = toLong(param, "defence");

				for (int i = 0; i < PreCompositionResponse.ElementCount; i++) {
					// Index i reads defence_element_(i+1); missing keys give 0.
					ret.DefenceElement[i] = toLong(param, "defence_element_" + (i + 1));
				}

				// skill_name gates all three skill keys: once it is present, skill_description and
				// skill_type must also be present or the indexer throws.
				if (param.ContainsKey("skill_name")) {
					ret.SkillName = param["skill_name"].ToString();
					ret.SkillDescription = param["skill_description"].ToString();
					ret.SkillType = param["skill_type"].ToString();
				}

				ret.StrengthenMaterials = toMaterials(param);
				ret.StrengthenCost = toLong(param, "strengthen_cost");
				return ret;
			}
		}

		public partial class MakoCompositionValue
		{
			public MakoCompositionValue()
			{
				this.Params = new List<MakoCompositionParam>();
			}

			public GameEnum.Element Element { get; set; }
			public List<MakoCompositionParam> Params { get; set; }

			/// <summary>
			/// params lists one entry per support item, each with its effects by rank.
			/// </summary>
			public static MakoCompositionValue create(Dictionary<string, object> param)
			{
				MakoCompositionValue ret = new MakoCompositionValue();
				// An absent element reads as 0 and is cast to that enum value.
				ret.Element = (GameEnum.Element)toLong(param, "element");

				// params and each entry's effects are indexed directly, so both must be present;
				// Params and Effects keep the order of the server lists.
				foreach (Dictionary<string, object> p in (List<object>)param["params"]) {
					MakoCompositionParam compositionParam = new MakoCompositionParam();
					compositionParam.SupportItemId = p["support_item_id"].ToString();
					compositionParam.Cost = toLong(p, "cost");

					foreach (Dictionary<string, object> e in (List<object>)p["effects"]) {
						MakoCompositionEffect effect = new MakoCompositionEffect();
						effect.Rank = (GameEnum.MakoCompositionRank)toLong(e, "rank");
						effect.Rate = toLong(e, "rate");
						effect.AddValue = toLong(e, "add_value");
						compositionParam.Effects.Add(effect);
					}

					ret.Params.Add(compositionParam);
				}

				return ret;
			}
		}

		public class MakoCompositionParam
		{
			/// <summary>
			/// Effects starts empty so MakoCompositionValue.create can add to it directly.
			/// </summary>
			public MakoCompositionParam()
			{
				this.Effects = new List<MakoCompositionEffect>();
			}

			public string SupportItemId { get; set; }
			public long Cost { get; set; }
			public List<MakoCompositionEffect> Effects { get; set; }
		}

		public class MakoCompositionEffect
		{
			public MakoCompositionEffect()
			{
			}

			public GameEnum.MakoCompositionRank Rank { get; set; }
			public long Rate { get; set; }
			public long AddValue { get; set; }
		}

		public class CompositionMaterial : Model.IAssetBundleIcon
		{
			/// <summary>
			/// Placeholder with empty strings, zero name and count, Rarity.None and the GilAndGem
			/// background.
			/// </summary>
			public CompositionMaterial()
			{
				this.ItemId = string.Empty;
				this.Name = 0;
				this.Count = 0;
				this.Rarity = GameEnum.Rarity.None;
				this.IconBackground = GameEnum.IconBackground.GilAndGem;
				this.AssetName = string.Empty;
			}

			/// <summary>
			/// item_id and asset_bundle_name are required and read as text; name, count, rarity and
			/// icon_background fall back to 0 through toLong.
			/// </summary>
			public CompositionMaterial(Dictionary<string, object> param)
			{
				this.ItemId = param["item_id"].ToString();
				this.Name = toLong(param, "name");
				this.Count = toLong(param, "count");
				this.Rarity = (GameEnum.Rarity)toLong(param, "rarity");
				this.IconBackground = (GameEnum.IconBackground)toLong(param, "icon_background");
				this.AssetName = param["asset_bundle_name"].ToString();
			}

			public string ItemId { get; set; }
			public long Name { get; set; }
			public long Count { get; set; }
			public GameEnum.Rarity Rarity { get; set; }
			public GameEnum.IconBackground IconBackground { get; set; }
			public string AssetName { get; set; }
		}

		public PreCompositionResponse()
		{
		}

		/// <summary>
		/// The result properties stay null, and GreatSuccessProb stays 0, unless success finds the
		/// matching key.
		/// </summary>
		public PreWeaponValue PreWeaponResult { get; set; }
		public PreMateriaValue PreMateriaResult { get; set; }
		public PreBikeValue PreBikeResult { get; set; }
		public MakoCompositionValue MakoCompositionResult { get; set; }
		public int GreatSuccessProb { get; set; }


		private void createFeverInfoData(Dictionary<string, object> feverInfo)
		{
			UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
		}

		/// <summary>
		/// Keys are checked in a fixed order. When a reply carries both a strengthen value and an
		/// over-limit or evolve value for the same kind, the later check overwrites the earlier
		/// result. complete is called directly, with no table update, after all present keys are
		/// parsed.
		/// </summary>
		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			if (response.ContainsKey("fever_info")) {
				createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("success")) {
				// success is parsed from its text form with int.Parse, so a numeric string and a
				// boxed number both work.
				this.GreatSuccessProb = int.Parse(response["success"].ToString());
			}

			if (response.ContainsKey("weapon_strengthen_value")) {
				this.PreWeaponResult = PreWeaponValue.create(response["weapon_strengthen_value"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("weapon_over_limit_value")) {
				this.PreWeaponResult = PreWeaponValue.create(response["weapon_over_limit_value"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("bike_strengthen_value")) {
				this.PreBikeResult = PreBikeValue.create(response["bike_strengthen_value"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("bike_over_limit_value")) {
				this.PreBikeResult = PreBikeValue.create(response["bike_over_limit_value"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("materia_strengthen_value")) {
				this.PreMateriaResult = PreMateriaValue.create(response["materia_strengthen_value"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("materia_evolve_value")) {
				this.PreMateriaResult = PreMateriaValue.create(response["materia_evolve_value"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("mako_composition_value")) {
				this.MakoCompositionResult = MakoCompositionValue.create(response["mako_composition_value"] as Dictionary<string, object>);
			}

			complete();
		}
	}
}
