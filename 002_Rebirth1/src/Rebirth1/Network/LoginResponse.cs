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
			if (response.ContainsKey("raid_start_date"))
			{
				gv.Instance.RaidStartDate = System.DateTime.Parse((string)response["raid_start_date"]);
			}
			if (response.ContainsKey("raid_end_date"))
			{
				gv.Instance.RaidEndDate = System.DateTime.Parse((string)response["raid_end_date"]);
			}
			if (response.ContainsKey("add_raid_reward_end_date"))
			{
				gv.Instance.AddRaidRewardEndDate = System.DateTime.Parse((string)response["add_raid_reward_end_date"]);
			}
			if (response.ContainsKey("difine_color"))
			{
				// label colour name -> [r, g, b, a]
				gv.Instance.DifineColor = new Dictionary<string, UnityEngine.Color>();
				foreach (KeyValuePair<string, object> color in response["difine_color"] as Dictionary<string, object>)
				{
					List<object> rgba = color.Value as List<object>;
					gv.Instance.DifineColor[color.Key] = new UnityEngine.Color(System.Convert.ToSingle(rgba[0]), System.Convert.ToSingle(rgba[1]), System.Convert.ToSingle(rgba[2]), System.Convert.ToSingle(rgba[3]));
				}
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
