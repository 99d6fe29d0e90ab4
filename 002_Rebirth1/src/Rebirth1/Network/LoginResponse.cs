using System.Collections.Generic;

using CommitBarrier = Rebirth1.Network.CommitBarrier;

using UnityLibs;

namespace Rebirth1.Network
{
	public class LoginResponse : ResponseBase
	{
		/// <summary>
		/// The numeric values must match what the server sends for the user state.
		/// </summary>
		public enum UserState
        {
            None = 0,
            Newer = 1,
            Unstarted_Tutorial = 2,
            Tutorial = 3,
            Created = 4
        }
        
        public UserState State { get; set; }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
	        gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }

		public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
		{
			gv.Instance.SessionId = (string)response["session_id"];
			State = (UserState)(int)(long)response["user_state"];
			// The keep-alive interval is set once per login; RegularHttpRequest counts it from here.
			if (response.ContainsKey("keep_alive_second"))
			{
				gv.Instance.KeepAliveSecond = System.Convert.ToSingle(response["keep_alive_second"]);
				if (null != UniqueComponent<RegularHttpRequest>.Instance)
				{
					UniqueComponent<RegularHttpRequest>.Instance.setInterval(gv.Instance.KeepAliveSecond);
				}
			}
			// The game's settings come once a login, one key each (the fever span before the fever info, which reads it).
			if (response.ContainsKey("one_recover_gasoline_time")) gv.Instance.OneRecoverGasolineTime = (long)response["one_recover_gasoline_time"];
			if (response.ContainsKey("recover_gasoline_gem")) gv.Instance.RecoverGasolineGem = (long)response["recover_gasoline_gem"];
			if (response.ContainsKey("recover_supporter_gem")) gv.Instance.RecoverSupporterGem = (long)response["recover_supporter_gem"];
			if (response.ContainsKey("continue_mission_gem")) gv.Instance.ContinueMissionGem = (long)response["continue_mission_gem"];
			if (response.ContainsKey("fever_time_span")) gv.Instance.FeverTimeSpan = (int)(long)response["fever_time_span"];
			if (response.ContainsKey("mako_compose_support_item_id")) gv.Instance.MakoComposeSupportItemId = ((List<object>)response["mako_compose_support_item_id"]).ConvertAll(x => x.ToString());
			if (response.ContainsKey("mako_compose_support_item_asset_name")) gv.Instance.MakoComposeSupportItemAssetName = ((List<object>)response["mako_compose_support_item_asset_name"]).ConvertAll(x => x.ToString());
			if (response.ContainsKey("mako_compose_support_item_rarity")) gv.Instance.MakoComposeSupportItemRarity = ((List<object>)response["mako_compose_support_item_rarity"]).ConvertAll(x => (GameEnum.Rarity)(long)x);
			if (response.ContainsKey("mako_compose_support_item_rank")) gv.Instance.MakoComposeSupportItemRank = ((List<object>)response["mako_compose_support_item_rank"]).ConvertAll(x => (long)x);
			if (response.ContainsKey("mako_release_tool_name")) gv.Instance.MakoReleaseToolName = (string)response["mako_release_tool_name"];
			if (response.ContainsKey("mako_release_tool_asset_name")) gv.Instance.MakoReleaseToolAssetName = (string)response["mako_release_tool_asset_name"];
			if (response.ContainsKey("mako_release_tool_rarity")) gv.Instance.MakoReleaseToolRarity = (GameEnum.Rarity)(long)response["mako_release_tool_rarity"];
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
