/*
 * Applies the server reply to character creation onto gv.Instance: user, fever info, first mission
 * id and the three login bonus blocks, each only when its key is present. It then clears the
 * explanation flags for the first seven GameSetting.Menu values and runs the collected SQL through
 * Database.Instance.execute. In that callback it updates tables if they were sent, then calls
 * complete. createConfig is a separate public helper that appends statements from
 * SqlBuilder.replace to a list the caller supplies.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network
{
    public class CreateCharacterResponse : ResponseBase
    {
        public CreateCharacterResponse()
        {
        }

        /// <summary>
        /// Every key/value pair of every dictionary in configList becomes one Config row and one
        /// statement. For example, two dictionaries with three keys each add six entries to sql.
        /// Values go in as their ToString text, so a null value throws NullReferenceException.
        /// </summary>
        public void createConfig(List<string> sql, List<object> configList)
        {
            foreach (var config in configList)
            {
                var configDic = config as Dictionary<string, object>;
                foreach (var pair in configDic)
                {
                    var configModel = Config.createConfig(pair.Key, pair.Value.ToString());
                    sql.Add(SqlBuilder.replace(configModel.TableName, configModel.serialize().ToArray(), null));
                }
            }
        }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
            gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            var sql = new List<string>();

            if (response.ContainsKey("user"))
            {
                gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
            }

            if (response.ContainsKey("fever_info"))
            {
                this.createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
            }

            if (response.ContainsKey("first_mission_id"))
            {
                gv.Instance.FirstMissionId = response["first_mission_id"].ToString();
            }

            if (response.ContainsKey("login_bonus"))
            {
                var login_bonus = response["login_bonus"] as Dictionary<string, object>;
                // The day count is unboxed as long and only then narrowed to int. A boxed long
                // cannot be unboxed straight to int; that cast would throw InvalidCastException.
                gv.Instance.LoginBonusDayCount = (int)((long)login_bonus["day_count"]);
                gv.Instance.setLoginBonus(login_bonus["bonus_list"] as List<object>);
            }

            if (response.ContainsKey("campaign_login_bonus"))
            {
                gv.Instance.CampaignLoginBonus = new gv.CampaignLoginBonusData(response["campaign_login_bonus"] as Dictionary<string, object>);
            }

            if (response.ContainsKey("fixed_day_login_bonus"))
            {
                // The campaign bonus and the fixed-day bonus are parsed with the same
                // gv.CampaignLoginBonusData type but stored in separate fields.
                gv.Instance.FixedDayLoginBonus = new gv.CampaignLoginBonusData(response["fixed_day_login_bonus"] as Dictionary<string, object>);
            }

            // i runs from 0 through 6 inclusive, so seven Menu values are reset to false; any menu
            // values past those keep their flags.
            for (var i = 0; i <= 6; i++)
            {
                GameSetting.ExplanationMenu[(GameSetting.Menu)i] = false;
            }

            // The tables update is nested in the database callback, so it starts only after
            // execute reports completion. Either branch calls complete exactly once.
            Database.Instance.execute(sql, delegate ()
            {
                if (response.ContainsKey("tables"))
                {
                    RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate ()
                    {
                        complete();
                    });
                }
                else
                {
                    complete();
                }
            });
        }
    }
}
