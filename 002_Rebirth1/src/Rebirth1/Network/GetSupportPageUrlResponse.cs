/*
 * Reads "support_page_url" into SupportPageUrl and saves it in PlayerPrefs under "support_url"
 * before calling complete, so the URL is still there after a restart.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GetSupportPageUrlResponse : ResponseBase
    {
        public string SupportPageUrl { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            SupportPageUrl = (string)response["support_page_url"];
            // LoginRequest reports the cache as deleted while this key is missing.
            UnityEngine.PlayerPrefs.SetString("support_url", SupportPageUrl);
            complete();
        }
    }
}
