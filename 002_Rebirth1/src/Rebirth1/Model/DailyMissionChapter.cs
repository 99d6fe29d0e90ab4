/*
 * Maps a time-limited chapter row, keyed by chapter_id, to typed properties and answers whether it
 * is open right now. Dates, times, counters and flags are stored as text except is_guerrilla,
 * which is an integer column, and the four mission ids become columns mission_id_1 to
 * mission_id_4. isInSession combines a date range, a daily time window and a repeating day cycle,
 * checked against the current time from gv.Instance.
 */
using System;
using UnityLibs;
using System.Collections.Generic;
using System.Collections;

namespace Rebirth1.Model
{
	public class DailyMissionChapter : ModelBase
	{
		public override string TableName {
			get{ return "daily_mission_chapter"; }
		}
		public GameEnum.MissionCategory MissionCategory { get; set; }

		public string ChapterId { get; set; }

		public string Name { get; set; }

		public DateTime StartDate { get; set; }

		public DateTime EndDate { get; set; }

		public TimeSpan StartTime { get; set; }

		public TimeSpan EndTime { get; set; }

		public long CycleIndex { get; set; }

		public long TotalCycle { get; set; }

		public bool IsNew { get; set; }

		public bool IsClear { get; set; }

		public bool IsGuerrilla { get; set; }

		public string AssetName { get; set; }

		/// <summary>
		/// Fixes the length of MissionIds and the number of mission_id_N columns in setSchema,
		/// serialize and deserialize.
		/// </summary>
		private const int Mission_Count = 4;
		public string[] MissionIds { get; set; }

		public DailyMissionChapter ()
		{
			MissionIds = new string[Mission_Count];
		}

		public static DailyMissionChapter createDailyMissionChapter(Dictionary<string, object> param)
		{
			var dailyMissionChapter = new DailyMissionChapter();
			dailyMissionChapter.deserialize(dailyMissionChapter.toRecord(param));
			return dailyMissionChapter;
		}

		protected override void setSchema (List<Schema> param)
		{	
			List<Schema> list = new List<Schema>
			{
				new Schema(Schema.Type_Text, "mission_category"),
				new Schema(Schema.Type_Text, "chapter_id", Schema.Attribute.Primary_Key),
				new Schema(Schema.Type_Text, "name"),
				new Schema(Schema.Type_Text, "start_date"),
				new Schema(Schema.Type_Text, "end_date"),
				new Schema(Schema.Type_Text, "start_time"),
				new Schema(Schema.Type_Text, "end_time"),
				new Schema(Schema.Type_Text, "cycle_index"),
				new Schema(Schema.Type_Text, "total_cycle"),
				new Schema(Schema.Type_Text, "is_new"),
				new Schema(Schema.Type_Text, "is_clear"),
				new Schema(Schema.Type_Integer, "is_guerrilla"),
				new Schema(Schema.Type_Text, "asset_bundle_name")
			};

			for(int i=0; i<Mission_Count; i++)
			{
				list.Add(new Schema(Schema.Type_Text, "mission_id_" + (i + 1)));
			}

			base.setSchema (list);
		}

		public override List<Column> serialize ()
		{
			List<Column> list = new List<Column> {
				new Column ("mission_category", ((int)MissionCategory).ToString()),
				new Column ("chapter_id", ChapterId),
				new Column ("name", Name),
				new Column ("start_date", StartDate.ToString()),
				new Column ("end_date", EndDate.ToString()),
				new Column ("start_time", StartTime.ToString()),
				new Column ("end_time", EndTime.ToString()),
				new Column ("cycle_index", CycleIndex.ToString()),
				new Column ("total_cycle", TotalCycle.ToString()),
				new Column ("is_new", IsNew ? "1" : "0"),
				new Column ("is_clear", IsClear ? "1" : "0"),
				new Column ("is_guerrilla", IsGuerrilla ? 1 : 0),
				new Column ("asset_bundle_name", AssetName)
			};

			// The constructor gives MissionIds Mission_Count slots, so this indexing stays in
			// range unless the array is replaced with a shorter one.
			for(int i=0; i<Mission_Count; i++)
			{
				list.Add(new Column("mission_id_" + (i + 1), MissionIds[i]));
			}
			return base.serialize (list);
		}

		public override void deserialize (Hashtable param)
		{
			base.deserialize (param);
			MissionCategory = (GameEnum.MissionCategory)long.Parse ((string)param ["mission_category"]);
			ChapterId = (string)param ["chapter_id"];
			Name = (string)param ["name"];


			StartDate = DateTime.Parse((string)param ["start_date"]);
			EndDate = DateTime.Parse((string)param ["end_date"]);
			// TimeSpan.ToString writes the invariant hh:mm:ss form that TimeSpan.Parse reads back;
			// the dates instead depend on the current culture to round-trip.
			StartTime = TimeSpan.Parse((string)param ["start_time"]);
			EndTime = TimeSpan.Parse((string)param ["end_time"]);
			CycleIndex = long.Parse ((string)param ["cycle_index"]);
			TotalCycle = long.Parse ((string)param ["total_cycle"]);
			IsNew = (string)param ["is_new"] == "1" ? true : false;
			IsClear = (string)param ["is_clear"] == "1" ? true : false;
			// This column is read as a boxed int, unlike the string columns, so the record must
			// hold an int here or the unboxing cast throws.
			IsGuerrilla = (int)param ["is_guerrilla"] == 1 ? true : false;
			AssetName = (string)param ["asset_bundle_name"];

			for(int i=0; i<Mission_Count; i++)
			{
				string str = (i + 1).ToString ();
				MissionIds [i] = (string)param ["mission_id_" + str];
			}
		}

		public bool isInSession()
		{
			// Whole days elapsed since StartDate, taken modulo TotalCycle, give today's position
			// in the cycle: 10 days after StartDate with TotalCycle 3 gives 10 % 3 = 1, which
			// matches CycleIndex 2. When TotalCycle is 0 the result is -1, so only CycleIndex 0
			// matches, and the modulo by zero is never evaluated.
			long currentCycleIndex = TotalCycle == 0 ? -1 : (long)(gv.Instance.Now.DateTimeNow - StartDate).TotalDays % TotalCycle;
			if (StartDate <= gv.Instance.Now.DateTimeNow && gv.Instance.Now.DateTimeNow <= EndDate)
			{
				// The time window does not wrap past midnight: if StartTime is later than EndTime,
				// no time of day satisfies both checks.
				if (StartTime <= gv.Instance.Now.DateTimeNow.TimeOfDay && gv.Instance.Now.DateTimeNow.TimeOfDay <= EndTime)
				{
					if (CycleIndex - 1 == currentCycleIndex)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
