/*
 * Maps one mission clear condition row to typed properties; the row is identified by id, type,
 * target_id and mission_id together. createClearCondition converts a raw dictionary with toRecord
 * and fills the object through deserialize, the same path used for stored rows.
 */
using UnityLibs;
using System.Collections.Generic;
using System.Collections;

namespace Rebirth1.Model
{
	public class ClearCondition : ModelBase, IAssetBundleIcon
	{
		public override string TableName {
			get{ return "clear_condition"; }
		}
		public string Id { get; set; }

		public string MissionId { get; set; }

		public GameEnum.MissionConditionType ConditionType { get; set; }

		public string TargetId { get; set; }

		public string TargetName { get; set; }

		public long NeedValue { get; set; }

		public string AssetName { get; set; }


		public ClearCondition ()
		{
		}

		public static ClearCondition createClearCondition(Dictionary<string, object> param)
		{
			var clearCondition = new ClearCondition();
			clearCondition.deserialize(clearCondition.toRecord(param));
			return clearCondition;
		}

		protected override void setSchema (List<Schema> param)
		{	
			List<Schema> list = new List<Schema> {
				new Schema (Schema.Type_Text, "id"),
				new Schema (Schema.Type_Text, "mission_id"),
				new Schema (Schema.Type_Text, "type"),
				new Schema (Schema.Type_Text, "target_id"),
				new Schema (Schema.Type_Text, "target_name"),
				new Schema (Schema.Type_Text, "need_value"),
				new Schema (Schema.Type_Text, "icon_asset_bundle_name"),
				new PrimaryKey(new string[]{ "id", "type", "target_id", "mission_id" })
			};

			base.setSchema (list);
		}

		public override List<Column> serialize ()
		{
			// TargetId, TargetName and AssetName have ToString called on them, so all three must
			// be non-null before serializing; ConditionType is written as its integer value.
			List<Column> list = new List<Column> {
				new Column ("id", Id),
				new Column ("mission_id", MissionId),
				new Column ("type", ((int)ConditionType).ToString ()),
				new Column ("target_id", TargetId.ToString()),
				new Column ("target_name", TargetName.ToString()),
				new Column ("need_value", NeedValue.ToString ()),
				new Column ("icon_asset_bundle_name", AssetName.ToString ())
			};

			return base.serialize (list);
		}

		public override void deserialize (Hashtable param)
		{
			base.deserialize (param);
			Id = (string)param ["id"];
			MissionId = (string)param ["mission_id"];
			// The type text is parsed as a long and then cast to the enum, so a number outside the
			// enum's declared members is kept as-is rather than rejected.
			ConditionType = (GameEnum.MissionConditionType)long.Parse((string)param ["type"]);
			TargetId = (string)param ["target_id"];
			TargetName = (string)param ["target_name"];
			// need_value must be present and numeric, or long.Parse throws.
			NeedValue = long.Parse((string)param ["need_value"]);
			AssetName = (string)param ["icon_asset_bundle_name"];
		}
	}
}
