/*
 * Copies the reply's "product_id" and "developer_payload" strings into properties and then calls
 * complete; a missing key throws, and a non-string value fails the cast.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GetDeveloperPayloadResponse : ResponseBase
    {
        public string ProductId { get; set; }
        public string DeveloperPayload { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            ProductId = (string)response["product_id"];
            DeveloperPayload = (string)response["developer_payload"];
            complete();
        }
    }
}
