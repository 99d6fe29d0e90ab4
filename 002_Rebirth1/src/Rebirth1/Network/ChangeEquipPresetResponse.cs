/*
 * Handles a successful preset-equip reply by rebuilding the global user from its required user
 * entry and completing at once, with no table update or database call.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeEquipPresetResponse : ResponseBase
    {
        public ChangeEquipPresetResponse() : base() { }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as DCEntry);

            complete();
        }
    }
}
