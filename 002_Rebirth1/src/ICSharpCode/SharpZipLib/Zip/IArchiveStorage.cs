using System;
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// The FileUpdateMode affects the operation used when a ZipArchive is processing updates.
	/// </summary>
	/// <seealso cref="FileUpdateMode"/>
	public enum FileUpdateMode
	{
		/// <summary>
		/// Perform all updates on temporary files ensuring that the original file is saved.
		/// </summary>
		Safe,

		/// <summary>
		/// Update the archive directly, which is faster but less safe.
		/// </summary>
		Direct,
	}

	/// <summary>
	/// Defines facilities for data storage when updating Zip Archives.
	/// </summary>
	/// <seealso cref="DiskArchiveStorage"/>
	/// <seealso cref="MemoryArchiveStorage"/>
	public interface IArchiveStorage
	{
		/// <summary>
		/// Get the update mode applicable.
		/// </summary>
		FileUpdateMode UpdateMode { get; }

		/// <summary>
		/// Get an empty <see cref="Stream"></see> that can be used for temporary output.
		/// </summary>
		/// <returns>Returns a temporary output <see cref="Stream"/></returns>
		/// <exception cref="System.IO.IOException">
		/// An IO error occurs.
		/// </exception>
		Stream GetTemporaryOutput();

		/// <summary>
		/// Convert a temporary output stream to a final stream.
		/// </summary>
		/// <returns>Returns the final output <see cref="Stream"/></returns>
		/// <exception cref="IOException">
		/// An IO error occurs.
		/// </exception>
		Stream ConvertTemporaryToFinal();

		/// <summary>
		/// Make a temporary copy of a stream.
		/// </summary>
		/// <param name="stream">
		/// The <see cref="Stream"/> to copy.
		/// </param>
		/// <returns>
		/// Returns a temporary output <see cref="Stream"/> that is a copy of the input.
		/// </returns>
		Stream MakeTemporaryCopy(Stream stream);

		/// <summary>
		/// Return a stream suitable for performing direct updates on the original source.
		/// </summary>
		/// <param name="stream">The original source stream.</param>
		/// <returns>Returns a stream suitable for direct updating.</returns>
		/// <remarks>
		/// If the stream is not suitable for direct updating a <see cref="MemoryStream"/>
		/// may be returned instead in which case the result will need to be copied to the source stream
		/// at the end of the update operation.
		/// </remarks>
		Stream OpenForDirectUpdate(Stream stream);

		/// <summary>
		/// Dispose of this instance.
		/// </summary>
		void Dispose();
	}
}
