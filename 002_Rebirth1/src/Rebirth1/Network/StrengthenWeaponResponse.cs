  using Rebirth1.DTO;
  using Rebirth1.Model;
  using Rebirth1.Util;
  using System.Collections.Generic;
  using UnityLegacyPay.Network;
  using UnityLegacyPay.Util;

  namespace Rebirth1.Network
  {
      /// <summary>
      /// Holds the strengthened weapon and refreshes the shared fever-time state.
      /// </summary>
      public class StrengthenWeaponResponse : ResponseBase
      {
          public StrengthenWeaponResponse()
          {
          }

          public Weapon Result { get; set; }

          private void createWeaponData(Dictionary<string, object> weaponData)
          {
              // Result must be non-null for the log line that follows.
              Result = Weapon.createWeapon(weaponData);
              Logger.info(string.Format("ID : {0} NAME : {1}", Result.Id, Result.Name));
          }

          private void createFeverInfoData(Dictionary<string, object> feverInfo)
          {
              UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
          }
      }
  }
