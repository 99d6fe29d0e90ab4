/*
 * Toggles the protected flag of the weapon given to the constructor after the reply's tables are
 * applied, then stores that weapon as the global CustomSelectedWeapon before calling complete.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeFavoriteWeaponResponse : ResponseBase
    {
        public ChangeFavoriteWeaponResponse(Rebirth1.Model.Weapon targetWeapon) : base()
        {
            this.TargetWeapon = targetWeapon;
        }

                                          /// <summary>
                                          /// Private, so unlike the bike and friend responses the
                                          /// target cannot be read back from outside after
                                          /// construction.
                                          /// </summary>
                                          private Rebirth1.Model.Weapon TargetWeapon { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            RequestHelper.updateTables(response["tables"] as DCEntry,
                                       delegate()
                                       {
                this.TargetWeapon.Protected = !this.TargetWeapon.Protected;
                UniqueComponent<gv>.Instance.CustomSelectedWeapon= this.TargetWeapon;           
                complete();
            });
        }
    }
}
