using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class LaunchResponse : ResponseBase
    {
		public Dictionary<string, int> AssetBundleList { get; set; }

        /// <summary>
        /// Holds the flag exactly as the server sends it.
        /// </summary>
        public bool AppleJudging {get; set;}
    }
}
