using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Only the callback contract; RequestHelper reads the local data and calls it.
	/// </summary>
	public class GetSupporterListener
	{
		public interface IEventListener{
			void onGetSupporter (Supporter supporter);
			void onGetSupporterFailed ();
		}
	}
}
