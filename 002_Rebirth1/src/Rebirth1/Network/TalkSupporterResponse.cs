  /*
   * Applies the reply to a supporter talk: it always replaces the shared user from "user", then
   * updates "tables" and calls complete from that callback.
   */
  using Rebirth1.Model;
  using System.Collections.Generic;

  namespace Rebirth1.Network
  {
      public class TalkSupporterResponse : ResponseBase
      {
          public TalkSupporterResponse()
          {
          }

          public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
          {
              // Unlike the other handlers, "user" is required here.
              UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);

              Dictionary<string, object> tables = response["tables"] as Dictionary<string, object>;
              RequestHelper.updateTables(tables, delegate()
              {
                  complete();
              });
          }
      }
  }
