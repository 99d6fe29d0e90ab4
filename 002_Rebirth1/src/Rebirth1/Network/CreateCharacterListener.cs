/*
 * Bridges the base listener's callbacks to a typed IEventListener. success hands over the
 * CreateCharacterResponse made in the constructor, error passes the code, and progress passes each
 * reported value.
 */
using Rebirth1.Model;

namespace Rebirth1.Network
{
	/// <summary>
	/// Passes the CreateCharacter reply, or its error code, back to the caller.
	/// </summary>
	public class CreateCharacterListener : DefaultRequestListener
	{
		public interface IEventListener{
			void onCreateCharacter (CreateCharacterResponse response);
			void onCreateCharacterFailed (int errorCode);
			void onCreateCharacterProgress (float progress);
		}
		
		public CreateCharacterListener(IEventListener listener)
		{
			Listener = listener;
			Response = new CreateCharacterResponse();
		}
		
		IEventListener Listener { set; get; }
		
		protected override void success ()
		{
			Listener.onCreateCharacter (Response as CreateCharacterResponse);
		}
		
		protected override void error (int errorCode)
		{
			Listener.onCreateCharacterFailed (errorCode);
		}
		
		/// <summary>
		/// Each progress value the base reports is forwarded unchanged, with no filtering here.
		/// </summary>
		protected override void progress (float progress)
		{
			Listener.onCreateCharacterProgress (progress);
		}
	}
}
