/*
 * Applies an over-limit bike reply. It replaces gv.Instance.My, sets gv.Instance.IsGreatSuccess
 * from "quality" and refreshes fever info when "fever_time" is present. It takes the first entry
 * of "over_limit_bike" as OverLimitBike, then passes "tables" to RequestHelper.updateTables and
 * calls complete from that call's callback.
 */
using System.Collections.Generic;


namespace Rebirth1.Network
{
    public class OverLimitBikeResponse : ResponseBase
    {
        public Model.Bike OverLimitBike { get; set; }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
            gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            gv.Instance.My = new gv.User((Dictionary<string, object>)response["user"]);
            // Only a quality of exactly 1 counts, e.g. 1 gives true while 0 or 2 give false; the
            // value must be a boxed long.
            gv.Instance.IsGreatSuccess = (long)response["quality"] == 1;

            // Fever data here comes from the "fever_time" key.
            if (response.ContainsKey("fever_time"))
            {
                createFeverInfoData((Dictionary<string, object>)response["fever_time"]);
            }

            List<object> overLimitBike = (List<object>)response["over_limit_bike"];
            // Only element 0 is used; an empty array throws ArgumentOutOfRangeException.
            OverLimitBike = Model.Bike.createBike((Dictionary<string, object>)overLimitBike[0]);

            Dictionary<string, object> tables = (Dictionary<string, object>)response["tables"];
            RequestHelper.updateTables(tables, new CommitBarrier.CompleteCallback(() =>
            {
                complete();
            }));
        }
    }
}
