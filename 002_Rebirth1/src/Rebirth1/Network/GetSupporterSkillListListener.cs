using System.Collections.Generic;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper reads the local data and calls it.
	/// </summary>
	public class GetSupporterSkillListListener
	{
		public interface IEventListener{
			void onGetSupporterSkillList (List<SupporterSkill> list);
			void onGetSupporterSkillListFailed ();
		}
	}
}
