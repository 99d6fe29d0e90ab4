/*
 * Reads the reply's "new_id" string into newId and then calls complete; a missing key throws
 * KeyNotFoundException before complete runs.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GetInheritUniqueIdResponse : ResponseBase
    {
        public string newId { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            newId = (string)response["new_id"];
            complete();
        }
    }
}
