  using Rebirth1.DTO;
  using Rebirth1.Model;
  using Rebirth1.Util;
  using System.Collections.Generic;
  using UnityLegacyPay.Network;
  using UnityLegacyPay.Util;

  namespace Rebirth1.Network
  {
      /// <summary>
      /// Holds the strengthened materia and refreshes the shared fever-time state.
      /// </summary>
      public class StrengthenMateriaResponse : ResponseBase
      {
          public StrengthenMateriaResponse()
          {
          }

          public Materia StrengthenedMateria { get; private set; }

          private void createFeverInfoData(Dictionary<string, object> feverInfo)
          {
              UniqueComponent<gv>.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
          }
      }
  }
