namespace ICSharpCode.SharpZipLib.Core
{
	/// <summary>
	/// Directory processor delegate.
	/// </summary>
	public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
}
