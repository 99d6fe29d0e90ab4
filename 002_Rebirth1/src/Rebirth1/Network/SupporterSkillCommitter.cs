/*
 * Turns a supporter skill record into SQL. Rows are identified by id and supporter_skill_id
 * together. An update builds a SupporterSkill and serializes it into one replace statement. A
 * delete matches both keys, so one skill entry of one supporter can be removed without touching
 * the others.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using GameEnum;

namespace Rebirth1.Network
{
    public class SupporterSkillCommitter : CommitterBase
    {
        public SupporterSkillCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            SupporterSkill supporterSkill = SupporterSkill.createSupporterSkill(data);

            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(supporterSkill.TableName, supporterSkill.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            // The conditions are joined with And. For id 7 and supporter_skill_id 3, only the row
            // with both values is deleted.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new SupporterSkill().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()),
                                            new UnityLibs.Column("supporter_skill_id", ((Int64)data["supporter_skill_id"]).ToString(),
                                                                 UnityLibs.Column.ConditionType.Eq, UnityLibs.Column.ConjuctionType.And))
            );

            return sql;
        }
    }
}
