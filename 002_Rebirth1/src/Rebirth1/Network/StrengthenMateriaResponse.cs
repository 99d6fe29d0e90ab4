  /*
   * Applies the reply to a materia strengthening request: optional "user" and "fever_info" entries
   * replace shared state, StrengthenedMateria is built from the required "materia" entry, and
   * complete runs from the callback of RequestHelper.updateTables.
   */
  using Rebirth1.Model;
  using System.Collections.Generic;

  namespace Rebirth1.Network
  {
      public class StrengthenMateriaResponse : ResponseBase
      {
          public StrengthenMateriaResponse()
          {
          }

          public Materia StrengthenedMateria { get; private set; }

          private void createFeverInfoData(Dictionary<string, object> feverInfo)
          {
              // Replaces the stored fever info rather than merging into it.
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
              // Assigned before the tables update starts, so StrengthenedMateria is already set
              // when complete runs.
              StrengthenedMateria = Materia.createMateria(response["materia"] as Dictionary<string, object>);
              RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
              {
                  complete();
              });
          }
      }
  }
