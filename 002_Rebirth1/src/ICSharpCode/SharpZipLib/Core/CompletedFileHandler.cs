using System;

namespace ICSharpCode.SharpZipLib.Core
{
	/// <summary>
	/// Delegate invoked when a file has been completely scanned during archive creation.
	/// </summary>
	public delegate void CompletedFileHandler(object sender, ScanEventArgs e);
}
