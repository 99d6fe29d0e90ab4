/*
 * Posts one encrypted JSON request per short-lived object and reports the outcome to a listener.
 * send creates the prefab, assigns Request and Listener and activates it; Start keeps the object
 * across scene loads and runs execute with those two values. execute encodes the body with Cipher,
 * posts it as the form field "param" and polls every frame, updating the shared loading-bar values
 * until done or timed out. It then decodes the reply into a SuccessResponse or builds an
 * ErrorResponse, calls onSuccess or onError, and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityLibs.Network;

namespace UnityLibs.Network {

    public class HttpClient : MonoBehaviour {

        /// <summary>
        /// Seconds of wall-clock time, read from DateTime.Now, after which polling stops and a
        /// time-out error is reported.
        /// </summary>
        const float	Listener_Limit_Time	= 30.0f;

		public HttpRequest
		Request {
			get;
            private set;
		}

        public IEventListener
        Listener {
            get;
            private set;
        }

        #region Unity Method
        void Start() {
			DontDestroyOnLoad(gameObject);
			// send assigns Request and Listener before activating the object, so both are set by
			// the time Start runs.
			StartCoroutine(execute(this.Request, this.Listener));
        }
        #endregion

        private bool isIIS(Dictionary<string, string> headers) {
            return headers.ContainsKey("SERVER") ? headers ["SERVER"].IndexOf ("Microsoft") >= 0 : false;
        }

		private IEnumerator
		execute(HttpRequest request, IEventListener target) {

			Logger.info("[HttpClient] URL => " + request.Url);
            string param = Cipher.Instance.encode(request.generate());
			Logger.info("[HttpClient] Send Text => " + param);

            WWWForm form = new WWWForm();
			form.AddField("param", param);

			// Restarts the per-request frame count that drives the loading-bar progress below.
			UniqueComponent<gv>.Instance.NowloadingProgressShortCount = 0;

			using (WWW www = new WWW(request.Url, form.data, request.Header)) {

	            if (null != target) {
					target.onStart(this);
				}

                System.DateTime startListeningTime = System.DateTime.Now;
                bool            isTimeOut           = false;

	            while (!www.isDone) {

	                if (Listener_Limit_Time < (float)(System.DateTime.Now - startListeningTime).TotalSeconds) {
	                    isTimeOut = true;
	                    break;
	                }

					if (null != Listener && null != UniqueComponent<gv>.Instance.HttpRequestLoadingViewer) {
						UniqueComponent<gv>.Instance.NowloadingProgressShortCount++;
						// Example: NowloadingProgressDivideNum 4 and
						// NowloadingProgressDivideNumNow 1 give a cap of 0.5 minus 0.01, so 0.49;
						// a divisor of 0 gives a cap of 0.99. Each frame adds 1/2000 to the count,
						// so 200 frames add 0.1 to NowloadingProgressDivide before clamping.
						float limitProgress = 0 != UniqueComponent<gv>.Instance.NowloadingProgressDivideNum ? ((float)(1.0f / UniqueComponent<gv>.Instance.NowloadingProgressDivideNum) * (UniqueComponent<gv>.Instance.NowloadingProgressDivideNumNow + 1)) : 1.0f;
						limitProgress -= 0.01f;
						float countProgress = UniqueComponent<gv>.Instance.NowloadingProgressDivide + UniqueComponent<gv>.Instance.NowloadingProgressShortCount / 2000.0f;
						float setProgress = countProgress > limitProgress ? limitProgress : countProgress;

						UniqueComponent<gv>.Instance.HttpRequestLoadingViewer.progress(setProgress);
						UniqueComponent<gv>.Instance.NowProgress = setProgress;
					}

					if (null != target) {
						target.onProgress(this, www.progress);
	                }

					yield return null;
				}

	            // A non-empty WWW error or a time-out goes to onError. A time-out carries a fixed
	            // message and an empty header dictionary.
	            if((null != www.error && string.Empty != www.error) || isTimeOut) {
                    string error                                    = !isTimeOut ? www.error : "Listener Time Out Error";
                    Dictionary<string, string> responseHeaders      = !isTimeOut ? www.responseHeaders : new Dictionary<string, string>();

                    if (null != target) {
                        target.onError(this, new ErrorResponse(error, responseHeaders));
                    }
				} else {

					Logger.info("[HttpClient] Recieve Byte Length => " + www.bytes.Length);

					string text = string.Empty;

					// The reply bytes go back through the same Cipher that encoded the request.
					text = Cipher.Instance.decode(www.bytes);

					Logger.info("[HttpClient] Decoded Text => " + text);

					if (null != target) {
						target.onSuccess(this, new SuccessResponse(text, www.responseHeaders));
					}
				}
			}
			// Runs after both branches, so each client object serves exactly one request.
			DelayedDestroy.destroy(gameObject, 0.00f);
		}

		public static void
		send(HttpRequest request, IEventListener target) {

			GameObject	httpClient	= PrefabFactory.create("Network/HttpClient");
			HttpClient	client		= httpClient.GetComponent<HttpClient>();
			client.Request			= request;
            client.Listener         = target;

			httpClient.SetActive(true);
		}

		public interface IEventListener {
			void onStart(HttpClient http);					// 開始時
			void onProgress(HttpClient http, float progress);	// 進捗
			void onSuccess(HttpClient http, HttpResponse response);	// 成功
			void onError(HttpClient http, HttpResponse response);	// 失敗
		}
	}

	public class HttpRequest {

		public HttpRequest(string url) {
            Url = url;
            WWWForm form    = new WWWForm();
			// Starts from the headers of an empty WWWForm, which fit the form that execute posts.
			this.Header     = form.headers;
            Body            = new Hashtable();
		}

		public string
		Url {
			get;
			private set;
		}

		public Hashtable
		Header {
			get;
			set;
		}

		public Hashtable
		Body {
			get;
			set;
		}

		#pragma warning disable 414
		public string
		generate() {
			// The Body table is serialized as-is, so only values MiniJSON can serialize should be
			// put in it.
			string json = MiniJSON.Json.Serialize(Body);
			Logger.info("[HttpRequest] JSON => " + json);
			return json;
		}
		#pragma warning restore 414
	}

	public class HttpResponse {
		
		public HttpResponse(string text, string error, Dictionary<string, string> headers) {
			
			this.Body	= text;
			this.Error	= error;
			this.Headers	= headers;
		}

		public string
		Body {
			get;
			private set;
		}

		public string
		Error {
			get;
			private set;
		}
		
		public Dictionary<string, string>
		Headers {
			get;
			private set;
		}

		/// <summary>
		/// Each getter indexes Headers directly, so a missing key throws KeyNotFoundException. The
		/// empty headers of a time-out error make every one of these getters throw.
		/// </summary>
		public string
		Status {
			get {
				return Headers["STATUS"];
			}
		}
		
		public string
		CacheControl {
			get {
				return Headers["CACHE-CONTROL"];
			}
		}
		
		public string
		ContentType {
			get {
				return Headers["CONTENT-TYPE"];
			}
		}
		
		public string
		Expires {
			get {
				return Headers["EXPIRES"];
			}
		}
		
		public string
		ContentLength {
			get {
				return Headers["CONTENT-LENGTH"];
			}
		}
		
		public bool
		isError() {
			// True only for ErrorResponse instances; a SuccessResponse always carries an empty
			// Error.
			return this is ErrorResponse;
		}
	}

	public class SuccessResponse : HttpResponse {

		public SuccessResponse(string text, Dictionary<string, string> headers) : base(text, string.Empty, headers) {
		}
	}

	public class ErrorResponse : HttpResponse {

		/// <summary>
		/// Body is a fixed JSON object with an empty result and the current version string, so
		/// callers that parse Body still get JSON. The actual error message is kept in Error.
		/// </summary>
		public ErrorResponse(string text, Dictionary<string, string> headers) : base("{\"result\":{},\"result_code\":225,\"app_version\":\"" + GameConfig.getVersionString() + "\",\"server_time\":\"\"}", text, headers) {
		}
	}
}
