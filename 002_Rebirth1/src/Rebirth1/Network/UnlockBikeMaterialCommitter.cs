/*
 * Generates no SQL for either an update or a delete; commit only logs a message and then calls
 * complete.
 */
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;
namespace Rebirth1.Network
{
    public class UnlockBikeMaterialCommitter : CommitterBase
    {
        public UnlockBikeMaterialCommitter()
        {
        }


        public override List<string> createUpdateSql(Dictionary<string, object> data)
        {
            return new List<string>();
        }
        public override List<string> createDeleteSql(Dictionary<string, object> data)
        {
            return new List<string>();
        }


        /// <summary>
        /// complete is invoked directly, with no database call, so completion is signalled
        /// immediately.
        /// </summary>
        public override void commit()
        {
            Logger.info("!!!!TODO UnlockBikeCommitter!!!!");
            complete();
        }
    }
}
