/*
 * Replaces the shared OtherUserList with a fresh list holding one gv.OtherUser per other_users
 * entry, then calls complete at once without updating tables. An empty list leaves OtherUserList
 * empty rather than null.
 */
using System.Collections.Generic;
using System.Xml.Schema;

namespace Rebirth1.Network
{
	public class SearchUserResponse : ResponseBase
	{
		public SearchUserResponse()
		{
		}

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
		        Dictionary<string, object> response)
		{
			List<object> userList = response["other_users"] as List<object>;

			UniqueComponent<gv>.Instance.OtherUserList = new List<gv.OtherUser>();

			foreach (Dictionary<string, object> userData in userList) {
				gv.OtherUser userInfo = new gv.OtherUser(userData);
				UniqueComponent<gv>.Instance.OtherUserList.Add(userInfo);
			}

			complete();
		}
	}
}
