/*
 * Base for reply handlers: subclasses parse the decoded reply in success, while error by default
 * ignores the code and calls complete.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
	public abstract class ResponseBase
	{
		protected ResponseBase()
		{
		}

		public abstract void
		success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field,
				Dictionary<string, object> response);

		public virtual void
		error(HttpRequestCompleteCallback complete, int errorCode)
		{
			complete();
		}
	}
}
