/*
 * Applies a login reply to gv.Instance. It stores the session id and user state and sets the
 * keep-alive interval. It copies a long run of optional game settings: gem costs, limits, ticket
 * icons, feature switches, URLs, raid dates and label colours. It replaces the user, fever, login
 * bonus and invite data when they are present. Except session_id and user_state, every key is
 * optional, and an absent one leaves the earlier value in place. complete is called at once when
 * there are no tables; otherwise it is called from RequestHelper.updateTables' callback.
 */
using System.Collections.Generic;

using CommitBarrier = Rebirth1.Network.CommitBarrier;

using UnityLibs;

namespace Rebirth1.Network
{
	public class LoginResponse : ResponseBase
	{
		/// <summary>
		/// The numbers are fixed because user_state arrives as a number and is cast straight to
		/// this enum; a value outside 0 to 4 casts without error to an unnamed member.
		/// </summary>
		public enum UserState
        {
            None = 0,
            Newer = 1,
            Unstarted_Tutorial = 2,
            Tutorial = 3,
            Created = 4
        }
        
        /// <summary>
        /// Set from "user_state" on every successful login. It is the only value from the reply
        /// kept on this instance rather than in gv.Instance.
        /// </summary>
        public UserState State { get; set; }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
	        gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }

		public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
		{
			// session_id and user_state are read first and without a ContainsKey check, so a reply
			// missing either one throws before anything else in gv.Instance changes.
			gv.Instance.SessionId = (string)response["session_id"];
			// The boxed long must be unboxed as long before narrowing, e.g. a user_state of 3 goes
			// from the boxed 3L to the int 3 to UserState.Tutorial.
			State = (UserState)(int)(long)response["user_state"];
			// The keep-alive interval is set once per login; RegularHttpRequest counts it from here.
			if (response.ContainsKey("keep_alive_second"))
			{
				// Convert.ToSingle accepts both integer and fractional numbers, e.g. 60 becomes
				// 60f and 30.5 stays 30.5f.
				gv.Instance.KeepAliveSecond = System.Convert.ToSingle(response["keep_alive_second"]);
				// The RegularHttpRequest component may not exist yet; in that case only the value
				// is stored in gv.Instance.
				if (null != UniqueComponent<RegularHttpRequest>.Instance)
				{
					UniqueComponent<RegularHttpRequest>.Instance.setInterval(gv.Instance.KeepAliveSecond);
				}
			}
			// The game's settings come once a login, one key each (the fever span before the fever info, which reads it).
			if (response.ContainsKey("one_recover_gasoline_time")) gv.Instance.OneRecoverGasolineTime = (long)response["one_recover_gasoline_time"];
			// Each setting below is a guarded one-line copy. Numbers must be boxed longs, so a
			// value sent as a string or double throws InvalidCastException at that line and stops
			// the rest of the login handling.
			if (response.ContainsKey("recover_gasoline_gem")) gv.Instance.RecoverGasolineGem = (long)response["recover_gasoline_gem"];
			if (response.ContainsKey("recover_supporter_gem")) gv.Instance.RecoverSupporterGem = (long)response["recover_supporter_gem"];
			if (response.ContainsKey("continue_mission_gem")) gv.Instance.ContinueMissionGem = (long)response["continue_mission_gem"];
			if (response.ContainsKey("fever_time_span")) gv.Instance.FeverTimeSpan = (int)(long)response["fever_time_span"];
			// Each of the four mako compose support lists is replaced on its own when its key is
			// present. Ids and asset names become strings, rarities are cast from longs to
			// GameEnum.Rarity, and ranks are unboxed as longs.
			if (response.ContainsKey("mako_compose_support_item_id")) gv.Instance.MakoComposeSupportItemId = ((List<object>)response["mako_compose_support_item_id"]).ConvertAll(x => x.ToString());
			if (response.ContainsKey("mako_compose_support_item_asset_name")) gv.Instance.MakoComposeSupportItemAssetName = ((List<object>)response["mako_compose_support_item_asset_name"]).ConvertAll(x => x.ToString());
			// Each element is unboxed as long before the enum cast, e.g. a boxed 3 becomes
			// (GameEnum.Rarity)3.
			if (response.ContainsKey("mako_compose_support_item_rarity")) gv.Instance.MakoComposeSupportItemRarity = ((List<object>)response["mako_compose_support_item_rarity"]).ConvertAll(x => (GameEnum.Rarity)(long)x);
			if (response.ContainsKey("mako_compose_support_item_rank")) gv.Instance.MakoComposeSupportItemRank = ((List<object>)response["mako_compose_support_item_rank"]).ConvertAll(x => (long)x);
			// The release tool's name, asset name and rarity are three separate keys, so a reply
			// can update one without the others.
			if (response.ContainsKey("mako_release_tool_name")) gv.Instance.MakoReleaseToolName = (string)response["mako_release_tool_name"];
			if (response.ContainsKey("mako_release_tool_asset_name")) gv.Instance.MakoReleaseToolAssetName = (string)response["mako_release_tool_asset_name"];
			if (response.ContainsKey("mako_release_tool_rarity")) gv.Instance.MakoReleaseToolRarity = (GameEnum.Rarity)(long)response["mako_release_tool_rarity"];
			// The extend settings come in gem and count pairs for weapon, bike, materia and
			// friend, plus limits for weapon, bike and materia only.
			if (response.ContainsKey("extend_weapon_gem")) gv.Instance.ExtendWeaponGem = (long)response["extend_weapon_gem"];
			if (response.ContainsKey("extend_weapon_count")) gv.Instance.ExtendWeaponCount = (long)response["extend_weapon_count"];
			if (response.ContainsKey("extend_bike_gem")) gv.Instance.ExtendBikeGem = (long)response["extend_bike_gem"];
			if (response.ContainsKey("extend_bike_count")) gv.Instance.ExtendBikeCount = (long)response["extend_bike_count"];
			if (response.ContainsKey("extend_materia_gem")) gv.Instance.ExtendMateriaGem = (long)response["extend_materia_gem"];
			if (response.ContainsKey("extend_materia_count")) gv.Instance.ExtendMateriaCount = (long)response["extend_materia_count"];
			if (response.ContainsKey("extend_friend_gem")) gv.Instance.ExtendFriendGem = (long)response["extend_friend_gem"];
			if (response.ContainsKey("extend_friend_count")) gv.Instance.ExtendFriendCount = (long)response["extend_friend_count"];
			if (response.ContainsKey("extend_weapon_limit")) gv.Instance.ExtendWeaponLimit = (long)response["extend_weapon_limit"];
			if (response.ContainsKey("extend_bike_limit")) gv.Instance.ExtendBikeLimit = (long)response["extend_bike_limit"];
			if (response.ContainsKey("extend_materia_limit")) gv.Instance.ExtendMateriaLimit = (long)response["extend_materia_limit"];
			// One roulette gem cost per numbered key from 1 to 9, each stored in its own property.
			if (response.ContainsKey("roulette_use_gem_1")) gv.Instance.RouletteUseGem1 = (long)response["roulette_use_gem_1"];
			if (response.ContainsKey("roulette_use_gem_2")) gv.Instance.RouletteUseGem2 = (long)response["roulette_use_gem_2"];
			if (response.ContainsKey("roulette_use_gem_3")) gv.Instance.RouletteUseGem3 = (long)response["roulette_use_gem_3"];
			if (response.ContainsKey("roulette_use_gem_4")) gv.Instance.RouletteUseGem4 = (long)response["roulette_use_gem_4"];
			if (response.ContainsKey("roulette_use_gem_5")) gv.Instance.RouletteUseGem5 = (long)response["roulette_use_gem_5"];
			if (response.ContainsKey("roulette_use_gem_6")) gv.Instance.RouletteUseGem6 = (long)response["roulette_use_gem_6"];
			if (response.ContainsKey("roulette_use_gem_7")) gv.Instance.RouletteUseGem7 = (long)response["roulette_use_gem_7"];
			if (response.ContainsKey("roulette_use_gem_8")) gv.Instance.RouletteUseGem8 = (long)response["roulette_use_gem_8"];
			if (response.ContainsKey("roulette_use_gem_9")) gv.Instance.RouletteUseGem9 = (long)response["roulette_use_gem_9"];
			// Each of the eight ticket kinds has three keys: the asset name as a string, and the
			// rarity and icon background as boxed longs cast to their enums.
			if (response.ContainsKey("strengthen_material_ticket_asset_name")) gv.Instance.StrengthenMaterialTicketAssetName = (string)response["strengthen_material_ticket_asset_name"];
			if (response.ContainsKey("strengthen_material_ticket_rarity")) gv.Instance.StrengthenMaterialTicketRarity = (GameEnum.Rarity)(long)response["strengthen_material_ticket_rarity"];
			if (response.ContainsKey("strengthen_material_ticket_icon_background")) gv.Instance.StrengthenMaterialTicketIconBackground = (GameEnum.IconBackground)(long)response["strengthen_material_ticket_icon_background"];
			if (response.ContainsKey("strengthen_ticket_asset_name")) gv.Instance.StrengthenTicketAssetName = (string)response["strengthen_ticket_asset_name"];
			if (response.ContainsKey("strengthen_ticket_rarity")) gv.Instance.StrengthenTicketRarity = (GameEnum.Rarity)(long)response["strengthen_ticket_rarity"];
			if (response.ContainsKey("strengthen_ticket_icon_background")) gv.Instance.StrengthenTicketIconBackground = (GameEnum.IconBackground)(long)response["strengthen_ticket_icon_background"];
			if (response.ContainsKey("weapon_strengthen_ticket_asset_name")) gv.Instance.WeaponStrengthenTicketAssetName = (string)response["weapon_strengthen_ticket_asset_name"];
			if (response.ContainsKey("weapon_strengthen_ticket_rarity")) gv.Instance.WeaponStrengthenTicketRarity = (GameEnum.Rarity)(long)response["weapon_strengthen_ticket_rarity"];
			if (response.ContainsKey("weapon_strengthen_ticket_icon_background")) gv.Instance.WeaponStrengthenTicketIconBackground = (GameEnum.IconBackground)(long)response["weapon_strengthen_ticket_icon_background"];
			if (response.ContainsKey("bike_strengthen_ticket_asset_name")) gv.Instance.BikeStrengthenTicketAssetName = (string)response["bike_strengthen_ticket_asset_name"];
			if (response.ContainsKey("bike_strengthen_ticket_rarity")) gv.Instance.BikeStrengthenTicketRarity = (GameEnum.Rarity)(long)response["bike_strengthen_ticket_rarity"];
			if (response.ContainsKey("bike_strengthen_ticket_icon_background")) gv.Instance.BikeStrengthenTicketIconBackground = (GameEnum.IconBackground)(long)response["bike_strengthen_ticket_icon_background"];
			if (response.ContainsKey("over_limit_ticket_asset_name")) gv.Instance.OverLimitTicketAssetName = (string)response["over_limit_ticket_asset_name"];
			if (response.ContainsKey("over_limit_ticket_rarity")) gv.Instance.OverLimitTicketRarity = (GameEnum.Rarity)(long)response["over_limit_ticket_rarity"];
			if (response.ContainsKey("over_limit_ticket_icon_background")) gv.Instance.OverLimitTicketIconBackground = (GameEnum.IconBackground)(long)response["over_limit_ticket_icon_background"];
			if (response.ContainsKey("weapon_over_limit_ticket_asset_name")) gv.Instance.WeaponOverLimitTicketAssetName = (string)response["weapon_over_limit_ticket_asset_name"];
			if (response.ContainsKey("weapon_over_limit_ticket_rarity")) gv.Instance.WeaponOverLimitTicketRarity = (GameEnum.Rarity)(long)response["weapon_over_limit_ticket_rarity"];
			if (response.ContainsKey("weapon_over_limit_ticket_icon_background")) gv.Instance.WeaponOverLimitTicketIconBackground = (GameEnum.IconBackground)(long)response["weapon_over_limit_ticket_icon_background"];
			if (response.ContainsKey("bike_over_limit_ticket_asset_name")) gv.Instance.BikeOverLimitTicketAssetName = (string)response["bike_over_limit_ticket_asset_name"];
			if (response.ContainsKey("bike_over_limit_ticket_rarity")) gv.Instance.BikeOverLimitTicketRarity = (GameEnum.Rarity)(long)response["bike_over_limit_ticket_rarity"];
			if (response.ContainsKey("bike_over_limit_ticket_icon_background")) gv.Instance.BikeOverLimitTicketIconBackground = (GameEnum.IconBackground)(long)response["bike_over_limit_ticket_icon_background"];
			if (response.ContainsKey("materia_evolve_ticket_asset_name")) gv.Instance.MateriaEvolveTicketAssetName = (string)response["materia_evolve_ticket_asset_name"];
			if (response.ContainsKey("materia_evolve_ticket_rarity")) gv.Instance.MateriaEvolveTicketRarity = (GameEnum.Rarity)(long)response["materia_evolve_ticket_rarity"];
			if (response.ContainsKey("materia_evolve_ticket_icon_background")) gv.Instance.MateriaEvolveTicketIconBackground = (GameEnum.IconBackground)(long)response["materia_evolve_ticket_icon_background"];
			// The switches below must be boxed bools; any other type throws InvalidCastException.
			if (response.ContainsKey("invite_limit")) gv.Instance.InviteLimit = (long)response["invite_limit"];
			if (response.ContainsKey("usable_invite")) gv.Instance.UsableInvite = (bool)response["usable_invite"];
			if (response.ContainsKey("usable_facebook")) gv.Instance.UsableFacebook = (bool)response["usable_facebook"];
			if (response.ContainsKey("is_usable_item_excahnge")) gv.Instance.IsUsableItemExcahnge = (bool)response["is_usable_item_excahnge"];
			if (response.ContainsKey("is_usable_auto_play")) gv.Instance.IsUsableAutoPlay = (bool)response["is_usable_auto_play"];
			if (response.ContainsKey("is_service_end")) gv.Instance.IsServiceEnd = (bool)response["is_service_end"];
			// service_last_date is parsed with DateTime.Parse, so the string must be in a format
			// the current culture accepts.
			if (response.ContainsKey("service_last_date")) gv.Instance.ServiceLastDate = System.DateTime.Parse((string)response["service_last_date"]);
			if (response.ContainsKey("information_url")) gv.Instance.InformationUrl = (string)response["information_url"];
			// information_update_time is kept as the raw string, not parsed into a date.
			if (response.ContainsKey("information_update_time")) gv.Instance.InformationUpdateTime = (string)response["information_update_time"];
			if (response.ContainsKey("data_buckup_help_url")) gv.Instance.DataBuckupHelpUrl = (string)response["data_buckup_help_url"];
			// Product keys are turned into strings element by element, so numeric keys are also
			// accepted.
			if (response.ContainsKey("promotion_code_product_key")) gv.Instance.PromotionCodeProductKey = ((List<object>)response["promotion_code_product_key"]).ConvertAll(x => x.ToString());
			// Unlike KeepAliveResponse, which merges into the existing user, login replaces
			// gv.Instance.My outright, and only when the key is there.
			if (response.ContainsKey("user"))
			{
				gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
			}
			if (response.ContainsKey("fever_info"))
			{
				createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
			}
			if (response.ContainsKey("login_bonus"))
			{
				Dictionary<string, object> loginBonus = response["login_bonus"] as Dictionary<string, object>;
				// Same double cast as in KeepAliveResponse: the boxed long is unboxed first, then
				// narrowed to int.
				gv.Instance.LoginBonusDayCount = (int)(long)loginBonus["day_count"];
				gv.Instance.setLoginBonus(loginBonus["bonus_list"] as List<object>);
			}
			if (response.ContainsKey("campaign_login_bonus"))
			{
				gv.Instance.CampaignLoginBonus = new gv.CampaignLoginBonusData(response["campaign_login_bonus"] as Dictionary<string, object>);
			}
			if (response.ContainsKey("fixed_day_login_bonus"))
			{
				gv.Instance.FixedDayLoginBonus = new gv.CampaignLoginBonusData(response["fixed_day_login_bonus"] as Dictionary<string, object>);
			}
			if (response.ContainsKey("invite_info"))
			{
				gv.Instance.InviteInfo = new gv.InviteInfoData(response["invite_info"] as Dictionary<string, object>);
			}
			// Each raid date is optional on its own; a reply with only raid_start_date leaves the
			// earlier end date in place.
			if (response.ContainsKey("raid_start_date"))
			{
				gv.Instance.RaidStartDate = System.DateTime.Parse((string)response["raid_start_date"]);
			}
			if (response.ContainsKey("raid_end_date"))
			{
				gv.Instance.RaidEndDate = System.DateTime.Parse((string)response["raid_end_date"]);
			}
			// add_raid_reward_end_date is a third, separate date and is also parsed with
			// DateTime.Parse.
			if (response.ContainsKey("add_raid_reward_end_date"))
			{
				gv.Instance.AddRaidRewardEndDate = System.DateTime.Parse((string)response["add_raid_reward_end_date"]);
			}
			if (response.ContainsKey("difine_color"))
			{
				// label colour name -> [r, g, b, a]
				gv.Instance.DifineColor = new Dictionary<string, UnityEngine.Color>();
				// The colour map is rebuilt from scratch, so a name dropped from the reply is gone
				// afterwards.
				foreach (KeyValuePair<string, object> color in response["difine_color"] as Dictionary<string, object>)
				{
					List<object> rgba = color.Value as List<object>;
					// Unity's Color takes channels on a 0 to 1 scale, e.g. [1, 0.5, 0, 1] gives
					// opaque orange. A list shorter than four throws ArgumentOutOfRangeException.
					gv.Instance.DifineColor[color.Key] = new UnityEngine.Color(System.Convert.ToSingle(rgba[0]), System.Convert.ToSingle(rgba[1]), System.Convert.ToSingle(rgba[2]), System.Convert.ToSingle(rgba[3]));
				}
			}
			// Without tables, complete runs right away, and the return keeps the update below from
			// running.
			if (!response.ContainsKey("tables"))
			{
				complete();
				return;
			}
			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
			{
				complete();
			});
		}
    }
}
