/*
 * Builds a Supporter from the supporter entry, exposes it as Result and queues a REPLACE statement
 * for its table. The statement runs only after updateTables finishes, and complete fires only
 * after the database has executed it. Result is already set before either asynchronous step
 * begins.
 */
using System.Collections.Generic;

using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class RecoverySupporterResponse : ResponseBase
	{
		public RecoverySupporterResponse()
		{
		}

		public Supporter Result { get; set; }

		private void
		createSupporterData(List<string> sql, Dictionary<string, object> data)
		{
			Supporter maker = Supporter.createSupporter(data);
			this.Result = maker;
			sql.Add(UnityLibs.SqlBuilder.replace(maker.TableName, maker.serialize().ToArray()));
		}

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			List<string> sql = new List<string>();
			createSupporterData(sql, response["supporter"] as Dictionary<string, object>);

			RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate() {
				Database.Instance.execute(sql, delegate() {
					complete();
				});
			});
		}
	}
}
