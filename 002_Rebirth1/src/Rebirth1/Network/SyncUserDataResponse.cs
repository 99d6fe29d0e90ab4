  /*
   * Syncs local data with the reply: unless this is the first sync, a "server_time" config row
   * holding UniqueComponent<gv>.Instance.Now is queued, then tables are updated when present, and
   * the queued statements run before complete.
   */
  using Rebirth1.Model;
  using System.Collections.Generic;
  using Rebirth1.Network;
  using UnityLibs;

  namespace Rebirth1.Network
  {
      public class SyncUserDataResponse : ResponseBase
      {
          public SyncUserDataResponse()
          {
          }

          public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
          {
              List<string> sql = new List<string>();

              // On the first call IsLastLoginSync is false, so nothing is queued and the flag
              // flips; only later calls store the server time.
              if (UniqueComponent<gv>.Instance.IsLastLoginSync)
              {
                  Config model = Config.createConfig("server_time", UniqueComponent<gv>.Instance.Now.ServerTimeString());
                  sql.Add(SqlBuilder.replace(model.TableName, model.serialize().ToArray(), null));
              }
              else
              {
                  UniqueComponent<gv>.Instance.IsLastLoginSync = true;
              }

              if (!response.ContainsKey("tables"))
              {
                  Database.Instance.execute(sql, delegate()
                  {
                      complete();
                  });
                  return;
              }

              // Tables are updated before the statements execute.
              RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
              {
                  Database.Instance.execute(sql, delegate()
                  {
                      complete();
                  });
              });
          }
      }
  }
