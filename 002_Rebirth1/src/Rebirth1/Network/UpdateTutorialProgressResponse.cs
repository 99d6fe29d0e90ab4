  /*
   * Applies the reply to a tutorial progress update: replaces gv.Instance.My when "user" is
   * present, then updates the required "tables" and calls complete from the callback.
   */
  using System.Collections.Generic;
  using Rebirth1.Model;

  namespace Rebirth1.Network
  {
      public class UpdateTutorialProgressResponse : ResponseBase
      {
          public UpdateTutorialProgressResponse()
          {
          }

          public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
          {
              if (response.ContainsKey("user"))
              {
                  gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
              }
              // A missing "tables" entry throws before complete runs.
              RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
              {
                  complete();
              });
          }
      }
  }
