/*
 * Toggles the protected flag of the friend given to the constructor once the reply's tables have
 * been applied.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeFavoriteFriendResponse : ResponseBase
    {
        public ChangeFavoriteFriendResponse(Rebirth1.Model.Friend targetFriend) : base()
        {
            this.TargetFriend = targetFriend;
        }

        public Rebirth1.Model.Friend TargetFriend { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            RequestHelper.updateTables(response["tables"] as DCEntry,
                                       delegate()
                                       {
                // The new value is the inverse of the local one, not read from the reply, so each
                // call to success flips it again.
                this.TargetFriend.IsProtected = !this.TargetFriend.IsProtected;
                complete();
            });
        }
    }
}
