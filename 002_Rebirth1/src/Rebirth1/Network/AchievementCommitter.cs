/*
 * Turns server rows for the user_achievement table into local SQL. CommitterBase.commit passes
 * each row dictionary here. It takes the delete path when the row's "deleted" flag is true and the
 * update path otherwise. The update path builds an Achievement from the row and returns one
 * replace statement, and the delete path matches on id alone.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class AchievementCommitter : CommitterBase{
        public AchievementCommitter():base(){
        }

        #region ICommitter

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            Rebirth1.Model.Achievement achievement = Rebirth1.Model.Achievement.createAchievement(data);

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(achievement.TableName, achievement.serialize().ToArray()));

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

            // The id must be boxed as a long: a missing key throws KeyNotFoundException, and an
            // int or string throws InvalidCastException. The throwaway Achievement only supplies
            // the table name.
            sqlList.Add(SqlBuilder.delete(new Rebirth1.Model.Achievement().TableName, new Column("id", ((long)data["id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
