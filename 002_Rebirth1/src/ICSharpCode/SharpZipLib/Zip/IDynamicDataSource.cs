using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Provides a dynamic source of data for updating Zip entries.
	/// </summary>
	public interface IDynamicDataSource
	{
		/// <summary>
		/// Return a <see cref="Stream"/> suitable for performing an update on a <see cref="ZipEntry"/>.
		/// </summary>
		/// <param name="entry">
		/// The <see cref="ZipEntry"/> needing data.
		/// </param>
		/// <param name="name">
		/// The full path and filename for the entry.
		/// </param>
		/// <returns>
		/// Returns a <see cref="Stream"/> providing source data for the entry; or null if none is available.
		/// </returns>
		Stream GetSource(ZipEntry entry, string name);
	}
}
