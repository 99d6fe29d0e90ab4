/*
 * Builds the SQL for a supporter and its nested skills. An update first stages the "skills" list
 * on a SupporterSkillCommitter and collects its statements. Then it adds the replace statement for
 * the supporter row. A delete removes only the supporter row by id and does not touch its skills.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using GameEnum;

namespace Rebirth1.Network
{
    public class SupporterCommitter : CommitterBase
    {
        public SupporterCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();

            //サポーターとサポーターのスキルのデータを作成
            SupporterSkillCommitter supporterSkillCommitter = new SupporterSkillCommitter();
            // A "skills" value that is not a List<object> becomes null through "as" instead of
            // throwing.
            supporterSkillCommitter.stage(data["skills"] as List<object>);
            // Skill statements are placed ahead of the supporter replace in the returned list.
            sql.AddRange(supporterSkillCommitter.getSql());

            Supporter supporter = Supporter.createSupporter(data);
            sql.Add(UnityLibs.SqlBuilder.replace(supporter.TableName, supporter.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();

            // Only the supporter table is affected. Skill rows need their own delete through
            // SupporterSkillCommitter.
            sql.Add(
                UnityLibs.SqlBuilder.delete(new Supporter().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
