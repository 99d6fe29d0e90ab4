  /*
   * Applies the reply to a weapon strengthening request: optional "user" and "fever_info" entries
   * replace shared state, Result is built from the required "weapon" entry and logged, and
   * complete runs from the callback of RequestHelper.updateTables.
   */
  using Rebirth1.Model;
  using System.Collections.Generic;

  namespace Rebirth1.Network
  {
      public class StrengthenWeaponResponse : ResponseBase
      {
          public StrengthenWeaponResponse()
          {
          }

          /// <summary>
          /// Set by createWeaponData during success and read by callers once complete has run.
          /// </summary>
          public Weapon Result { get; set; }

          private void createWeaponData(Dictionary<string, object> weaponData)
          {
              Result = Weapon.createWeapon(weaponData);
              // Logged at Info, so it is dropped under Logger's default Warning level.
              Logger.info(string.Format("ID : {0} NAME : {1}", Result.Id, Result.Name));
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
              createWeaponData(response["weapon"] as Dictionary<string, object>);
              // "tables" is required; without it the indexer throws and complete is not called.
              RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
              {
                  complete();
              });
          }
      }
  }
