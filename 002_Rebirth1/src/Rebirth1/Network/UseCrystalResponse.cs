  using Rebirth1.DTO;
  using Rebirth1.Model;
  using Rebirth1.Util;
  using System.Collections.Generic;
  using UnityLegacyPay.Network;
  using UnityLegacyPay.Util;

  namespace Rebirth1.Network
  {
      /// <summary>
      /// Refreshes the shared fever-time state after a crystal is used.
      /// </summary>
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
      }
  }
