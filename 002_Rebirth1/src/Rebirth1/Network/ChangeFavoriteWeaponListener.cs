/*
 * Forwards the outcome of a change-favorite-weapon request to an IEventListener. A response
 * wrapping the target weapon is made up front, and exactly one callback runs per outcome.
 */
using UnityEngine;
using UnityLibs.Network;
using Rebirth1.Model;

namespace Rebirth1.Network
{
	public class ChangeFavoriteWeaponListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onChangeFavoriteWeapon (ChangeFavoriteWeaponResponse response);
			void onChangeFavoriteWeaponFailed (int errorCode);
		}
		
		public ChangeFavoriteWeaponListener (IEventListener listener, Weapon targetWeapon)
		{
			Listener = listener;
			Response = new ChangeFavoriteWeaponResponse (targetWeapon);
		}
		
		IEventListener Listener { set; get; }
		
		//Callback
		protected override void success ()
		{
			// A null Listener makes this call, and the one in error, throw a
			// NullReferenceException.
			Listener.onChangeFavoriteWeapon (Response as ChangeFavoriteWeaponResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onChangeFavoriteWeaponFailed (errorCode);
		}

	}
}
