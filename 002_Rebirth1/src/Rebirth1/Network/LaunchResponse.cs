/*
 * Reads the launch reply's asset bundle map into AssetBundleList, converting each value with
 * Convert.ToInt32, and sets AppleJudging. Missing keys give an empty map and false.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class LaunchResponse : ResponseBase
    {
		public Dictionary<string, int> AssetBundleList { get; set; }

        public bool AppleJudging {get; set;}

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            // The map is rebuilt on each call, so bundles left out of a later reply do not linger.
            AssetBundleList = new Dictionary<string, int>();
            if (response.ContainsKey("asset_bundle"))
            {
                foreach (KeyValuePair<string, object> pair in response["asset_bundle"] as Dictionary<string, object>)
                {
                    // Convert.ToInt32 accepts a long, a double or numeric text; a value outside
                    // the int range throws OverflowException.
                    AssetBundleList[pair.Key] = System.Convert.ToInt32(pair.Value);
                }
            }
            AppleJudging = response.ContainsKey("apple_judging") && (bool)response["apple_judging"];
            complete();
        }
    }
}
