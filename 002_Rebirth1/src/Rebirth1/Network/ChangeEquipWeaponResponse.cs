/*
 * Handles a successful weapon-equip reply: replaces the global user, exposes the first
 * equip_weapon entry as NewWeapon, and commits every entry of that list through a WeaponCommitter
 * before calling complete.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeEquipWeaponResponse : ResponseBase
    {
        public ChangeEquipWeaponResponse() : base() { }

        public Rebirth1.Model.Weapon NewWeapon;

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as DCEntry);

            List<object> list =response["equip_weapon"]as List<object>;
            // Only list[0] becomes NewWeapon; an empty equip_weapon list throws
            // ArgumentOutOfRangeException here, before the committer runs.
            NewWeapon = Rebirth1.Model.Weapon.createWeapon(list[0]as DCEntry);
            Logger.info(string.Format("装備後の武器ID : {0}", this.NewWeapon.Id));

            WeaponCommitter weaponCommiter = new WeaponCommitter();
            RequestHelper.updateTable(weaponCommiter, list, 
                                      delegate()
                                      {
                complete();
            });
        }
    }
}
