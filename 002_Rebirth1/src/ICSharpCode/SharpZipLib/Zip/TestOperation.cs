namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// The operation being performed.
	/// </summary>
	public enum TestOperation
	{
		/// <summary>
		/// Setting up
		/// </summary>
		Initialising,

		/// <summary>
		/// Testing an <see cref="ZipEntry">entry's</see> header
		/// </summary>
		EntryHeader,

		/// <summary>
		/// Testing an <see cref="ZipEntry">entry's</see> data
		/// </summary>
		EntryData,

		/// <summary>
		/// Testing an <see cref="ZipEntry">entry</see> has completed.
		/// </summary>
		EntryComplete,

		/// <summary>
		/// Running miscellaneous tests
		/// </summary>
		MiscellaneousTests,

		/// <summary>
		/// Testing is complete
		/// </summary>
		Complete
	}
}
