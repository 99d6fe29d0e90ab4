/*
 * Handles a mission-retire reply. For each supporter sent, it queues REPLACE statements for the
 * supporter and for each of its skills, then replaces the shared user record. The statements run
 * before the tables are updated, and complete fires after both. When tables is absent, complete
 * follows the database write directly.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public class RetireMissionResponse : ResponseBase
	{
		public RetireMissionResponse()
		{
		}

		public override void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response)
		{
			List<string> res = new List<string>();

			if (response.ContainsKey("supporter")) {
				List<object> supporterList = response["supporter"] as List<object>;

				foreach (Dictionary<string, object> supportData in supporterList) {
					Model.Supporter supporter = Model.Supporter.createSupporter(supportData);
					res.Add(UnityLibs.SqlBuilder.replace(supporter.TableName, supporter.serialize().ToArray()));
					// Each supporter entry must carry a skills list; the foreach over a missing
					// entry throws.
					List<object> skillList = supportData["skills"] as List<object>;

					foreach (Dictionary<string, object> skillData in skillList) {
						Model.SupporterSkill supporterSkill = Model.SupporterSkill.createSupporterSkill(skillData);
						res.Add(UnityLibs.SqlBuilder.replace(supporterSkill.TableName, supporterSkill.serialize().ToArray()));
					}
				}
			}

			UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);

			Database.Instance.execute(res, delegate() {

				if (response.ContainsKey("tables")) {
					RequestHelper.updateTables(response["tables"] as Dictionary<string, object>, delegate()
					{
						complete();
					});
				}
				else {
					complete();
				}

			});
		}
	}
}
