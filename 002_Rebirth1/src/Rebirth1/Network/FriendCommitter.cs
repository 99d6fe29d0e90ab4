/*
 * Mirrors user_friend rows. Friend.createFriend turns a row into one replace statement, and a row
 * flagged as deleted becomes a delete keyed on id.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class FriendCommitter : CommitterBase{
        public FriendCommitter():base(){
        }

        #region ICommitter

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // The whole row is handed to the model factory, and the returned list always holds
            // exactly one statement.
            Friend friend = Friend.createFriend(data);

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(friend.TableName, friend.serialize().ToArray()));

            return sqlList;
        }

        /// <summary>
        /// Createes the delete sql.
        /// </summary>
        /// <returns>The delete sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sqlList = new List<string>();

            // id must be present and boxed as a long. A missing key or another numeric type throws
            // before any SQL is executed.
            sqlList.Add(SqlBuilder.delete(new Friend().TableName, new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
