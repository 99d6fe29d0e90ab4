/*
 * Declares only a callback contract; the failure callback carries no error code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class GetAchievementListListener
	{
		public interface IEventListener{
			void onGetAchievementList (List<Achievement> result);
			void onGetAchievementListFailed ();
		}
	}
}
