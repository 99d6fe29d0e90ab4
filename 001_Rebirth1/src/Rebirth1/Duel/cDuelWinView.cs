/*
 * Creates and runs a win screen of textured GUI objects, one per s_spec entry, and reports when
 * the player dismisses it. The constructor builds and positions every object and records the
 * pause-menu state. Update is polled each frame: it hides or shows the objects when the pause menu
 * opens or closes, ignores input while paused, and returns true only once, on the first
 * touch-down. After that IsAvail is false. Destroy releases the objects.
 */
using UnityEngine;
using Rebirth1;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
	public class cDuelWinView
	{
		private class cSpec
		{
			public cSpec( string name, float x, float y, float z, bool disp )
			{
				this.texName = name;
				this.x = x;
				this.y = y;
				this.z = z;
				this.disp = disp;
			}

			public string texName;
			public float x;
			public float y;
			public float z;
			public bool disp;
		}

		private const string			RES_LOCATION	= "Duel/WinView/";
		private const eLayout			LAYOUT			= eLayout.CENTER;
		private const float				Z				= -100.0f;
		private const int				CX				= 426;
		private const int				CY				= 320;

		/// <summary>
		/// Each entry becomes one object in array order, so m_obj[i] matches s_spec[i]. Positions
		/// are in layout coordinates under CENTER layout.
		/// </summary>
		private static cSpec[]			s_spec			=
		{
			new cSpec( "win00"		, 438, 248, Z, true ),
			new cSpec( "touch00"	, CX, 510, Z, true ),
		};

		private cTexObj					m_texObj;
		private UnityEngine.GameObject[]	m_obj;
		private bool					m_done;
		private bool					m_isPauseMenu;

		public cDuelWinView()
		{
			this.m_texObj = new cTexObj();
			
			m_obj  = new UnityEngine.GameObject[ s_spec.Length ];
			for ( int i = 0; i < s_spec.Length; i++ )
			{
				m_obj[ i ] = GenerateObj( s_spec[ i ] );
			}
			m_done = false;
			// Update compares against this snapshot, so Show runs only on frames where the
			// pause-menu flag actually flips.
			m_isPauseMenu = cPauseManager.isPauseMenu;
		}

		public void Destroy()
		{
			if ( m_obj != null )
			{
				for ( int i = 0; i < s_spec.Length; i++ )
				{
					GameObject.Destroy( m_obj[ i ] );
				}
				m_obj = null;
			}
		}

		public bool Update()
		{
			bool		toABattle = false;

			if ( m_isPauseMenu != cPauseManager.isPauseMenu )
			{
				m_isPauseMenu = cPauseManager.isPauseMenu;
				this.Show( ! m_isPauseMenu );
			}

			// While paused, touches are not read and the result is false.
			if ( cPauseManager.isPause )
			{
				return false;
			}

			Vector3		v;
			// m_done makes the true result one-shot: after the first touch-down, later touches
			// return false and IsAvail turns false.
			if ( ! m_done &&
				 cInput.GetTouchDown( out v ) )
			{
				m_done = true;
				toABattle	= true;
			}

			return toABattle;
		}

		public bool OnGUI()
		{
			bool		toABattle = false;
			// Nothing is drawn here; the method returns false in every case.
			if ( cPauseManager.isPause ){ return false; }

			return toABattle;
		}

		public bool IsAvail()
		{
			return ( ! m_done );
		}

		private UnityEngine.GameObject GenerateObj( cSpec sp )
		{
			Texture		texture	= cResources.Load( RES_LOCATION + sp.texName ) as Texture;
			// A missing texture is only logged, and the object is still generated with a null
			// texture.
			if ( texture == null )
			{
				Logger.error( "no texture" );
			}
			UnityEngine.GameObject	obj		= m_texObj.GenerateObj( texture, 0, 0, Color.white, eOriginIs.CENTER );
			cLayout.SetPosition( obj.transform, LAYOUT, sp.x, sp.y, sp.z );
			cLayout.SetScale( obj.transform );
			cGUIRoot.Add( obj );

			return obj;
		}

		private void Show( bool f )
		{
			// Visibility stops changing once the touch is accepted. It is also skipped after
			// Destroy has set m_obj to null.
			if ( ! m_done && m_obj != null )
			{
				for ( int i = 0; i < m_obj.Length; i++ )
				{
					m_obj[ i ].SetActive( f );
				}
			}
		}
	}
}
