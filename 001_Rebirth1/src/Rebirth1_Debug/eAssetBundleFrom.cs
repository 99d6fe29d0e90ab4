/*
 * Lists the three sources an asset bundle can come from.
 */
using UnityEngine;


namespace Rebirth1_Debug
{
	public enum eAssetBundleFrom
	{
		DOWNLOAD,
		STREAMING_ASSETS,
		INCLUSION,
	}
}
