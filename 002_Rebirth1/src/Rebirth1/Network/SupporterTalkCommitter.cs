/*
 * Turns a supporter talk record into SQL. An update fills a SupporterTalk field by field from
 * "id", "supporter_id", "friendly_level", "talk_state" and "message", then emits a replace
 * statement. A delete removes the row whose "id" matches. Every numeric key must arrive boxed as
 * Int64.
 */
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using GameEnum;

namespace Rebirth1.Network
{
    public class SupporterTalkCommitter : CommitterBase
    {
        public SupporterTalkCommitter() { }

        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            SupporterTalk supporterTalk = new SupporterTalk();
            // Both ids are stored as decimal text. FriendlyLevel keeps its Int64 value.
            supporterTalk.Id = ((Int64)data["id"]).ToString();
            supporterTalk.SupporterId = ((Int64)data["supporter_id"]).ToString();
            supporterTalk.FriendlyLevel = (Int64)data["friendly_level"];
            // The value must be unboxed as Int64 first and only then narrowed. Casting the boxed
            // object straight to Int32 or to the enum would throw. For example, 2 becomes
            // (SupporterTalkState)2.
            supporterTalk.TalkState = (SupporterTalkState)(Int32)(Int64)data["talk_state"];
            // The cast is a plain type check, so a non-string message throws.
            supporterTalk.Message = (String)data["message"];
            
            List<string> sql = new List<string>();
            sql.Add(UnityLibs.SqlBuilder.replace(supporterTalk.TableName, supporterTalk.serialize().ToArray()));

            return sql;
        }

        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            List<string> sql = new List<string>();
            sql.Add(
                UnityLibs.SqlBuilder.delete(new SupporterTalk().TableName,
                                            new UnityLibs.Column("id", ((Int64)data["id"]).ToString()))
            );

            return sql;
        }
    }
}
