/*
 * Applies a serial-code reply. It turns "get_gifts" into Model.Gift objects in getGifts, replaces
 * gv.Instance.My from "user", then hands "tables" to RequestHelper.updateTables and calls complete
 * from that call's callback.
 */
using System.Collections.Generic;

using Model = Rebirth1.Model;
using CommitBarrier = Rebirth1.Network.CommitBarrier;

namespace Rebirth1.Network
{
    public class InputSerialCodeResponse : ResponseBase
    {
		public List<Model.Gift> getGifts { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            DebugUtils.Assert(response.ContainsKey("get_gifts"));
		
		    this.getGifts = new List<Model.Gift>();
		    // Even without the assert, a missing "get_gifts" throws KeyNotFoundException here.
		    List<object> aryGetGift = (List<object>)response["get_gifts"];
		    foreach (Dictionary<string, object> getGift in aryGetGift)
		    {
			    getGifts.Add(Model.Gift.createGift(getGift));
		    }

            // Gifts are parsed before the user is replaced, so a bad gift entry throws while
            // gv.Instance.My is still untouched.
            gv.Instance.My = new gv.User((Dictionary<string, object>)response["user"]);

            Dictionary<string, object> tableData = (Dictionary<string, object>)response["tables"];
            RequestHelper.updateTables(tableData, new CommitBarrier.CompleteCallback(() =>
            {
                complete();
            }));
        }
    }
}
