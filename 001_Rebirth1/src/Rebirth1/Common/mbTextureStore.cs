/*
 * Looks up textures assigned in the inspector by asset name and wraps a found one into a display
 * object through cTexObj.Generate, tinted white, either at the texture's own pixel size or at a
 * size the caller gives. A missing array or a missing name logs an error and yields null.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class mbTextureStore : MonoBehaviour
	{
		public Texture[] m_Textures;

		public Texture getTexture( string file_name )
		{
			if( m_Textures==null )
			{
				Logger.error( "This prefab has no Textures." );
				return null;
			}
			// The first matching name wins, and null slots are skipped, so gaps in the array are
			// tolerated.
			foreach( Texture tex in m_Textures )
			{
				if( tex==null ) continue;
				if( tex.name==file_name )
				{
					return tex;
				}
			}
			Logger.error( "This prefab does't have [" + file_name + "]." );
			return null;
		}

		public GameObject createTexObj( string file_name, eOriginIs origin )
		{
			Texture tex = getTexture( file_name );
			if( tex==null )
			{
				return null;
			}
			GameObject obj = cTexObj.Generate( tex, tex.width, tex.height, Color.white, origin );
			return obj;
		}

		public GameObject createTexObj( string file_name, eOriginIs origin, Vector2 size )
		{
			Texture tex = getTexture( file_name );
			if( tex==null )
			{
				return null;
			}
			GameObject obj = cTexObj.Generate( tex, size.x, size.y, Color.white, origin );
			return obj;
		}
	}
}
