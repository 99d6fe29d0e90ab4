namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Defines the compression methods an entry may use.
	/// </summary>
	public enum CompressionMethod
	{
		/// <summary>
		/// Stored, no compression.
		/// </summary>
		Stored = 0,

		/// <summary>
		/// Deflated.
		/// </summary>
		Deflated = 8,

		/// <summary>
		/// Deflate 64.
		/// </summary>
		Deflate64 = 9,

        /// <summary>
        /// BZip2.
        /// </summary>
        BZip2 = 11,

		/// <summary>
		/// WinZip special for AES encryption.
		/// Now defined by PkWare as 99 - http://www.pkware.com
		/// </summary>
		WinZipAES = 99,
	}
}
