/*
 * Toggles the protected flag of a caller-supplied bike after the reply's tables are applied. The
 * bike is fixed in the constructor, and success inverts its current Protected value inside the
 * updateTables callback, just before complete.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeFavoriteBikeResponse : ResponseBase
    {
        public ChangeFavoriteBikeResponse(Rebirth1.Model.Bike targetBike) : base()
        {
            this.TargetBike = targetBike;
        }

        public Rebirth1.Model.Bike TargetBike { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {

            RequestHelper.updateTables(response["tables"] as DCEntry,
                                       delegate()
                                       {
                this.TargetBike.Protected = !this.TargetBike.Protected;
                complete();
            });

        }
    }
}
