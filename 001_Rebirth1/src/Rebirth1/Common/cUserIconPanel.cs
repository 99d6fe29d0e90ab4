/*
 * Creates flat textured planes and materials for user icon images, choosing the image file from a
 * numeric id. The instance holds the GUI shader and is reached through the static GenerateObj,
 * which returns null until Setup has run. The static name, path and material helpers need no
 * instance.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	/* ---------- -------- */
	public class cUserIconPanel
	{
		/* ---------- -------- */
		public const int ICON_WID = 114;
		public const int ICON_HEI = 114;

		private Shader		m_shader;

		/* ---------- -------- */
		public cUserIconPanel()
		{
			m_shader = cMisc.GetGUIShader();
		}

		/* ---------- -------- */
		private static cUserIconPanel s_inst = null;
		
		/* ---------- -------- */
		public GameObject generateObj(
            int id,
            eOriginIs originIs
		)
		{
			string fileName = GetFileName( id );
			string filePath = GetFilePath( id );

			Texture tex = cResources.Load( filePath ) as Texture;
			
			GameObject obj = cMisc.GenerateSimplePlane(
				m_shader,
				ICON_WID,
				ICON_HEI,
				null,
				originIs
				);
            
			// The plane is built without a texture and then given the loaded icon texture at full
			// white.
			obj.renderer.material.mainTexture= tex;
			obj.renderer.material.color      = Color.white;
			obj.renderer.enabled             = true;
			
			return obj;
		}

		/* ---------- -------- */
		public static void Setup()
		{
			if( s_inst == null ){
				s_inst = new cUserIconPanel();
			}
		}

		/* ---------- -------- */
		public static void Remove()
		{
			s_inst = null;
		}

		/* ---------- -------- */
		public static GameObject GenerateObj( int id, eOriginIs originIs )
		{
			if( s_inst == null ){ return null; }
			return s_inst.generateObj( id, originIs );
		}

		/* ---------- -------- */
		public static string GetFileName( int id )
		{
			// Ids are clamped to 1..50 and zero-padded to four digits: 7 gives "ui0007", 0 gives
			// "ui0001" and 120 gives "ui0050".
			if( id <= 0  ){ id = 1; }
			if( id >= 50 ){ id = 50;}
			return string.Format( "ui{0:0000}", id );
		}

		/* ---------- -------- */
		public static string GetFilePath( int id )
		{
			return "Assets/ABResources/UserIcon/" + GetFileName( id ) + ".png";
		}

		/* ---------- -------- */
		public static Material GetMaterial( int id )
		{
			Shader    shader      = cMisc.GetGUIShader();
			// Builds a new Material on every call rather than sharing one.
			Material  material    = new Material( shader );
			string filePath = GetFilePath( id );

			Logger.info( "GetMaterial:" + filePath );

			Texture tex = cResources.Load( filePath ) as Texture;

			material.mainTexture= tex;
			material.color      = Color.white;

			return material;
		}

	}
}
