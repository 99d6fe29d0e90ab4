using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Represents a source of data that can be evaluated multiple times.
	/// </summary>
	public interface IStaticDataSource
	{
		/// <summary>
		/// Get the <see cref="Stream"/> source of data.
		/// </summary>
		/// <returns>Returns a <see cref="Stream"/> containing the source data.</returns>
		Stream GetSource();
	}
}
