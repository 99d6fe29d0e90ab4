  /*
   * Applies the reply to crystal use: optional "user", "fever_info" and "success" entries update
   * shared state and GreatSuccessProb, then "tables" is updated and complete runs from its
   * callback.
   */
  using Rebirth1.Model;
  using System.Collections.Generic;

  namespace Rebirth1.Network
  {
      public class UseCrystalResponse : ResponseBase
      {
          public UseCrystalResponse()
          {
          }

          public int GreatSuccessProb { get; set; }

          private void createFeverInfoData(Dictionary<string, object> feverInfo)
          {
              UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
          }

          public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
          {
              if (response.ContainsKey("user"))
              {
                  gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
              }
              if (response.ContainsKey("fever_info"))
              {
                  createFeverInfoData(response["fever_info"] as Dictionary<string, object>);
              }
              if (response.ContainsKey("success"))
              {
                  // The value goes through ToString and int.Parse, so 30 or "30" both give 30,
                  // while a fractional value such as 0.5 throws FormatException; without the key,
                  // the value stays 0 on a new object.
                  GreatSuccessProb = int.Parse(response["success"].ToString());
              }
              RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
              {
                  complete();
              });
          }
      }
  }
