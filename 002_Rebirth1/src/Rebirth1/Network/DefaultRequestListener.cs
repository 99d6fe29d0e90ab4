using System.Collections.Generic;

namespace Rebirth1.Network
{
	/// <summary>
	/// Base of the request listeners. The reply goes to Response first; when it has finished its
	/// work, success or error is called with the result code.
	/// </summary>
	public abstract class DefaultRequestListener : DefaultHttpRequest.IEventListener
	{
		public ResponseBase Response { set; get; }

		protected abstract void success ();

		protected abstract void error (int errorCode);

		/// <summary>
		/// Listeners that report loading progress override this.
		/// </summary>
		protected virtual void progress (float progress)
		{
		}

		public void onProgress (float progress)
		{
			this.progress (progress);
		}

		public void onSuccess (DefaultHttpRequest.DefaultField field, Dictionary<string, object> result)
		{
			Response.success (delegate() {
				success ();
			}, field, result);
		}

		public void onError (DefaultHttpRequest.DefaultField field)
		{
			Response.error (delegate() {
				error (field.ResultCode);
			}, field.ResultCode);
		}
	}
}
