/*
 * Applies a periodic keep-alive reply to gv.Instance. It merges the reply's user into the current
 * one with updateKeepAlive instead of replacing it, and rebuilds fever info. It updates login
 * bonuses, invite info, ranking event data and the raid rate-up window when those are present. It
 * always queues a server_time config row, then runs that SQL either after
 * RequestHelper.updateTables reports done or at once when there are no tables, and calls complete
 * last.
 */
using System;
using System.Collections.Generic;

using Model = Rebirth1.Model;
using CommitBarrier = Rebirth1.Network.CommitBarrier;

using UnityLibs;

namespace Rebirth1.Network
{
    public class KeepAliveResponse : Rebirth1.Network.ResponseBase
    {
        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
            gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            // "user" and "fever_info" are required; a missing one throws KeyNotFoundException
            // before any SQL is queued.
            gv.User keepAliveUser = new gv.User((Dictionary<string, object>)response["user"]);

            // gv.Instance.My must already exist, because it is updated in place from this
            // temporary user.
            gv.Instance.My.updateKeepAlive(keepAliveUser);

            createFeverInfoData((Dictionary<string, object>)response["fever_info"]);

            var sql = new List<string>();
            // Unlike GetMissionResponse, the time row is queued on every keep-alive, with no sync
            // flag check.
            Model.Config serverTimeConfig = Model.Config.createConfig("server_time", gv.Instance.Now.ServerTimeString());
            sql.Add(SqlBuilder.replace(serverTimeConfig.TableName, serverTimeConfig.serialize().ToArray(), null));

            if (response.ContainsKey("login_bonus"))
            {
                Dictionary<string, object> loginBonus = response["login_bonus"] as Dictionary<string, object>;
                // day_count arrives as a boxed long and is narrowed to int; the double cast is
                // needed because unboxing straight to int would throw.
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
                gv.Instance.InviteInfo = new gv.InviteInfoData((Dictionary<string, object>)response["invite_info"]);
            }

            if (response.ContainsKey("ranking_event_info"))
            {
                var rankingEventInfo = response["ranking_event_info"] as Dictionary<string, object>;
                gv.Instance.RankingEventData = new gv.RankingEventInfo(rankingEventInfo);
                // An announced result stays to show until the result screen takes it (RankingResult clears the flag); a later reply that no longer announces it leaves it.
                gv.Instance.IsResultAnnouncement |= gv.Instance.RankingEventData.IsResultAnnouncement;

                // Only this block sets the bonus time, so a reply without ranking info leaves the
                // previous bonus start and length in place.
                gv.Instance.BonusTimeStartDate = DateTime.Parse((string)rankingEventInfo["bonus_time_start_date"]);
                // bonus_time is a count of seconds, e.g. 3600 gives a one-hour TimeSpan.
                gv.Instance.BonusTime = TimeSpan.FromSeconds((long)rankingEventInfo["bonus_time"]);
            }

            // Missing rate-up dates give a start of DateTime.MaxValue and an end of
            // DateTime.MinValue, so the start lies after the end.
            gv.Instance.RaidEnconterRateUpStartDate = response.ContainsKey("raid_encounter_rate_up_start_date") ? DateTime.Parse((string)response["raid_encounter_rate_up_start_date"]) : DateTime.MaxValue;
            gv.Instance.RaidEnconterRateUpEndDate = response.ContainsKey("raid_encounter_rate_up_end_date") ? DateTime.Parse((string)response["raid_encounter_rate_up_end_date"]) : DateTime.MinValue;

            List<string> executeSql = sql;

            if (response.ContainsKey("tables"))
            {
                Dictionary<string, object> tableData = (Dictionary<string, object>)response["tables"];
                // The time row is written only after the table update's callback, the same order
                // GetMissionResponse uses.
                RequestHelper.updateTables(tableData, new CommitBarrier.CompleteCallback(() =>
                {
                    Database.Instance.execute(executeSql, () =>
                    {
                        complete();
                    });

                }));
            }
            else
            {
                // Without tables, the single time row runs at once.
                Database.Instance.execute(executeSql, () =>
                {
                    complete();
                });
            }
        }
    }
}
