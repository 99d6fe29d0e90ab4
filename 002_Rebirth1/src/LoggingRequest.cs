/*
 * Builds a logging call that reports one log type and value and sends it through
 * DefaultHttpRequest.send with null in place of a listener, so callers supply none.
 */
using UnityEngine;
using UnityLibs.Network;

public class LoggingRequest : ContainerHttpRequest {
	public LoggingRequest(GameEnum.LogType logType, long logValue)
		: base(GameConfig.Game_Server_Url + "/logging")
	{
		Body["session_id"] = UniqueComponent<gv>.Instance.SessionId;
		// user_id is added only once gv holds the player's data, and that UserId must parse as a
		// long.
		if (null != UniqueComponent<gv>.Instance.My) {
			Data["user_id"] = long.Parse(UniqueComponent<gv>.Instance.My.UserId);
		}
		Data["log_type"] = (long)logType;
		Data["log_value"] = logValue;
	}

	public static void send(GameEnum.LogType logType, long logValue)
	{
		Rebirth1.Network.DefaultHttpRequest.send(new LoggingRequest(logType, logValue), null);
	}
}
