/*
 * Handles a successful materia-equip reply by replacing the global user when one is sent and then
 * applying the reply's tables, calling complete only after the table update finishes.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeEquipMateriaResponse : ResponseBase
    {
        public ChangeEquipMateriaResponse() : base() { }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            if (response.ContainsKey("user"))
            {
                UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as DCEntry);
            }

            // tables is read without a key check, so a reply lacking it throws.
            RequestHelper.updateTables(response["tables"] as DCEntry, delegate()
                                       {
                complete();
            });                                    
        }
    }
}
