/*
 * Writes daily mission chapter rows to the local database through the shared CommitterBase flow.
 * That flow picks the delete path when a row's "deleted" flag is true.
 */
using Rebirth1.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class DailyMissionChapterCommitter : CommitterBase{
        public DailyMissionChapterCommitter():base(){
        }

        #region ICommitter

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // Builds the model with DailyMissionChapter.createDailyMissionChapter and returns a
            // one-element list that holds its replace statement.
            Rebirth1.Model.DailyMissionChapter daily = Rebirth1.Model.DailyMissionChapter.createDailyMissionChapter(data);

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(daily.TableName, daily.serialize().ToArray()));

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

            // Deletion is keyed on chapter_id alone, which must be present and boxed as a long.
            // For example, 12L yields the condition value "12".
            sqlList.Add(SqlBuilder.delete(new Rebirth1.Model.DailyMissionChapter().TableName, new Column("chapter_id", ((long)data["chapter_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None)));

            return sqlList;
        }

        #endregion ICommitter
    }
}
