/*
 * Wraps request parameters in a Hashtable that build places in Body under the key "data".
 */
using System.Collections;

namespace UnityLibs.Network
{
	public class ContainerHttpRequest : HttpRequest
	{
		public ContainerHttpRequest (string url ) : base(url)
		{
			Data = new Hashtable();
		}
		
		public Hashtable Data{
			get ;
			set ;
		}
		
		public virtual void build(){
			// This stores a reference to the table, so later edits to its entries still show in
			// Body, but if Data is replaced after build, Body keeps the old table.
			Body["data"] = Data; 
		}
	}
}
