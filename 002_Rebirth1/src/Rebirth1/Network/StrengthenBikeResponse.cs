  using Rebirth1.DTO;
  using Rebirth1.Model;
  using Rebirth1.Util;
  using System.Collections.Generic;
  using UnityLegacyPay.Network;
  using UnityLegacyPay.Util;

  namespace Rebirth1.Network
  {
      /// <summary>
      /// Holds the bike returned after strengthening and refreshes the shared fever-time state.
      /// </summary>
      public class StrengthenBikeResponse : ResponseBase
      {
          public StrengthenBikeResponse()
          {
          }

          public Bike StrengthenedBike { get; private set; }

          private void createBikeData(Dictionary<string, object> bikeData)
          {
              // StrengthenedBike must be non-null for the log line that follows.
              StrengthenedBike = Bike.createBike(bikeData);
              Logger.info(string.Format("ID : {0} NAME : {1}", StrengthenedBike.Id, StrengthenedBike.Name));
          }

          private void createFeverInfoData(Dictionary<string, object> feverInfo)
          {
              UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
          }
      }
  }
