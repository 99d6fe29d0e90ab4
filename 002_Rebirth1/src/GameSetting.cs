/*
 * Wraps the player's local settings and one-off flags as typed static properties over Unity
 * PlayerPrefs, storing booleans as the integers 1 and 0. Each getter supplies its own default for
 * a key that was never written. Some keys are built from a menu name, a mission id or the current
 * raid start date read from UniqueComponent<gv>, so those values are kept separately per menu,
 * mission or raid. The AutoPlay indexer and IsAutoPlayEnabled both check IsUsableAutoPlay first.
 */
using UnityEngine;
using Rebirth1.Model;

public class GameSetting
{
	// Enum宣言
	/// <summary>
	/// Language
	/// </summary>
	public enum Language
	{
		Japanese,
		English,
	}
	
	/// <summary>
	/// Menu
	/// </summary>
	public enum Menu
	{
		Home,
		Roulette,
		Custom,
		Mission,
		Address,
		Shop,
		Others,
	}

	public class ExplanationMenuClass 
	{
		public bool this[Menu menu] {
			get {
				// Defaults to true, so every menu's explanation shows until it is set false. The
				// key uses the enum member's name, e.g. "tutorial_explanation_Shop", so renaming a
				// member orphans its stored flag.
				return PlayerPrefs.GetInt("tutorial_explanation_" + menu.ToString(), 1) == 1;
			}
			set {
				PlayerPrefs.SetInt("tutorial_explanation_" + menu.ToString(), value == true ? 1 : 0);
			}
		}
	}
	public static ExplanationMenuClass ExplanationMenu = new ExplanationMenuClass();
	
	public class AutoPlayClass
	{	
		public bool this[Mission mission] {
			get {
				// Reads false whenever auto play is unusable, although the setter still writes.
				// Raid missions share one key per raid start date instead of using mission.Id.
				if(UniqueComponent<gv>.Instance.IsUsableAutoPlay) {
					if (mission.Category != GameEnum.MissionCategory.Raid) {
						return PlayerPrefs.GetInt("auto_play_" + mission.Id, 0) == 1;
					} else {
						return PlayerPrefs.GetInt("auto_play_raid_" + UniqueComponent<gv>.Instance.RaidStartDate.ToString(), 0) == 1;
					}
				} else {
					return false; // 使用不能
				}
			}
			set {
				if (mission.Category != GameEnum.MissionCategory.Raid) {
					PlayerPrefs.SetInt("auto_play_" + mission.Id, value == true ? 1 : 0);
				} else {
					PlayerPrefs.SetInt("auto_play_raid_" + UniqueComponent<gv>.Instance.RaidStartDate.ToString(), value == true ? 1 : 0);
				}
				// Latches once true: after a true value is set, later false writes do not clear
				// AutoPlayUsedEvenOnce.
				if(!UniqueComponent<gv>.Instance.AutoPlayUsedEvenOnce)
					UniqueComponent<gv>.Instance.AutoPlayUsedEvenOnce = value;
			}
		}
	}
	public static AutoPlayClass AutoPlay = new AutoPlayClass();
	
	/// <summary>
	/// BGM音量
	/// </summary>
	public static int BgmVolume
	{
		set
		{
			PlayerPrefs.SetInt("bgm_volume", value);
		}
		
		get
		{
			// Volumes default to 100 when never set, and no range is enforced on write.
			return PlayerPrefs.GetInt("bgm_volume", 100);
		}
	}
	/// <summary>
	/// SE音量
	/// </summary>
	public static int SeVolume
	{
		set
		{
			PlayerPrefs.SetInt("se_volume", value);
		}
		
		get
		{
			return PlayerPrefs.GetInt("se_volume", 100);
		}
	}
	/// <summary>
	/// Voice音量
	/// </summary>
	public static int VoiceVolume
	{
		set
		{
			PlayerPrefs.SetInt("voice_volume", value);
		}
		
		get
		{
			return PlayerPrefs.GetInt("voice_volume", 100);
		}
	}
	/// <summary>
	/// ジャイロセンサー
	/// </summary>
	public static bool GyroSensor
	{
		set
		{
			PlayerPrefs.SetInt("gyro_sensor", value ? 1 : 0);
		}
		
		get
		{
			return PlayerPrefs.GetInt("gyro_sensor", 0) == 1;
		}
	}
	
	/// <summary>
	/// プッシュ通知
	/// </summary>
	public static bool PushNotification
	{
		set
		{
			PlayerPrefs.SetInt("push_notification", value ? 1 : 0);
		}
		
		get
		{
			return PlayerPrefs.GetInt("push_notification", 1) == 1;
		}
	}

	/// <summary>
	/// プッシュ通知(救護隊)
	/// </summary>
	public static bool PushRescue
	{
		set
		{
			PlayerPrefs.SetInt("push_rescue", value ? 1 : 0);
		}
		
		get
		{
			// Until it is set explicitly, this follows the current PushNotification value as its
			// default.
			return PlayerPrefs.GetInt("push_rescue", PushNotification ? 1 : 0) == 1;
		}
	}

	/// <summary>
	/// [押すだけバイク]プッシュ通知(OS設定)
	/// </summary>
	public static bool PushNotificationOsSetting
	{
		set
		{
			PlayerPrefs.SetInt("push_notification_os_setting", value ? 1 : 0);
		}
		
		get
		{
			return PlayerPrefs.GetInt("push_notification_os_setting", 0) == 1;
		}
	}

	/// <summary>
	/// Localization言語
	/// </summary>
	public static string LocalizationLanguage
	{
		set
		{
			PlayerPrefs.SetString("language", value);
		}
		
		get
		{
			// Defaults to "Japanese" on a Japanese system and to "English" otherwise; a stored
			// value always wins.
			var defLang = "English";
			if(Application.systemLanguage == SystemLanguage.Japanese){
				defLang = "Japanese";
			}
			return PlayerPrefs.GetString("language", defLang);
		}
	}

	/// <summary>
	/// オートプレイが有効か？
	/// </summary>
	public static bool IsAutoPlayEnabled(Mission mission)
	{
		// Non-raid missions need at least one clear, while raids need a raid kill count above zero
		// rather than a per-mission count.
		if (UniqueComponent<gv>.Instance.IsUsableAutoPlay) {
			if (mission.Category != GameEnum.MissionCategory.Raid) {
				return mission.ClearCount > 0L;
			}
			return UniqueComponent<gv>.Instance.My.RaidKillCount > 0L;
		}
		return false;
	}

	// ===========================================
	// 操作・リセットなどで使用するサーバー時間(JSON文字列)
	public static string ServerTimeAll {
		set {
			PlayerPrefs.SetString("server_time_all", value);
		}
		get {
			// Returns an empty string when nothing has been stored.
			return PlayerPrefs.GetString("server_time_all", string.Empty);
		}
	}

	// ===========================================
	// ログイン時に送信するログ(タイトル) 送信済みか？
	public static bool IsSendLoggingTitle {
		set {
			PlayerPrefs.SetInt("is_send_logging_title", value ? 1 : 0);
		}
		
		get {
			return PlayerPrefs.GetInt("is_send_logging_title", 0) == 1;
		}
	}

	// ===========================================
	// レイド初日にお知らせを表示するかどうか
	public static bool ShowRaidMessageBox {
		set {
			// Keyed by the raid start date, so each new raid starts at false until it is set.
			PlayerPrefs.SetInt("show_raid_message_box_" + UniqueComponent<gv>.Instance.RaidStartDate.ToString(), value ? 1 : 0);
		}
		get {
			return PlayerPrefs.GetInt("show_raid_message_box_" + UniqueComponent<gv>.Instance.RaidStartDate.ToString(), 0) == 1;
		}
	}

	// =====================================================
	// ガイダンス
	
	/// <summary>
	/// ミッション報酬受領済み？
	/// </summary>
	public static bool IsMissionRewardReception
	{
		set
		{
			PlayerPrefs.SetInt("is_mission_reward_reception", value ? 1 : 0);
		}
		
		get
		{
			return PlayerPrefs.GetInt("is_mission_reward_reception", 0) == 1;
		}
	}
}
