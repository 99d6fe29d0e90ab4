using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the CreateWeapon reply, or its error code, back to the caller.
	/// </summary>
	public class CreateWeaponListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onCreateWeapon (CreateWeaponResponse response);
			void onCreateWeaponFailed (int errorCode);
		}
		
		public CreateWeaponListener(IEventListener listener)
		{
			Listener = listener;
			Response = new CreateWeaponResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onCreateWeapon (Response as CreateWeaponResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onCreateWeaponFailed (errorCode);
		}
	}
}
