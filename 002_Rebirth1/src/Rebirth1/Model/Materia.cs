/*
 * Maps one materia record to and from a row of the "materia" table through ModelBase. setSchema
 * declares the columns, serialize turns the properties into named Column values, and deserialize
 * reads a Hashtable row back into the properties, so the column names in all three must stay in
 * step. Numbers and enums are kept as text, flags as 0/1 integers, and the same-kind id list as a
 * JSON array. Per-element attack values are spread over one column per GameEnum.Element name.
 * createMateria builds an instance from a plain dictionary by passing it through toRecord and the
 * same deserialize path a stored row takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Model{
	public class Materia : ModelBase, IAssetBundleIcon, IMateriaSkill {
		public const string EmptyMateriaId = "0";

		/// <summary>
		/// Counts the names in GameEnum.Element by reflection on every read. It sizes AttackElement
		/// and sets how many attack_element_N columns the schema, serialize and deserialize use,
		/// numbered from 1. With five names, for example, the columns run from attack_element_1 to
		/// attack_element_5.
		/// </summary>
		public static int ElementCount {
			get {
				return System.Enum.GetNames(typeof(GameEnum.Element)).Length;
			}
		}

		public override string TableName {
			get {
				return "materia";
			}
		}

		public string Id { get; set; }
		public string UserId { get; set; }
		public string MateriaId { get; set; }
		public string Sort { get; set; }
		public string Name { get; set; }
		public long Exp { get; set; }
		public long NextExp { get; set; }
		public long Level { get; set; }
		public long MaxLevel { get; set; }
		/// <summary>
		/// Not among the columns that serialize writes, so this value is not kept in the table.
		/// </summary>
		public long Rank { get; set; }
		public GameEnum.Rarity Rarity { get; set; }
		public GameEnum.Element Element { get; set; }
		public long AttackPower { get; set; }
		/// <summary>
		/// Holds one value per element, indexed by the integer value of a GameEnum.Element; the
		/// constructor allocates it with ElementCount entries.
		/// </summary>
		public long[] AttackElement { get; set; }
		public GameEnum.MateriaEffectType EffectType { get; set; }
		public long EffectDescription { get; set; }
		public long RecoveryTime { get; set; }
		public string AssetBundleName { get; set; }
		public bool Protected { get; set; }
		/// <summary>装備しているのか</summary>
		public bool IsEquipped { get; set; }
		/// <summary>新規か</summary>
		public bool IsNew { get; set; }
		/// <summary>売却フラグ</summary>
		public bool IsSell { get; set; }
		public long SellPrice { get; set; }
		public long StrengthenAddExp { get; set; }
		public long StrengthenAddExpSameElement { get; set; }
		public long StrengthenCost { get; set; }
		public bool IsEvolve { get; set; }
		public long EvolveCost { get; set; }
		public string MakoComposeEffect { get; set; }
		public GameEnum.MakoCatalystType MakoCatalystType { get; set; }
		public long MakoCatalystRank { get; set; }
		public long Probability { get; set; }
		public long Duration { get; set; }
		public long Value2 { get; set; }
		public long Value3 { get; set; }

		/// <value>The name of the asset.</value>
		public string AssetName
		{
			// Alias for AssetBundleName, so setting either one changes the other.
			get { return AssetBundleName; }
			set { AssetBundleName = value; }
		}
		/// <summary>
		/// Raw text behind CreationDate; null stands for a date that has not been set.
		/// </summary>
		public string creationDate { get; set; }
        
		public long EffectValue
		{
            // Returns the larger of AttackPower and this materia's own element entry in
            // AttackElement. For example, AttackPower 120 with an element entry of 150 gives 150,
            // and AttackPower 200 with 150 gives 200.
            get { return AttackPower <= AttackElement[(int)Element] ? AttackElement[(int)Element] : AttackPower; }
        }

		public DateTime CreationDate {
			get {
				// A null creationDate yields the current time on each read without storing it.
				// Otherwise the text is parsed back, and both Parse here and ToString in the
				// setter follow the current culture.
				return creationDate == null ? DateTime.Now : DateTime.Parse(creationDate);
			}
			set {
				creationDate = value.ToString ();
			}
		}

		public long LimitPoint { get; set; }

		public bool IsImpossiblePluralEquip { get; set; }

		/// <summary>
		/// Other MateriaId values that isSameKindMateria treats as the same kind as this one;
		/// stored as a JSON array.
		/// </summary>
		public List<string> SameKindMateriaIdList { get; set; }

		public Materia ()
		{
			// Both members must be allocated here, because deserialize writes into AttackElement
			// by index and appends to SameKindMateriaIdList.
			AttackElement = new long [ElementCount];
			SameKindMateriaIdList = new List<string> ();
		}

		public static Materia createMateria(Dictionary<string, object> param)
		{
			var materia = new Materia();
			// toRecord turns the dictionary into the Hashtable that deserialize reads, so the
			// dictionary must supply the keys deserialize casts and parses.
			materia.deserialize(materia.toRecord(param));
			return materia;
		}

		protected override void setSchema (List<Schema> param)
		{
			List<Schema> paramList = new List<Schema> ();

			paramList.Add (new Schema ("TEXT", "id", Schema.Attribute.Primary_Key));
			paramList.Add (new Schema ("TEXT", "user_id"));
			paramList.Add (new Schema ("TEXT", "materia_id"));
			paramList.Add (new Schema ("TEXT", "sort"));
			paramList.Add (new Schema ("TEXT", "name"));
			paramList.Add (new Schema ("TEXT", "experience"));
			paramList.Add (new Schema ("TEXT", "next_experience"));
			paramList.Add (new Schema ("TEXT", "level"));
			paramList.Add (new Schema ("TEXT", "max_level"));
			paramList.Add (new Schema ("TEXT", "rarity"));
			paramList.Add (new Schema ("TEXT", "element"));
			paramList.Add (new Schema ("TEXT", "attack_power"));
			paramList.Add (new Schema ("TEXT", "effect_type"));
			paramList.Add (new Schema ("TEXT", "effect_description"));
			paramList.Add (new Schema ("TEXT", "recovery_time"));
			paramList.Add (new Schema ("TEXT", "asset_bundle_name"));
			paramList.Add (new Schema ("INTEGER", "protected"));
			paramList.Add (new Schema ("INTEGER", "is_equipped"));
			paramList.Add (new Schema ("INTEGER", "is_new"));
			paramList.Add (new Schema ("INTEGER", "is_sell"));
			paramList.Add (new Schema ("TEXT", "sell_price"));
			paramList.Add (new Schema ("TEXT", "strengthen_add_exp"));
			paramList.Add (new Schema ("TEXT", "strengthen_add_exp_same_element"));
			paramList.Add (new Schema ("TEXT", "strengthen_cost"));
			paramList.Add (new Schema ("INTEGER", "is_evolve"));
			paramList.Add (new Schema ("TEXT", "evolve_cost"));
			paramList.Add (new Schema ("TEXT", "creation_date"));
			paramList.Add (new Schema ("TEXT", "limit_point"));
			paramList.Add (new Schema ("TEXT", "mako_compose_effect"));
			paramList.Add (new Schema ("TEXT", "catalyst_id"));
			paramList.Add (new Schema ("TEXT", "catalyst_rank"));
			paramList.Add (new Schema ("TEXT", "probability"));
			paramList.Add (new Schema ("TEXT", "duration"));
			paramList.Add (new Schema ("TEXT", "value2"));
			paramList.Add (new Schema ("TEXT", "value3"));
			paramList.Add (new Schema ("INTEGER", "is_impossible_plural_equip"));
			paramList.Add (new Schema ("TEXT", "same_kind_materia_id_list"));
			// These per-element columns must use the same 1-based naming as the loops in serialize
			// and deserialize.
			for (int i = 0; i < ElementCount; i++) {
				paramList.Add (new Schema ("TEXT", "attack_element_" + (i + 1)));
			}

			base.setSchema (paramList);
		}

		public override List<Column> serialize ()
		{
			// Copies the ids into a List<object> so that MiniJSON can write them as a JSON array.
			var tempParamList = new List<object> ();
			foreach (var tempId in SameKindMateriaIdList) {
				tempParamList.Add (tempId);
			}

			List<Column> paramList = new List<Column> ();

			paramList.Add (new Column ("id", Id, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("user_id", UserId, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("materia_id", MateriaId, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("sort", Sort, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("name", Name, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("experience", Exp.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("next_experience", NextExp.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("level", Level.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("max_level", MaxLevel.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("rarity", ((int)Rarity).ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("element", ((int)Element).ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("attack_power", AttackPower.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("effect_type", ((int)EffectType).ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("effect_description", EffectDescription.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("recovery_time", RecoveryTime.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("asset_bundle_name", AssetBundleName.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			// Flags are written as the integers 1 or 0, matching the INTEGER columns declared in
			// setSchema.
			paramList.Add (new Column ("protected", Protected ? 1 : 0, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("is_equipped", IsEquipped ? 1 : 0, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("is_new", IsNew ? 1 : 0, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("is_sell", IsSell ? 1 : 0, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("sell_price", SellPrice.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("strengthen_add_exp", StrengthenAddExp.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("strengthen_add_exp_same_element", StrengthenAddExpSameElement.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("strengthen_cost", StrengthenCost.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("is_evolve", IsEvolve ? 1 : 0, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("evolve_cost", EvolveCost.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			// Goes through CreationDate rather than creationDate, so a materia with no date is
			// saved with the time of serialization.
			paramList.Add (new Column ("creation_date", CreationDate.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("limit_point", LimitPoint.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("mako_compose_effect", MakoComposeEffect, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("catalyst_id", ((int)MakoCatalystType).ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("catalyst_rank", MakoCatalystRank.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("probability", Probability.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("duration", Duration.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("value2", Value2.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("value3", Value3.ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("is_impossible_plural_equip", IsImpossiblePluralEquip ? 1 : 0, Column.ConditionType.None, Column.ConjuctionType.None));
			paramList.Add (new Column ("same_kind_materia_id_list", MiniJSON.Json.Serialize (tempParamList), Column.ConditionType.None, Column.ConjuctionType.None));

			// Writes AttackElement[i] under attack_element_(i+1), so index 0 becomes
			// attack_element_1.
			for (int i = 0; i < ElementCount; i++) {
				paramList.Add (new Column ("attack_element_" + (i + 1), AttackElement [i].ToString (), Column.ConditionType.None, Column.ConjuctionType.None));
			}

			return base.serialize (paramList);
		}

		public override void deserialize (Hashtable param)
		{
			// The base class reads its own part of the row before the properties are filled here.
			base.deserialize (param);
			Id = (string)param ["id"];
			UserId = (string)param ["user_id"];
			MateriaId = (string)param ["materia_id"];
			Sort = (string)param ["sort"];
			Name = (string)param ["name"];
			// Numeric fields arrive as strings and long.Parse throws if one is missing or not a
			// number.
			Exp = long.Parse ((string)param ["experience"]);
			NextExp = long.Parse ((string)param ["next_experience"]);
			Level = long.Parse ((string)param ["level"]);
			MaxLevel = long.Parse ((string)param ["max_level"]);
			// Enums are stored as integer text, parsed as long, then cast; a value with no named
			// member still casts without error.
			Rarity = (GameEnum.Rarity)(long.Parse ((string)param ["rarity"]));
			Element = (GameEnum.Element)(long.Parse ((string)param ["element"]));
			AttackPower = long.Parse ((string)param ["attack_power"]);
			EffectType = (GameEnum.MateriaEffectType)(long.Parse ((string)param ["effect_type"]));
			EffectDescription = long.Parse ((string)param ["effect_description"]);
			RecoveryTime = long.Parse ((string)param ["recovery_time"]);
			AssetBundleName = (string)param ["asset_bundle_name"];
			// The boxed value must be an int for this unboxing cast, and only exactly 1 counts as
			// true.
			Protected = ((int)param ["protected"] == 1);
			IsEquipped = ((int)param ["is_equipped"] == 1);
			IsNew = ((int)param ["is_new"] == 1);
			IsSell = ((int)param ["is_sell"] == 1);
			SellPrice = long.Parse ((string)param ["sell_price"]);
			StrengthenAddExp = long.Parse ((string)param ["strengthen_add_exp"]);
			StrengthenAddExpSameElement = long.Parse ((string)param ["strengthen_add_exp_same_element"]);
			StrengthenCost = long.Parse ((string)param ["strengthen_cost"]);
			IsEvolve = ((int)param ["is_evolve"] == 1);
			EvolveCost = long.Parse ((string)param ["evolve_cost"]);
			// Keeps the raw text, so CreationDate parses it only when read.
			creationDate = (string)param ["creation_date"];
			LimitPoint = long.Parse ((string)param ["limit_point"]);
			MakoComposeEffect = (string)param ["mako_compose_effect"];
			MakoCatalystType = (GameEnum.MakoCatalystType)(long.Parse ((string)param ["catalyst_id"]));
			MakoCatalystRank = long.Parse ((string)param ["catalyst_rank"]);
			// Reads back each column written by the serialize loop into the array the constructor
			// allocated.
			for (int i = 0; i < ElementCount; i++) {
				AttackElement [i] = long.Parse ((string)param [("attack_element_" + (i + 1))]);
			}
			Probability = long.Parse ((string)param ["probability"]);
			Duration = long.Parse ((string)param ["duration"]);
			Value2 = long.Parse ((string)param ["value2"]);
			Value3 = long.Parse ((string)param ["value3"]);
			// This key may be absent from a row, and then the flag reads as false.
			IsImpossiblePluralEquip = param.ContainsKey ("is_impossible_plural_equip") && ((int)param ["is_impossible_plural_equip"] == 1);
			if (param.ContainsKey ("same_kind_materia_id_list")) {
				// Each JSON element is cast to string and appended to the list the constructor
				// created; rows without the key leave that list empty.
				var list = Json.Deserialize ((string)param ["same_kind_materia_id_list"]) as List<object>;
				foreach (var si in list) {
					SameKindMateriaIdList.Add ((string)si);
				}
			}
		}

		/// <summary>
		/// Matches when the other materia has this one's MateriaId or an id in this instance's
		/// SameKindMateriaIdList. The check is one-way: if A lists "12" and B has MateriaId "12",
		/// A.isSameKindMateria(B) is true, while B.isSameKindMateria(A) depends on B's own list.
		/// </summary>
		public bool isSameKindMateria (Materia materia)
		{
			if (materia.MateriaId == MateriaId) {
				return true;
			}
			foreach (var materiaId in SameKindMateriaIdList) {
				if (materia.MateriaId == materiaId) {
					return true;
				}
			}
			return false;
		}

		public bool isAttackEffectType ()
		{
			// Only the Damage and Absorption effect types count as attacks.
			return EffectType == GameEnum.MateriaEffectType.Damage || EffectType == GameEnum.MateriaEffectType.Absorption;
		}
	}
}
