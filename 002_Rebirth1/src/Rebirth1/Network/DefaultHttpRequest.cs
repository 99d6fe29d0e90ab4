using System.Collections.Generic;
using UnityLibs.Network;

namespace Rebirth1.Network
{
	/// <summary>
	/// Sends a request through HttpClient and reads the reply envelope {result, result_code,
	/// app_version, server_time}. The server time goes into gv; result_code 0 reaches the
	/// listener's onSuccess with "result", any other code its onError.
	/// </summary>
	public class DefaultHttpRequest : HttpClient.IEventListener
	{
		public interface IEventListener {
			void onProgress(float progress);
			void onSuccess(DefaultField field, Dictionary<string, object> result);
			void onError(DefaultField field);
		}

		public class DefaultField {
			public int ResultCode { get; set; }
		}

		IEventListener Listener { get; set; }

		/// <summary>
		/// A null target sends and ignores the reply (LoggingRequest).
		/// </summary>
		public static void send(HttpRequest request, IEventListener target) {
			ContainerHttpRequest container = request as ContainerHttpRequest;
			if (null != container) {
				container.build();
			}
			DefaultHttpRequest adapter = new DefaultHttpRequest();
			adapter.Listener = target;
			HttpClient.send(request, adapter);
		}

		public void onStart(HttpClient http) {
		}

		public void onProgress(HttpClient http, float progress) {
			if (null != Listener) {
				Listener.onProgress(progress);
			}
		}

		public void onSuccess(HttpClient http, HttpResponse response) {
			receive(response);
		}

		/// <summary>
		/// ErrorResponse carries an envelope with result_code 225 (Error_Network_Connection_Failed).
		/// </summary>
		public void onError(HttpClient http, HttpResponse response) {
			receive(response);
		}

		void receive(HttpResponse response) {
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(response.Body) as Dictionary<string, object>;
			DefaultField field = new DefaultField();
			field.ResultCode = (null != json && json.ContainsKey("result_code")) ? System.Convert.ToInt32(json["result_code"]) : ErrorCode.Error_Parse;

			string serverTime = (null != json && json.ContainsKey("server_time")) ? json["server_time"] as string : null;
			if (!string.IsNullOrEmpty(serverTime)) {
				gv.Instance.Now = new gv.TimeNow(serverTime);
				gv.Instance.LastReceiveTime = new gv.TimeNow(serverTime);
			}

			if (null == Listener) {
				return;
			}
			if (ErrorCode.Error_None == field.ResultCode) {
				Dictionary<string, object> result = json["result"] as Dictionary<string, object>;
				Listener.onSuccess(field, null != result ? result : new Dictionary<string, object>());
			} else {
				Listener.onError(field);
			}
		}
	}
}
