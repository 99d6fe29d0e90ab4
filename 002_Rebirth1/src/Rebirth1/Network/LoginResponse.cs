using System.Collections.Generic;

using Database = Rebirth1.Database;
using CommitBarrier = Rebirth1.Utility.CommitBarrier;

using UnityLibs;

namespace Rebirth1.Network
{
	public class LoginResponse : ResponseBase
	{
		/// <summary>
		/// The numeric values must match what the server sends for the user state.
		/// </summary>
		public enum UserState
        {
            None = 0,
            Newer = 1,
            Unstarted_Tutorial = 2,
            Tutorial = 3,
            Created = 4
        }
        
        public UserState State { get; set; }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
	        gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }
    }
}
