/*
 * Copies a binary resource loaded from Resources/DataFile into the documents path as name.bytes.
 * It creates the folder first through MakeDir. A failed load is logged, and the following bytes
 * access then throws.
 */
using UnityEngine;
using System.IO;

namespace Rebirth1
{
namespace Sys
{
public class cDataFile
{
	// Binary用のリソースの読み込み先。
	const string RES_LOCATION = "DataFile/" ;

	private static string[] s_fname = new string[]{
		"bgm_001",
	};
	
	static public void Init()
	{
	}

	static private void SaveDataFile( string name )
	{
	    TextAsset binAsset = Resources.Load( RES_LOCATION + name ) as TextAsset ;
	    if ( binAsset == null )
	    {
			Logger.error( "Resource.Load() fail." + name );
	    }
		string path = cMisc.GetDocumentsPath() + name + ".bytes" ;
		MakeDir( path );
	    var fs = new FileStream( path , FileMode.Create, FileAccess.Write ) ;
	    fs.Write( binAsset.bytes, 0, binAsset.bytes.Length ) ;
	    fs.Close(); 
		Logger.info( "saving ... " + path );
	}

	/// <summary>
	/// Creates the parent directory of a file path if it is missing.
	/// </summary>
	static public void MakeDir( string path )
	{
		string dirname = Path.GetDirectoryName( path );
		if( !Directory.Exists( dirname ) )
		{
			Directory.CreateDirectory( dirname );
		}
	}

}

} // namespace Sys
} // namespace Rebirth1
