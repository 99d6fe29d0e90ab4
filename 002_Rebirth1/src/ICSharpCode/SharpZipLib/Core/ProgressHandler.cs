using System;

namespace ICSharpCode.SharpZipLib.Core
{
	/// <summary>
	/// Delegate called when a progress update occurs.
	/// </summary>
	public delegate void ProgressHandler(object sender, ProgressEventArgs e);
}
