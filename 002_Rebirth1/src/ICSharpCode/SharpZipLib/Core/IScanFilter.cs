namespace ICSharpCode.SharpZipLib.Core
{
	/// <summary>
	/// Scanning filters support the selection of files and directories.
	/// </summary>
	/// <seealso cref="FileSystemScanner"/>
	public interface IScanFilter
	{
		/// <summary>
		/// Match a name according to filter rules.
		/// </summary>
		/// <param name="name">The name to apply filter to.</param>
		/// <returns>True if name matches the current filter; false otherwise.</returns>
		bool IsMatch(string name);
	}
}
