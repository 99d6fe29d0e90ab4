/*
 * Applies a weapon compose reply. It replaces gv.Instance.My and fever info when they are present,
 * builds the resulting weapon into Result through Model.Weapon.createWeapon and logs its id and
 * name. It then hands "tables" to RequestHelper.updateTables and calls complete from that call's
 * callback.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class MakoComposeWeaponResponse : ResponseBase
    {
        public Model.Weapon Result { get; set; }

        private void createWeaponData(Dictionary<string, object> weaponData)
        {
            this.Result = Model.Weapon.createWeapon(weaponData);

            // Result is read right after creation, so createWeapon must return a non-null weapon.
            Logger.info(string.Format("ID : {0} NAME : {1}", this.Result.Id, this.Result.Name)); 
        }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
	        gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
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
            // The weapon is built before the table update, so Result is ready when complete runs;
            // a missing "weapon" key throws here.
            createWeaponData(response["weapon"] as Dictionary<string, object>);
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
