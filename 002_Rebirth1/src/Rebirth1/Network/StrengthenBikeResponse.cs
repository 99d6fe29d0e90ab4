  /*
   * Applies the reply to a bike strengthening request: success replaces gv.Instance.My and the
   * shared fever info when their keys are present, builds StrengthenedBike from "bike", then
   * passes "tables" to RequestHelper.updateTables and calls complete from its callback.
   */
  using Rebirth1.Model;
  using System.Collections.Generic;

  namespace Rebirth1.Network
  {
      public class StrengthenBikeResponse : ResponseBase
      {
          public StrengthenBikeResponse()
          {
          }

          public Bike StrengthenedBike { get; private set; }

          private void createBikeData(Dictionary<string, object> bikeData)
          {
              StrengthenedBike = Bike.createBike(bikeData);
              // Logged at Info, so it is dropped at Logger's default Warning threshold.
              Logger.info(string.Format("ID : {0} NAME : {1}", StrengthenedBike.Id, StrengthenedBike.Name));
          }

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
              // "bike" and "tables" are read with the indexer, so a reply missing either throws
              // KeyNotFoundException and complete is never called.
              createBikeData(response["bike"] as Dictionary<string, object>);
              RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
              {
                  complete();
              });
          }
      }
  }
