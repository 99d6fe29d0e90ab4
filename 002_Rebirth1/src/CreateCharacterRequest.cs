/*
 * Builds a create_character request with the name and the tutorial-skip flag. It also resets the
 * loading-progress counters in gv.Instance.
 */
using Rebirth1.Network;
using UnityLibs.Network;

public class CreateCharacterRequest : ContainerHttpRequest
{
	public CreateCharacterRequest( string name, bool isTutorialSkip) :
		base(GameConfig.Game_Server_Url + "/create_character")
	{
		Body["session_id"] = gv.Instance.SessionId;

		Data["name"] = name;
		Data["tutorial_skip"] = isTutorialSkip;
		// Sets the counters in the constructor, so they are reset as soon as the request is built.
		gv.Instance.NowloadingProgressDivideNum = 3;
		gv.Instance.NowloadingProgressDivideNumNow = 0;
		gv.Instance.NowProgress = 0;

		// object id is only added when the plugin returns a non-empty id.
		string objId = PushNotification.Instance.getObjectId();
		if (!string.IsNullOrEmpty(objId))
		{
			Data["mobilebackend_object_id"] = objId;
		}
	}

	public static void send(DefaultHttpRequest.IEventListener target, string name, bool isTutorialSkip)
	{
		// Sent through DefaultHttpRequest.send rather than CipherHttpRequest.send.
		DefaultHttpRequest.send(new CreateCharacterRequest(name, isTutorialSkip), target);
	}
}
