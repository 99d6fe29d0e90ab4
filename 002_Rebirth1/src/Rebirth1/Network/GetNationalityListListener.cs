/*
 * Only a callback contract; the failure callback has no error code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class GetNationalityListListener
	{
		public interface IEventListener{
			void onGetNationalityList (List<Nationality> list);
			void onGetNationalityListFailed ();
		}
	}
}
