/*
 * Stores chapter rows. The update path fills a Chapter field by field from the row instead of
 * through a model factory. The delete path removes the row that matches both chapter_id and
 * mission_category.
 */
using Rebirth1.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;

namespace Rebirth1.Network{
    public class ChapterCommitter : CommitterBase
    {
        public ChapterCommitter()
            : base()
        {
        }

        /// <summary>
        /// Createes the update sql.
        /// </summary>
        /// <returns>The update sql.</returns>
        /// <param name="data">Data.</param>
        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            Chapter chapter = new Chapter();
            // mission_category, chapter_id and name must arrive as boxed longs and are stored as
            // their decimal text, so a boxed 3L becomes "3". Any other boxed type throws
            // InvalidCastException.
            chapter.MissionCategory = ((long)data["mission_category"]).ToString();
            chapter.ChapterId = ((long)data["chapter_id"]).ToString();
            chapter.Name = ((long)data["name"]).ToString();
            // limit_time goes through its string form and is parsed with the current culture, so
            // text that DateTime.Parse cannot read throws FormatException. is_new and is_clear
            // must be boxed bools.
            chapter.LimitTime = DateTime.Parse(data["limit_time"].ToString());
            chapter.IsNew = (bool)data["is_new"];
            chapter.IsClear = (bool)data["is_clear"];

            List<string> sqlList = new List<string>();
            sqlList.Add(SqlBuilder.replace(chapter.TableName, chapter.serialize().ToArray()));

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

            // The delete matches on the pair chapter_id and mission_category. The first condition
            // has no conjunction and the second is marked And, and both values must be boxed
            // longs.
            sqlList.Add(SqlBuilder.delete(new Chapter().TableName, new Column("chapter_id", ((long)data["chapter_id"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None), new Column("mission_category", ((long)data["mission_category"]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And)));

            return sqlList;
        }
    }
}
