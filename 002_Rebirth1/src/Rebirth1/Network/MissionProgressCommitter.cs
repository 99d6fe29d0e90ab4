/*
 * Turns a list of progress payloads into mission and chapter SQL and runs it in one execute call.
 * The per-record create methods return empty lists, because getSql is overridden to walk the
 * staged Data itself. Each entry delegates its "mission" list to a MissionCommitter and its
 * "chapter" list to a ChapterCommitter.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using GameEnum;

namespace Rebirth1.Network
{
    public class MissionProgressCommitter : CommitterBase
    {
        public MissionProgressCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            // Never used for output, since getSql below does not call the per-record hooks.
            return new List<string>();
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            return new List<string>();
        }

        public override void commit()
        {
            // The batch built by getSql is handed to the database along with the complete
            // callback.
            Database.Instance.execute(getSql(), complete);
        }

        public override List<string> getSql()
        {
            List<string> sql = new List<string>();

            // Each element of Data must be a Dictionary<string, object>, or the foreach cast
            // throws.
            foreach (Dictionary<string, object> data in Data)
            {
                //ミッションコミッターを作成
                MissionCommitter missionCommitter = new MissionCommitter();
                missionCommitter.stage(data["mission"] as List<object>);

                //チャプターコミッターを作成
                ChapterCommitter chapterCommitter = new ChapterCommitter();
                chapterCommitter.stage(data["chapter"] as List<object>);

                //SQLを結合
                sql.AddRange(missionCommitter.getSql());
                sql.AddRange(chapterCommitter.getSql());
            }

            return sql;
        }
    }
}
