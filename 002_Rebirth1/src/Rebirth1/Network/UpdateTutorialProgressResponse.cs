  using Rebirth1.DTO;
  using Rebirth1.Model;
  using Rebirth1.Util;
  using UnityLegacyPay.Network;
  using UnityLegacyPay.Util;

  namespace Rebirth1.Network
  {
      /// <summary>
      /// Carries no data of its own, so the base response handling applies.
      /// </summary>
      public class UpdateTutorialProgressResponse : ResponseBase
      {
          public UpdateTutorialProgressResponse()
          {
          }
      }
  }
