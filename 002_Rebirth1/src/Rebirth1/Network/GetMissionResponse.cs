/*
 * Finishes a mission-list reply in two stages. First it queues a server_time config row, but only
 * if gv.Instance.IsLastLoginSync was already true; otherwise it just sets that flag. Then, if the
 * reply has "tables", it hands them to RequestHelper.updateTables and runs the queued SQL from
 * that call's callback. During an early forced tutorial it also copies the mission matching
 * gv.Instance.FirstMissionId into gv.Instance.MissionData. complete fires only after
 * Database.Instance.execute reports back.
 */
using System.Collections.Generic;

using UnityLibs;

using CommitBarrier = Rebirth1.Network.CommitBarrier;

namespace Rebirth1.Network
{
    public class GetMissionResponse : ResponseBase
    {
        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            var sql = new List<string>();

            // While the flag is true, each call adds a replace statement built by
            // SqlBuilder.replace for the server_time row. While it is false, the call writes no
            // row and only sets the flag, so sql can be empty and execute still runs to reach
            // complete.
            if (gv.Instance.IsLastLoginSync)
            {
                var serverTime = Model.Config.createConfig("server_time", gv.Instance.Now.ServerTimeString());
                sql.Add(SqlBuilder.replace(serverTime.TableName, serverTime.serialize().ToArray(), null));
            }
            else
            {
                gv.Instance.IsLastLoginSync = true;
            }

            if (response.ContainsKey("tables"))
            {
                RequestHelper.updateTables((Dictionary<string, object>)response["tables"], new CommitBarrier.CompleteCallback(() =>
                {
                    // The first mission is captured only during a forced tutorial that has not
                    // passed the prologue mission (PrologueStart) and has a FirstMissionId.
                    if(gv.Instance.My.Tutorial.IsForce && gv.Instance.My.Tutorial.ForceProgress <= GameEnum.TutorialForceProgress.PrologueStart && !string.IsNullOrEmpty(gv.Instance.FirstMissionId))
                    {
                        var table = (Dictionary<string, object>)response["tables"];
                        
                        // Only the first mission_progress entry is searched: the outer break after
                        // the inner loop stops after one entry whether or not a match was found.
                        foreach (Dictionary<string, object> prog in (List<object>)table["mission_progress"])
                        {
                            foreach(Dictionary<string, object> data in (List<object>)prog["mission"])
                            {
                                var mission = new Model.Mission(data);
                                // A mission is built for every row until the id matches; without a
                                // match MissionData keeps its earlier value.
                                if (mission.Id == gv.Instance.FirstMissionId)
                                {
                                    gv.Instance.MissionData = mission;
                                    break;
                                }
                            }

                            break;
                        }
                    }

                    // The SQL runs inside the updateTables callback, so the time row is written
                    // only after the table update reports done.
                    Database.Instance.execute(sql, () =>
                    {
                        complete();
                    });
                }));
            }
            else
            {
                // Without tables, the queued SQL, which may be empty, runs at once.
                Database.Instance.execute(sql, () =>
                {
                    complete();
                });
            }
        }
    }
}
