/*
 * Applies a bike compose reply. It replaces gv.Instance.My and fever info when they are present,
 * builds the resulting bike into Result through Model.Bike.createBike and logs its id and name. It
 * then hands "tables" to RequestHelper.updateTables and calls complete from that call's callback.
 * "bike" and "tables" are read without a presence check.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class MakoComposeBikeResponse : ResponseBase
    {
        /// <summary>
        /// The private setter means only createBikeData, during success, fills Result.
        /// </summary>
        public Model.Bike Result { get; private set; }

        private void createBikeData(Dictionary<string, object> bikeData)
        {
            this.Result = Model.Bike.createBike(bikeData);

            // The log line reads Result, so createBike must return a non-null bike here.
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
            // The bike is built before the table update, so Result is set by the time complete
            // runs.
            createBikeData(response["bike"] as Dictionary<string, object>);
            RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
            {
                complete();
            });
        }
    }
}
