/*
 * Shared constant file extensions and an asset list name.
 */
using UnityEngine;

namespace Rebirth1
{
	namespace Sys
	{

		public class cConst
		{
			public const string	SCENE_EXT       = ".scene";
			public const string	UNITY3D_EXT     = ".unity3d";
			public const string	ASSET_LIST      = "AssetList";
		}

	} // namespace Sys
} // namespace Rebirth1
