/*
 * Builds the end_mission call that reports a finished run to the game server, in one of three
 * forms: a normal or event mission by id, a raid by user raid id with a kill flag, or a bare
 * request with no result. Each constructor puts the session id in Body and the payload in Data.
 * Each also sets GameSetting.IsMissionRewardReception to true, which LoginRequest later sends as
 * get_mission_reward. MissionResultBase.deserializeMissionResult turns the run's counters into the
 * Data table. The static send overloads build the request and hand it to CipherHttpRequest.send.
 */
using UnityEngine;
using System.Collections;
using UnityLibs.Network;
using Rebirth1.Network;

public class EndMissionRequest : ContainerHttpRequest {
	public EndMissionRequest(string missionId, long[] getItemCount, MissionResultBase result, string eventMissionId = null)
		: base(GameConfig.Game_Server_Url + "/end_mission")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		// Data is replaced here by a fresh table, so every Data key this constructor adds must
		// come after this line; anything written into Data earlier would be lost.
		Data = result.deserializeMissionResult();
		// long.Parse throws on a null or non-numeric id, so missionId must be a plain integer
		// string; "42" is sent as the number 42.
		Data["mission_id"] = long.Parse(missionId);
		// Only null leaves the key out; an empty string is still sent as event_mission_id.
		if (null != eventMissionId) {
			Data["event_mission_id"] = eventMissionId;
		}
		Data["auto_play"] = UniqueComponent<gv>.Instance.AutoPlayUsedEvenOnce;
		// The flag is set when the request is built, before it is sent.
		GameSetting.IsMissionRewardReception = true;
	}

	/// <summary>
	/// Raid form: the same result payload, keyed by user_raid_id (parsed to a number) with is_kill.
	/// A call with a bool last argument reaches this constructor instead of the mission one.
	/// </summary>
	public EndMissionRequest(string userRaidId, long[] getItemCount, MissionResultBase result, bool isKill)
		: base(GameConfig.Game_Server_Url + "/end_mission")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data = result.deserializeMissionResult();
		Data["user_raid_id"] = long.Parse(userRaidId);
		Data["is_kill"] = isKill;
		// rescue_user_id is added only while gv has a rescue raid selected, and that raid's UserId
		// must parse as a long.
		if(null != UniqueComponent<gv>.Instance.SelectedRescueRaidData){
			Data["rescue_user_id"] = long.Parse(UniqueComponent<gv>.Instance.SelectedRescueRaidData.UserId);
		}
		Data["auto_play"] = UniqueComponent<gv>.Instance.AutoPlayUsedEvenOnce;
		GameSetting.IsMissionRewardReception = true;
	}
	
	public EndMissionRequest()
		: base(GameConfig.Game_Server_Url + "/end_mission")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		Data["auto_play"] = UniqueComponent<gv>.Instance.AutoPlayUsedEvenOnce;
		GameSetting.IsMissionRewardReception = true;
	}

	public class MissionResultBase {
		public MissionResultBase() {
			TakeRareData = new System.Collections.Generic.List<TakeRare>();
			KilledEnemy = new System.Collections.Generic.List<long>();
		}

		public float ClearTime { get; set; }
		public float DamagedRate { get; set; }
		public int NiceActionCount { get; set; }
		public int CoolActionCount { get; set; }
		public int DefeatEnemyCount { get; set; }
		public int DefeatBossCount { get; set; }
		public float TargetDamagedRate { get; set; }
		public float SurvivalDistance { get; set; }
		public long MaxDamage { get; set; }
		public GameEnum.CauseOfDeathType BossCauseOfDeath { get; set; }
		public long OdoMeter { get; set; }						 
		public int GimicJumpCount { get; set; }
		public int GimicSlideCount { get; set; }
		public int LimitBreakCount{ get; set; }
		public int LimitBurstCount { get; set; }
		public int LimitBurstDefeatCount { get; set; }
		public int UseMateriaCount { get; set; }
		public long TotalDamageCount { get; set; }
		public int DeathblowCount { get; set; }
		public long BossDamage { get; set; }
		public System.Collections.Generic.List<TakeRare> TakeRareData { get; set; }
		public long DamageCount { get; set; }
		public System.Collections.Generic.List<long> KilledEnemy { get; set; }
		public long Hp { get; set; }						// ボスのHP(総HP)
		public long Chain { get; set; }						// ボス討伐時のチェイン数
		public long Range { get; set; }						// ボス討伐時の射程距離
		
		/// <summary>
		/// Builds a new Hashtable keyed by the server's snake_case names. This base version does
		/// not write DamageCount, KilledEnemy, Hp, Chain or Range. Because the method is virtual, a
		/// subclass can return a table that includes them.
		/// </summary>
		internal virtual Hashtable deserializeMissionResult() {
	
			Hashtable result = new Hashtable();
			
			result["clear_time"] = ClearTime;
			// Rates are multiplied by 100 before sending, so a DamagedRate of 0.25 goes out as 25;
			// TargetDamagedRate below is scaled the same way.
			result["damaged_rate"] = DamagedRate * 100f;
			result["nice_action_count"] = NiceActionCount;
			result["cool_action_count"] = CoolActionCount;
			result["defeat_enemy_count"] = DefeatEnemyCount;
			result["defeat_boss_count"] = DefeatBossCount;
			result["target_damaged_rate"] = TargetDamagedRate * 100f;
			// Some keys are spelled differently from their properties: survive_distance,
			// gimmick_jump_count, gimmick_slide_count and death_blow_count.
			result["survive_distance"] = SurvivalDistance;
			result["max_damage"] = MaxDamage;
			result["boss_cause_of_death"] = (int)BossCauseOfDeath;
			result["odo_meter"] = OdoMeter;
			result["gimmick_jump_count"] = GimicJumpCount;
			result["gimmick_slide_count"] = GimicSlideCount;
			result["limit_break_count"] = LimitBreakCount;
			result["limit_burst_count"] = LimitBurstCount;
			result["limit_burst_defeat_count"] = LimitBurstDefeatCount;
			result["use_materia_count"] = UseMateriaCount;
			result["total_damage_count"] = TotalDamageCount;
			result["death_blow_count"] = DeathblowCount;
			// take_rare is always present: a null or empty TakeRareData gives an empty list, and
			// each entry becomes its own entry_index/lap_count dictionary.
			var takeRareArray = new ArrayList();
			if (TakeRareData != null) {
				foreach (TakeRare rare in TakeRareData) {
					takeRareArray.Add(rare.serialize());
				}
			}
			result["take_rare"] = takeRareArray;
			result["boss_damage"] = BossDamage;

			return result;
		}
		
		public class TakeRare
		{
			public long EnemyEntryIndex { get; set; }
			public long LapCount { get; set; }

			public System.Collections.Generic.Dictionary<string, object> serialize()
			{
				System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string, object>();
				dic.Add("entry_index", EnemyEntryIndex);
				dic.Add("lap_count", LapCount);
				return dic;
			}
		}
	}

	/// <summary>
	/// With four arguments, or with a string or null fifth argument, overload resolution picks this
	/// mission form; a bool fifth argument picks the raid overload below.
	/// </summary>
	public static void send(DefaultHttpRequest.IEventListener target, string missionId, long[] getItemCount, MissionResultBase result, string eventMissionId = null)
	{
		CipherHttpRequest.send(new EndMissionRequest(missionId, getItemCount, result, eventMissionId), target);
	}
	
	public static void send(DefaultHttpRequest.IEventListener target, string userRaidId, long[] getItemCount, MissionResultBase result, bool isKill)
	{
		CipherHttpRequest.send(new EndMissionRequest(userRaidId, getItemCount, result, isKill), target);
	}
	
	public static void send(DefaultHttpRequest.IEventListener target)
	{
		CipherHttpRequest.send(new EndMissionRequest(), target);
	}
}
