using System;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Determines whether Zip64 extensions are used when creating Zip files.
	/// </summary>
	/// <remarks>
	/// Zip64 extensions add 20 bytes to the local header of an entry, and 28 bytes to its central header.
	/// They are only needed when dealing with large files or archives.
	/// </remarks>
	/// <seealso cref="ICSharpCode.SharpZipLib.Zip.ZipOutputStream"/>
	public enum UseZip64
	{
		/// <summary>
		/// Zip64 will be always be used.
		/// </summary>
		/// <remarks>
		/// This option is useful in the following situations.
		/// 1) If you are creating a large file and do not know in advance of creation that 
		/// Zip64 will be necessary you can use this and avoid the problem of Zip64 being necessary 
		/// but the archive being to large and not allowed.
		/// 2) If you need to maximise .NET interop especially with Java.
		/// </remarks>
		On = 1,

		/// <summary>
		/// Dynamically determine the need for Zip64; the default.
		/// </summary>
		/// <remarks>
		/// In most cases dynamic is the better option, in particular if unsure of the requirements.
		/// </remarks>
		/// <seealso cref="ZipOutputStream.UseZip64"/>
		Dynamic = 2,

		/// <summary>
		/// Zip64 extensions will never be used.
		/// </summary>
		/// <remarks>
		/// This option is no longer available as support for Zip64 is mandatory in Pkware
		/// extraction specification, and is widely supported.  Prior to Zip64 these
		/// extensions were expressed using an alternative method.  This will work only
		/// when the archive is small and can be done without Zip64 extensions, but will 
		/// fail if Zip64 is required.
		/// </remarks>
		/// <seealso cref="ZipOutputStream.UseZip64"/>
		[Obsolete("Use Dynamic or On instead ")]
		Off = 0,
	}
}
