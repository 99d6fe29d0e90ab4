/*
 * Mirrors user_friend_request rows. Updates become one replace statement from
 * FriendRequest.createFriendRequest, and deletions become a delete keyed on id.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class FriendRequestCommitter : CommitterBase{
        public FriendRequestCommitter():base(){
        }

        #region ICommitter

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // Every updated row writes a warning-level log entry, so a batch of N requests logs N
            // warnings while its SQL is built.
            Logger.warning("FriendRequestCommitter::createUpdateSql");
            Rebirth1.Model.FriendRequest fr = Rebirth1.Model.FriendRequest.createFriendRequest(data);
            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(fr.TableName, fr.serialize().ToArray()));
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

            // The delete is keyed on id alone, which must be a boxed long.
            sqlList.Add(SqlBuilder.delete(new Rebirth1.Model.FriendRequest().TableName, new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
