/*
 * Handles a successful icon change: replaces the global user when sent, turns each user_icon entry
 * into a replace statement on that icon's table, and runs all statements in one
 * Database.Instance.execute call before complete.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeUserIconResponse : ResponseBase
    {
        public ChangeUserIconResponse() : base() { }

        /// <summary>
        /// Appends one statement per entry in list order; the foreach casts each element to the
        /// dictionary type, so a null list or a non-dictionary element throws.
        /// </summary>
        public void createUserIconData(List<string> sql, List<object> userIconList)
        {
            foreach (DCEntry entry in userIconList)
            {
                Rebirth1.Model.UserIcon userIcon = Rebirth1.Model.UserIcon.createUserIcon(entry);
                sql.Add(UnityLibs.SqlBuilder.replace(userIcon.TableName, userIcon.serialize().ToArray()));
            }
        }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            List<string> sql = new List<string>();

            if (response.ContainsKey("user"))
            {
                UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as DCEntry);
            }

            if (response.ContainsKey("user_icon"))
            {
                createUserIconData(sql, response["user_icon"] as List<object>);
            }

            Database.Instance.execute(sql, 
                delegate()
                {
                    complete();
                });
                                      
        }
    }
}
