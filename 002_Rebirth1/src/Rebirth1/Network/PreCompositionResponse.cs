using System;
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public partial class PreCompositionResponse : ResponseBase
	{
		/// <summary>
		/// Recomputed on each read from the Element enum, so the element arrays below always match
		/// its member count.
		/// </summary>
		public static int ElementCount { get { return Enum.GetNames(typeof(GameEnum.Element)).Length; } }


		public partial class PreWeaponValue
		{
			/// <summary>
			/// Arrays and lists start filled so the diff and sum loops never meet null.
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
			/// Base attack plus every element value, e.g. 100 with elements {10, 0, 5} gives 115.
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
			/// Each numeric field holds result minus base, e.g. level 5 to 8 stores 3; negative
			/// values mean a drop.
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
				// True only when the slot becomes released by this change, not when it was already
				// released.
				ret.IsMateriaRelease1 = resultData.MateriaRelease1 && !baseData.MateriaRelease1;
				ret.IsMateriaRelease2 = resultData.MateriaRelease2 && !baseData.MateriaRelease2;
				ret.IsMateriaRelease3 = resultData.MateriaRelease3 && !baseData.MateriaRelease3;
				ret.IsMateriaRelease4 = resultData.MateriaRelease4 && !baseData.MateriaRelease4;

				// Keeps only skills the base weapon lacks, matched by Id; skills removed from the
				// base are not reported.
				foreach (Model.Weapon.WeaponSkill skill in resultData.WeaponSkills) {
					Model.Weapon.WeaponSkill baseSkill = baseData.WeaponSkills.Find(x => x.Id == skill.Id);

					if (baseSkill == null) {
						ret.WeaponSkills.Add(skill);
					}
				}

				return ret;
			}
		}

		public partial class PreMateriaValue : Model.IMateriaSkill
		{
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
			/// The largest of attack power and each element value, not their sum, e.g. 50 with
			/// elements {70, 20} gives 70.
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
		}

		public partial class PreBikeValue : Model.IBikeSkill
		{
			/// <summary>
			/// DefenceElement is sized to the element count so create can index every slot.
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
			/// Stat fields are result minus base; the skill fields are set only when the bike gains
			/// a skill it had none of, otherwise they stay null.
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
		}

		public partial class MakoCompositionValue
		{
			public MakoCompositionValue()
			{
				this.Params = new List<MakoCompositionParam>();
			}

			public GameEnum.Element Element { get; set; }
			public List<MakoCompositionParam> Params { get; set; }
		}

		public class MakoCompositionParam
		{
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

		/// <summary>
		/// Defaults give an empty, zero-count material so unset fields are never null.
		/// </summary>
		public class CompositionMaterial : Model.IAssetBundleIcon
		{
			public CompositionMaterial()
			{
				this.ItemId = string.Empty;
				this.Name = 0;
				this.Count = 0;
				this.Rarity = GameEnum.Rarity.None;
				this.IconBackground = GameEnum.IconBackground.GilAndGem;
				this.AssetName = string.Empty;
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
		/// Every key is optional; absent parts leave their result property null.
		/// </summary>
		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			// This reply reads fever data from fever_info, unlike the fever_time key used for
			// over-limit weapons.
			if (response.ContainsKey("fever_info")) {
				createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("success")) {
				// Parsed from text so the value is accepted whatever numeric type the parser
				// produced.
				this.GreatSuccessProb = int.Parse(response["success"].ToString());
			}

			// Strengthen and over-limit share one property; if both keys are present, the
			// over-limit value wins because it is read second.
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

			// Likewise an evolve value overrides a strengthen value for materia.
			if (response.ContainsKey("materia_strengthen_value")) {
				this.PreMateriaResult = PreMateriaValue.create(response["materia_strengthen_value"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("materia_evolve_value")) {
				this.PreMateriaResult = PreMateriaValue.create(response["materia_evolve_value"] as Dictionary<string, object>);
			}

			if (response.ContainsKey("mako_composition_value")) {
				this.MakoCompositionResult = MakoCompositionValue.create(response["mako_composition_value"] as Dictionary<string, object>);
			}

			// Completes at once; this reply writes no tables.
			complete();
		}
	}
}
